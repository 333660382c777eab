using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.DorleRix
{
    /// <summary>
    /// Maps rows of view_order_info. DorleRix takes plan_number, variety_oid and order_oid from the
    /// order lookup for its uploads.
    /// </summary>
    [TableAttribute("view_order_info")]
    public class OrderInfoEntity : BaseEntity
    {
        /// <summary>
        /// 订单号（采购、销售）
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 订单编号（采购、销售）
        /// </summary>
        public string order_oid { get; set; }

        /// <summary>
        /// 计划编号
        /// </summary>
        public string plan_number { get; set; }

        /// <summary>
        /// 品种名称
        /// </summary>
        public string variety { get; set; }

        /// <summary>
        /// 品种OID
        /// </summary>
        public string variety_oid { get; set; }

        /// <summary>
        /// 收货方
        /// </summary>
        public string consignee { get; set; }

        /// <summary>
        /// 发货方
        /// </summary>
        public string consigner { get; set; }
    }
}
