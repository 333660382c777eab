using System.Collections.Generic;

namespace Weighing
{
    /// <summary>A ticket as the cloud platform sends it (WeightInfoDownLoad); numbers come as text.</summary>
    public class WeightInfoModel
    {
        public string id { get; set; }
        public string stationId { get; set; }
        public string stationName { get; set; }
        public string serialNumber { get; set; }
        public string carNumber { get; set; }
        public string consignee { get; set; }
        public string consigner { get; set; }
        public string variety { get; set; }
        public string specification { get; set; }
        public string dataStatus { get; set; }
        public string poundType { get; set; }
        public string grossWeight { get; set; }
        public string tareWeight { get; set; }
        public string netWeight { get; set; }
        public string deductionWeight { get; set; }
        public string actualWeight { get; set; }
        public string capacity { get; set; }
        public string coefficient { get; set; }
        public string weighingCharges { get; set; }
        public string price { get; set; }
        public string money { get; set; }
        public string remarks { get; set; }
        public string grossPoundNumber { get; set; }
        public string tarePoundNumber { get; set; }
        public string grossWeighman { get; set; }
        public string tareWeighman { get; set; }
        public string grossWeightTime { get; set; }
        public string tareWeightTime { get; set; }
        public string firstWeighingTime { get; set; }
        public string secondWeighingTime { get; set; }
        public string weighingTime { get; set; }
        public string updateTime { get; set; }
        public string memo1 { get; set; }
        public string memo2 { get; set; }
        public string memo3 { get; set; }
        public string memo4 { get; set; }
        public string memo5 { get; set; }
        public string memo6 { get; set; }
        public string memo7 { get; set; }
        public string memo8 { get; set; }
        public string memo9 { get; set; }
        public string memo10 { get; set; }
        public string memo11 { get; set; }
        public string memo12 { get; set; }
        public string memo13 { get; set; }
        public string memo14 { get; set; }
        public string memo15 { get; set; }
        public string memo16 { get; set; }
        public string memo17 { get; set; }
        public string memo18 { get; set; }
    }
}

namespace Weighing.BLL
{
    /// <summary>A ticket of the platform's list (WeightResult/PageInfo), compared with the local one.</summary>
    public class WeightInfo
    {
        public string serialNumber { get; set; }
        public string car_serial { get; set; }
        public string dataStatus { get; set; }
        public string consignee { get; set; }
        public string variety { get; set; }
        public string price { get; set; }
        public string money { get; set; }
        public string update_time { get; set; }
    }
}

namespace Weighing.Entity
{
    /// <summary>A field definition with its drop-down choices, as the form shows it (FieldDefinitionBLL.Refresh).</summary>
    public class FieldDefinitionModel : FieldDefinitionEntity
    {
        public List<DropDownListModel> DropDownList { get; set; }

        /// <summary>True when the choices are to be loaded again.</summary>
        public bool IsRefresh { get; set; }
    }
}

namespace Weighing
{
    /// <summary>Request models of the HTTP query API.</summary>
    public class QueryModel
    {
        /// <summary>A page request for tickets (weight_informationBLL.GetWeightList).</summary>
        public class QueryWeightPageInfo
        {
            public Pagination pagination { get; set; }
            public string carNumber { get; set; }
            public string stationId { get; set; }
            public string dataStatus { get; set; }
            /// <summary>Start of the time range (required).</summary>
            public string startTime { get; set; }
            public string endTime { get; set; }
            /// <summary>Sort direction (asc/desc).</summary>
            public string sord { get; set; }
        }
    }
}

namespace Weighing
{
    /// <summary>Reply of the consigner (shipper) download: code 0 is success.</summary>
    public class PresetInfo1DownLoad
    {
        public int code { get; set; }
        public string msg { get; set; }
        public List<PresetInfo1Model> data { get; set; }
    }

    /// <summary>A consigner as the platform sends it.</summary>
    public class PresetInfo1Model
    {
        /// <summary>Platform id.</summary>
        public int ID { get; set; }
        public string consigner { get; set; }
        public string consignerNo { get; set; }
        public string creditLimit { get; set; }
        public decimal balance { get; set; }
        /// <summary>Non-zero: deleted on the platform.</summary>
        public int isDelete { get; set; }
        public string updateTime { get; set; }
    }

    /// <summary>Reply of the consignee download: code 0 is success.</summary>
    public class PresetInfo2DownLoad
    {
        public int code { get; set; }
        public string msg { get; set; }
        public List<PresetInfo2Model> data { get; set; }
    }

    /// <summary>A consignee (customer) as the platform sends it.</summary>
    public class PresetInfo2Model
    {
        public int ID { get; set; }
        public string consignee { get; set; }
        public string creditLimit { get; set; }
        /// <summary>Payment way as text.</summary>
        public string payWayStr { get; set; }
        public string remindAmount { get; set; }
        public decimal balance { get; set; }
        public int isDelete { get; set; }
        public string updateTime { get; set; }
    }

    /// <summary>Reply of the camera-trigger download: code 0 is success.</summary>
    public class PresetInfo12DownLoad
    {
        public int code { get; set; }
        public string msg { get; set; }
        public List<PresetInfo12Model> data { get; set; }
    }

    /// <summary>A vehicle a camera saw at a station.</summary>
    public class PresetInfo12Model
    {
        public int ID { get; set; }
        public string stationId { get; set; }
        public string carNumber { get; set; }
        public string cameraTime { get; set; }
        public string cameraIp { get; set; }
        public string isUsed { get; set; }
    }
}
