using Weighing.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System;

namespace Customize.dalrira
{
    /// <summary>
    /// Weighing result sent back to the production system; car_number may hold several plates
    /// joined by spaces, and in V1 net_weight is the sum over the matched records.
    /// </summary>
    public class MesWeightDto
    {
        /// <summary>
        /// 派车单据号
        /// </summary>
        public string docNumber { get; set; }

        /// <summary>
        /// 磅单编号
        /// </summary>
        public string barcode { get; set; }
        /// <summary>
        /// 站点标识
        /// </summary>
        public string stationId { get; set; }
        /// <summary>
        /// 类型标识:进出厂标识符
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 车牌（多个车牌用空格间隔）
        /// </summary>
        public string car_number { get; set; }
        /// <summary>
        /// 使用箱号
        /// </summary>
        public string box_number { get; set; }
        /// <summary>
        /// 物料原始重量
        /// </summary>
        public decimal net_weight { get; set; }
        /// <summary>
        /// 一次称重时间
        /// </summary>
        public DateTime? first_weighing_time { get; set; }
        /// <summary>
        /// 二次称重时间
        /// </summary>
        public DateTime? second_weighing_time { get; set; }
        /// <summary>
        /// 称重时间
        /// </summary>
        public DateTime? weighing_time { get; set; }
        /// <summary>
        /// 收货人
        /// </summary>
        public string unit1 { get; set; }
        /// <summary>
        /// 更新人
        /// </summary>
        public string update_user { get; set; }
        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime update_time { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string remarks { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public string docLineNumber { get; set; }
        /// <summary>
        /// 物料编码
        /// </summary>
        public string materialCode { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string barcodeNumber { get; set; }
        #region MES扩容字段拱你MES获取
        /// <summary>
        /// 扩容标识符
        /// </summary>
        public string memo11 { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public string memo12 { get; set; }
        /// <summary>
        /// 物料编码
        /// </summary>
        public string memo13 { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string memo14 { get; set; }
        #endregion
    }
}
