/*
 * Request and reply shapes for the transport platform. Replies come either as the general
 * ReturnMsg, whose data is typed object and must be converted by the caller, or as typed variants
 * whose data is an array of cars or waybills or a single checked waybill. A weight ticket is sent
 * wrapped as VehicleDataBean.Entity.
 */
using System.Collections.Generic;

namespace Weighing.Pribera
{
    /// <summary>
    /// 运输平台（UpLoadJyptData）报文：令牌、车辆与运单查询、运单检查、写卡、入场登记与磅单上传（Entity），
    /// 以及平台返回（code 0 = 成功，data 为结果）。
    /// </summary>
    public class UpLoadJyptDataModel
    {
        public class ReturnMsg
        {
            public int code { get; set; }
            public string msg { get; set; }
            public object data { get; set; }
        }

        public class ReturnToken
        {
            public string access_token { get; set; }
            public string token_type { get; set; }
            public int expires_in { get; set; }
        }

        /// <summary>车辆查询条件</summary>
        public class sctCarInfo
        {
            public string driverName { get; set; }
            public string driverPhone { get; set; }
            public string electronicNumber { get; set; }
            public string vehicleNum { get; set; }
        }

        /// <summary>
        /// Same four fields as the sctCarInfo query, as a separate type for the reply.
        /// </summary>
        public class ReturnCarInfo
        {
            public string driverName { get; set; }
            public string driverPhone { get; set; }
            public string electronicNumber { get; set; }
            public string vehicleNum { get; set; }
        }

        public class ReturnCarInfoReturnMsg
        {
            public int code { get; set; }
            public string msg { get; set; }
            /// <summary>
            /// An array, so a query can match several cars; it stays null when the reply has no
            /// data.
            /// </summary>
            public ReturnCarInfo[] data { get; set; }
        }

        /// <summary>运单检查结果</summary>
        public class CHeckWayBill
        {
            public string electronicNumber { get; set; }
            public string sandSiteCode { get; set; }
            public string waybillNo { get; set; }
            public string vehicleNum { get; set; }
        }

        public class CHeckWayBillReturnMsg
        {
            public int code { get; set; }
            public string msg { get; set; }
            /// <summary>
            /// A single record here, while WayBillInfoReturnMsg returns an array of the same four
            /// fields.
            /// </summary>
            public CHeckWayBill data { get; set; }
        }

        public class WayBillInfo
        {
            public string waybillNo { get; set; }
            public string electronicNumber { get; set; }
            public string vehicleNum { get; set; }
            public string sandSiteCode { get; set; }
        }

        public class WayBillInfoReturnMsg
        {
            public int code { get; set; }
            public string msg { get; set; }
            /// <summary>
            /// Null, not empty, when the reply carries no data, so check it before iterating.
            /// </summary>
            public WayBillInfo[] data { get; set; }
        }

        /// <summary>写卡</summary>
        public class UpdateCarInfoData
        {
            public string electronicNumber { get; set; }
            public string vehicleNum { get; set; }
            public string writeCard { get; set; }
        }

        /// <summary>打印后更新的运单号</summary>
        public class UpdateWaybillData
        {
            /// <summary>
            /// No initializer: the list is null until set, so a caller must assign one before
            /// adding waybill numbers.
            /// </summary>
            public List<string> waybillNoList { get; set; }
        }

        /// <summary>入场登记</summary>
        public class WriteEntranceData
        {
            public string createUserName { get; set; }
            public string driverName { get; set; }
            public string electronicNumber { get; set; }
            public string sandSite { get; set; }
            public string sandSiteCode { get; set; }
            public string vehicleNum { get; set; }
            public string waybillNo { get; set; }
        }

        /// <summary>磅单</summary>
        public class UploadWeightData
        {
            /// <summary>
            /// Most fields, including every time and count such as timesOfPrints, are strings whose
            /// format the caller sets; only the five money and weight values are decimal.
            /// </summary>
            public string capacity { get; set; }
            public string carNumber { get; set; }
            public string coefficient { get; set; }
            public string consignee { get; set; }
            public string consigner { get; set; }
            public string electronicNumber { get; set; }
            public string firstWeighingTime { get; set; }
            public string grossIdStatus { get; set; }
            public string grossWeighman { get; set; }
            /// <summary>
            /// decimal holds values such as 35.20 and 15.10 exactly, so their difference is exactly
            /// 20.10, with none of the drift that double arithmetic would add.
            /// </summary>
            public decimal grossWeight { get; set; }
            public string grossWeightTime { get; set; }
            public string grossWeightWay { get; set; }
            public decimal money { get; set; }
            public decimal netWeight { get; set; }
            public string poundType { get; set; }
            public decimal price { get; set; }
            public string sandSiteCode { get; set; }
            public string secondWeighingTime { get; set; }
            public string serialNumber { get; set; }
            public string sign { get; set; }
            public string specification { get; set; }
            public string stationId { get; set; }
            public string stationName { get; set; }
            public string tareIdStatus { get; set; }
            public string tareWeighman { get; set; }
            public decimal tareWeight { get; set; }
            public string tareWeightTime { get; set; }
            public string tareWeightWay { get; set; }
            public string timesOfPrints { get; set; }
            public string updateTime { get; set; }
            public string updateUser { get; set; }
            public string variety { get; set; }
            public string vehicleNum { get; set; }
            public string waybillNo { get; set; }
            public string weighingCharges { get; set; }
            public string weighingTime { get; set; }
        }

        public class VehicleDataBean
        {
            /// <summary>
            /// The ticket sits one level down under Entity rather than at the top of the message.
            /// </summary>
            public UploadWeightData Entity { get; set; }
        }
    }
}
