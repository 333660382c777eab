using System;

namespace Weighing
{
    public class CarPlanAddModel
    {
        public CarPlanAddModel()
        {
            // 2 marks a plan pushed from the dispatch side.
            this.dataSource = 2; // 默认是 调度端推送
            // Expires one day after the object is created, using local time in the format
            // yyyy-MM-dd HH:mm:ss.
            this.expireTime = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");// 过期时间, 默认为一天
        }

        /// <summary>
        /// 2代表 调度端
        /// </summary>
        public int dataSource { get; set; }
        /// <summary>
        /// 业务单号, 必填
        /// </summary>
        public string carPlanNumber { get; set; }
        /// <summary>
        /// 站 id , 用来区别 物理仓库
        /// </summary>
        public string stationId { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNumber { get; set; }

        /// <summary>
        /// 货主
        /// </summary>
        public string consigner{get;set;}

        /// <summary>
        /// 货物接收方
        /// </summary>
        public string consignee{get;set;}
        /// <summary>
        /// 货物名称
        /// </summary>
        public string variety { get; set; }

        /// <summary>
        /// 称重类型, 0 全称, 1 皮重, 2 毛财 ,3 不强制
        /// </summary>
        public int poundType{get;set;}

        /// <summary>
        /// 订单ID
        /// </summary>
        public int orderId{get;set;}

        /// <summary>
        /// 单据编号, 必填
        /// </summary>
        public string orderSerial{get;set;}

        /// <summary>
        /// 单据过期时间
        /// </summary>
        public string expireTime { get; set; }



    }
}
