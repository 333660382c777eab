using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Weighing.Entity;

namespace Customize.dalrira
{
    /// <summary>
    /// MES磅单通知
    /// </summary>
    [Table("mes_weight_order")]
    public class MesOrderEntity : EntityModel
    {
        #region 单据信息
        /// <summary>
        /// 站点标识
        /// </summary>
        public string stationid { get; set; }
        /// <summary>
        /// 类型标识:进出厂标识符
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 磅单类型
        /// </summary>
        public string spctype { get; set; }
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
        /// 批次
        /// </summary>
        public string batchNo { get; set; }

        /// <summary>
        /// 行号
        /// </summary>
        public string docLineNumber { get; set; }
        /// <summary>
        /// 物料编码
        /// </summary>
        public string materialCode { get; set; }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string materialName { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string barcodeNumber { get; set; }
        /// <summary>
        /// 单位
        /// </summary>
        public string uom { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string memo1 { get; set; }
        /// <summary>
        /// 批次号（与产品号一起匹配订单）
        /// </summary>
        public string batNo { get; set; }
        /// <summary>
        /// 产品号
        /// </summary>
        public string prodNo { get; set; }
        /// <summary>
        /// 整单已取完（"Y"）
        /// </summary>
        public string currOrderGetlall { get; set; }
        #endregion
    }
}
