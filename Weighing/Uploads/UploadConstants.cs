/*
 * Holds the field names and formats two uploaders use: the reply code field, the message date
 * format, the weight_information columns their queries name, and this station's id, which
 * ComInfoId reads from SysOptions on every access.
 */
namespace Weighing.Pribera
{
    /// <summary>
    /// 电子封签/车牌识别（UpLoadDGCTData）的字段名与格式：应答码字段、日期格式、出站编号，以及称重信息行的列名。
    /// </summary>
    public static class Constant
    {
        /// <summary>应答码字段</summary>
        public const string CODE = "code";
        /// <summary>报文日期格式</summary>
        public const string DTGTTIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>出站编号（本站点）</summary>
        public static string ComInfoId => SysOptions.Instance.PriberaId;
        /// <summary>称重信息行：任务编号、时间、车号、车牌类型</summary>
        public const string CAP_WEIGHINFO_LOGO = "serial_number";
        public const string CAP_WEIGHINFO_TIME = "weighing_time";
        public const string CAP_WEIGHINFO_NO = "car_number";
        // The ticket keeps the plate colour in memo1 (as UpLoadHikVisionzcData reads it).
        public const string CAP_WEIGHINFO_PLATE = "memo1";
    }

    /// <summary>
    /// 互联通卫（UpLoadHltwData）查询用的表名、流水号列、日期列与日期格式。
    /// </summary>
    public static class GloableStringData
    {
        public const string Data_info = "weight_information";
        /// <summary>
        /// Same column values as CAP_WEIGHINFO_LOGO and CAP_WEIGHINFO_TIME; each class keeps its
        /// own copy.
        /// </summary>
        public const string SNname = "serial_number";
        public const string TimeName = "weighing_time";
        /// <summary>
        /// Date only, without the time part that DTGTTIME_FORMAT has.
        /// </summary>
        public const string STime = "yyyy-MM-dd";
    }
}
