/*
 * Maps the detection endpoint's JSON reply. save compares Code against "200", "500" and "504", and
 * on success reads Data.Type and Data.PredictionId.
 */
using Newtonsoft.Json;
using System;

namespace Customize.GarmeRenAIShiBieHuoWu
{
    /// <summary>
    /// AI识别结果数据模型
    /// </summary>
    public class ImageAnalysisData
    {
        /// <summary>
        /// Mapped from the reply but not read by save.
        /// </summary>
        [JsonProperty("carPlate")]
        public string CarPlate { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        /// <summary>
        /// 推理ID
        /// </summary>
        [JsonProperty("predictionId")]
        public string PredictionId { get; set; }
    }

    /// <summary>
    /// AI识别响应数据模型
    /// </summary>
    public class ImageAnalysisResponse
    {
        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("msg")]
        public string Msg { get; set; }

        [JsonProperty("data")]
        public ImageAnalysisData Data { get; set; }
    }
}
