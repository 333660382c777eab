/*
 * Site information sent to the overload-control platform. The lowercase property names are the
 * field names of the request, so renaming a property changes what is reported.
 */
namespace Customize.evlalor
{
    /// <summary>
    /// 治超平台站点基础信息（上报请求体）
    /// </summary>
    public class BaseData
    {
        public string stationcode { get; set; }
        public string stationname { get; set; }
        public string socialcreditcode { get; set; }
        public string areacode { get; set; }
        public string state { get; set; }
        public string legalname { get; set; }
        public int operstatus { get; set; }
        public int weightequipment { get; set; }
        public int weightequipmentmonitor { get; set; }
        public int videoequipment { get; set; }
        public int videoequipmentmonitor { get; set; }
        public string enterprisetype { get; set; }
    }
}
