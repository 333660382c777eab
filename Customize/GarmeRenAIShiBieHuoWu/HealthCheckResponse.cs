/*
 * Maps the health endpoint's JSON: code, msg, and a data object with status, timestamp, service
 * and version strings. CheckHealth deserializes into these types and builds its own "500"
 * instances for local failures.
 */
using Newtonsoft.Json;

namespace Customize.GarmeRenAIShiBieHuoWu
{
    /// <summary>
    /// 健康检查数据模型
    /// </summary>
    public class HealthCheckData
    {
        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Kept as a string and never parsed as a date.
        /// </summary>
        [JsonProperty("timestamp")]
        public string Timestamp { get; set; }

        [JsonProperty("service")]
        public string Service { get; set; }

        [JsonProperty("version")]
        public string Version { get; set; }
    }

    /// <summary>
    /// 健康检查响应模型
    /// </summary>
    public class HealthCheckResponse
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("data")]
        public HealthCheckData Data { get; set; }
    }
}
