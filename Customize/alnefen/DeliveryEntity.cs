using System;

namespace Customize.alnefen
{
    /// <summary>
    ///配货单数据库
    /// </summary>
    [Weighing.Comm.Table("Delivery")]
    [Weighing.Comm.PrimaryKey("id", AutoIncrement = false)]
    public class DeliveryEntity : Weighing.Entity.BaseEntity
    {
        /// <summary>
        /// Primary key, not auto-incremented, so it must be set before insert; SaveDelivery skips
        /// entities without it.
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 状态  0=未使用  1=已使用
        /// </summary>
        public int data_status { get; set; }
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
        public DateTime? orderDate { get; set; }

        /// <summary>
        /// 送货日期
        /// </summary>
        public DateTime? deliveryDate { get; set; }

        /// <summary>
        /// Defaults to the time the object is built; SaveDelivery never overwrites it on update.
        /// </summary>
        DateTime _created_time = DateTime.Now;

        public DateTime created_time { get => _created_time; set => _created_time = value; }

        /// <summary>
        /// Also defaults to construction time, so a freshly built entity carries the current time
        /// here unless set otherwise.
        /// </summary>
        DateTime _updated_time=DateTime.Now;
        public DateTime updated_time { get => _updated_time; set => _updated_time = value; }

        /// <summary>
        /// Same name and type as the field in Delivery.
        /// </summary>
        public String erpOrderNumber_pk { get; set; }

        /// <summary>
        /// 物料编码
        /// </summary>
        public string materialCode { get; set; }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string materialName { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string specification { get; set; }
        /// <summary>
        /// 型号
        /// </summary>
        public string model { get; set; }
        /// <summary>
        /// 主单位
        /// </summary>
        public string mainUnit { get; set; }
        /// <summary>
        /// 订单数量
        /// </summary>
        public decimal orderQuantity { get; set; }
        /// <summary>
        /// 物料种类
        /// </summary>
        public string materialSort { get; set; }
        /// <summary>
        /// 辅助单位
        /// </summary>
        public string auxiliaryUnit { get; set; }
        /// <summary>
        /// 批号
        /// </summary>
        public string batchNumber { get; set; }
        /// <summary>
        /// 订单总件数
        /// </summary>
        public decimal ordersTotalNumber { get; set; }
        /// <summary>
        /// 物料序列号
        /// </summary>
        public string serialNumberSubtable { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public string weight { get; set; }
        /// <summary>
        /// 辅助单位数量
        /// </summary>
        public string auxiliaryUnitQuantity { get; set; }
        /// <summary>
        /// 创建人
        /// </summary>
        public string createBy { get; set; }
        /// <summary>
        /// These three fields have the same names and types as in Delivery but carry no
        /// descriptions here; their meanings are given there.
        /// </summary>
        public string contactPerson { get; set; }
        public string contactPhone { get; set; }
        public string applicant { get; set; }
    }
    /// <summary>
    /// 删除、查询配货单参数
    /// </summary>
    public class DeliveryQueryParam : DeliveryEntity
    {
        /// <summary>
        /// 配货开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 配货结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 过期状态  -1=忽略过期状态，0=未过期，1=已过期
        /// </summary>
        public int ExpiredStatus { get; set; }
    }
}
