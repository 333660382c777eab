using System;
using Weighing.Entity;

namespace Customize.dalrira
{
    /// <summary>
    /// Filter for SearchOrder; blank strings are ignored, and expired_time is always overwritten
    /// with the current time.
    /// </summary>
    public class MesOrderQueryParam
    {
        /// <summary>
        /// 过期状态（0：全部，1：未过期，2：过期）
        /// </summary>
        public int ExpiredStatus { get; set; }
        /// <summary>
        /// 过期比较时间
        /// </summary>
        public DateTime expired_time { get; set; }
        /// <summary>
        /// 单据状态
        /// </summary>
        public int data_status { get; set; }
        /// <summary>
        /// 车辆信息
        /// </summary>
        public string carNumber { get; set; }
        /// <summary>
        /// 磅单编号
        /// </summary>
        public string docNumber { get; set; }
        /// <summary>
        /// 收货方
        /// </summary>                              
        public string consignee { get; set; }
        /// <summary>
        /// 发货方
        /// </summary>
        public string consigner { get; set; }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string materialName { get; set; }
    }
}
