using Newtonsoft.Json;

namespace Customize.MIMETORBeltScale
{
    /// <summary>
    /// 序列化方式 (passed to Json.ToJson as its JsonSerializerSettings).
    /// </summary>
    public static class JsonType
    {
        /// <summary>
        /// 最快: default settings, no indentation.
        /// </summary>
        public static readonly JsonSerializerSettings FastestJson = new JsonSerializerSettings
        {
            DateFormatString = "yyyy-MM-dd HH:mm:ss",
            Formatting = Formatting.None
        };
    }
}
