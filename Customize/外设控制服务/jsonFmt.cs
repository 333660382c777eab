using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Customize.外设控制服务
{
    /// <summary>
    /// 报文格式 (passed to Json.ToJson as its JsonSerializerSettings).
    /// </summary>
    public static class jsonFmt
    {
        /// <summary>
        /// 车辆入场状态信息上送: field names as declared, times as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public static readonly JsonSerializerSettings 车辆入场状态信息Post = new JsonSerializerSettings
        {
            DateFormatString = "yyyy-MM-dd HH:mm:ss"
        };

        /// <summary>
        /// 日志用的简短格式: lower-case (camelCase) names, no indentation.
        /// </summary>
        public static readonly JsonSerializerSettings 无首尾括号小写逗号 = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            Formatting = Formatting.None
        };
    }
}
