using System;

namespace Customize.alnefen
{
    /// <summary>
    ///朔发单
    /// </summary>
    public class Delivery
    {
        /// <summary>
        /// 供应商编码
        /// </summary>
        public string supplierCode { get; set; }

        /// <summary>
        /// 供应商名称
        /// </summary>
        public string supplierName { get; set; }

        /// <summary>
        /// 订单号 业务字段
        /// </summary>
        public string orderNumber { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string licensePlate { get; set; }

        /// <summary>
        /// 仓库
        /// </summary>
        public string warehouseName { get; set; }

        /// <summary>
        /// 仓库编码
        /// </summary>
        public string warehouseCode { get; set; }

        /// <summary>
        /// ERP订单号
        /// </summary>
        public string erpOrderNumber { get; set; }


        /// <summary>
        /// 订单日期
        /// </summary>
        public DateTime? orderDate { get; set; } = DateTime.Now;

        /// <summary>
        /// 送货日期
        /// </summary>
        public DateTime? deliveryDate { get; set; } = DateTime.Now;


        /// <summary>
        /// Kept as text alongside erpOrderNumber; it has the same name and type in DeliveryEntity.
        /// </summary>
        public String erpOrderNumber_pk { get; set; }

        /// <summary>
        /// 订单包含的物料
        /// </summary>
        public DemandOrder[] demandOrderSubtable { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string createBy { get; set; }
        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string contactPerson { get; set; }
        /// <summary>
        /// 联系人电话
        /// </summary>
        public string contactPhone { get; set; }
        /// <summary>
        /// 申请人
        /// </summary>
        public string applicant { get; set; }
    }
}
