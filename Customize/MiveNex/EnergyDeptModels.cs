/*
 * Plain data carriers with no logic for an energy-department integration. CoalBillModel is an
 * order (coal bill) upload and GrossInfoModel a gross-weight upload. Code/Name lookup types list
 * coal types, coal kinds, sales info and sales purposes. Contract holds contracts with their
 * product lines. Nearly every value is a string, including weights, prices, tonnages and
 * coordinates, so whoever fills these objects chooses the number format. The only non-string
 * member is Contract's product list.
 */
using System.Collections.Generic;

namespace Customize.MiveNex
{
    /// <summary>
    /// 订单（提煤单）上传
    /// </summary>
    public class CoalBillModel
    {
        public string AccessCode { get; set; }//token
        public string VoucherNo { get; set; }//单号（计划id）
        public string VehiclePlate { get; set; }//车牌号
        public string orderNo { get; set; }//订单编号
        public string CustomerName { get; set; }//收货人
        public string ProductName { get; set; }//货品名
        public string CipcherText { get; set; }//二维码文本
        public string ContractCode { get; set; }//合同编码
        public string ProductID { get; set; }//计量对象
        public string DriverName { get; set; }//司机名
        public string DriverPhone { get; set; }//司机电话
    }

    /// <summary>
    /// 毛重信息上传
    /// </summary>
    public class GrossInfoModel
    {
        /// <summary>
        /// The same token field opens CoalBillModel as well, so both uploads carry it on every
        /// request.
        /// </summary>
        public string AccessCode { get; set; }//token
        public string VehiclePlate { get; set; }//车牌号
        public string VehicleTareID { get; set; }//去皮对应的id号
        /// <summary>
        /// The weight is text, so its unit and decimals are fixed by the code that fills it.
        /// </summary>
        public string GrossWeight { get; set; }//毛重
        public string SinglePrice { get; set; }//单价
        public string CustomerName { get; set; }//收货人
        public string ContractCode { get; set; }//合同编码
        public string ProductID { get; set; }//货品
        public string HeatValue { get; set; }//货品热量
        public string HandlerID { get; set; }//操作人
        public string DivisionID { get; set; }//领域id
        public string DivisionName { get; set; }//领域名称
        public string Axle { get; set; }//车轴数
        /// <summary>
        /// Gps sits alongside separate Longitude and Latitude strings; each is set independently.
        /// </summary>
        public string Gps { get; set; }//车辆定位系统信息
        public string Ukey { get; set; }//地磅统一信息
        public string SaleType { get; set; }//称重业务类型
        public string Longitude { get; set; }//经度
        public string Latitude { get; set; }//纬度
        public string QrCodeText { get; set; }//二维码文本
        public string GrossPic { get; set; }//毛重图片地址
    }

    /// <summary>
    /// 原煤煤种
    /// </summary>
    public class Coal_Type
    {
        /// <summary>
        /// Coal_Kind, Sale_Info and Sale_Purpose have this same Code/Name shape. The four are
        /// separate types with no common base.
        /// </summary>
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 煤种
    /// </summary>
    public class Coal_Kind
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 销售信息
    /// </summary>
    public class Sale_Info
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 销售用途
    /// </summary>
    public class Sale_Purpose
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// 合同
    /// </summary>
    public class Contract
    {
        public string ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string CustomerName { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        /// <summary>
        /// Both tonnages are strings, so any comparison between them needs parsing first.
        /// </summary>
        public string Tonnage { get; set; }//合同吨数
        public string PlanTonnage { get; set; }//计划吨数
        public string OrganizationID { get; set; }
        public string ContractType { get; set; }
        public string TransportWay { get; set; }
        public string Disvision { get; set; }
        public string DeliveryWay { get; set; }
        public string Status { get; set; }
        /// <summary>
        /// CustomerList and ProductList are single strings, while Product below holds structured
        /// lines.
        /// </summary>
        public string CustomerList { get; set; }
        public string ProductList { get; set; }
        /// <summary>
        /// Null unless assigned; nothing here creates the list.
        /// </summary>
        public List<ContractProduct> Product { get; set; }
    }

    /// <summary>
    /// 合同货品
    /// </summary>
    public class ContractProduct
    {
        /// <summary>
        /// ID, InquiryNo and Code are kept separately, and nothing here links them to the
        /// contract's own ID.
        /// </summary>
        public string ID { get; set; }
        public string InquiryNo { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
