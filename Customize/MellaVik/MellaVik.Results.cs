/*
 * Maps JSON reply keys onto the private fields of two nested MellaVik reply classes through
 * private properties marked with JsonProperty, which Json.NET reads and writes even though they
 * are private. Each property only forwards to its field, so the JSON name and the field name can
 * differ. The public getters then hand the parsed values to MellaVik.
 */
using Newtonsoft.Json;

namespace Customize.MellaVik
{
    /// <summary>
    /// The lost half of the reply classes: JSON bindings of their fields and the getters MellaVik calls.
    /// </summary>
    public partial class MellaVik
    {
        private sealed partial class SuccessResult1_1
        {
            /// <summary>
            /// A key missing from the reply leaves its field at the default, so an absent id or
            /// businessId reads as 0 and an absent string as null.
            /// </summary>
            [JsonProperty("id")] private long IdJson { get => id; set => id = value; }
            [JsonProperty("businessId")] private long BusinessIdJson { get => businessId; set => businessId = value; }
            [JsonProperty("processMethodId")] private string ProcessMethodIdJson { get => processMethodId; set => processMethodId = value; }
            [JsonProperty("message")] private string MessageJson { get => message; set => message = value; }

            /// <summary>
            /// 处理方式Id
            /// </summary>
            public string GetProcessMethodId()
            {
                return processMethodId;
            }
        }

        private sealed partial class AllowPassMessage
        {
            /// <summary>
            /// allow is bound as a string, not a boolean, so any test of it compares text.
            /// </summary>
            [JsonProperty("allow")] private string AllowJson { get => allow; set => allow = value; }
            [JsonProperty("message")] private string MessageJson { get => message; set => message = value; }
            [JsonProperty("processType")] private string ProcessTypeJson { get => processType; set => processType = value; }
            [JsonProperty("processMethodId")] private string ProcessMethodIdJson { get => processMethodId; set => processMethodId = value; }
            [JsonProperty("businessId")] private long BusinessIdJson { get => businessId; set => businessId = value; }
            [JsonProperty("staffId")] private long StaffIdJson { get => staffId; set => staffId = value; }
            [JsonProperty("licensePlate")] private string LicensePlateJson { get => licensePlate; set => licensePlate = value; }
            [JsonProperty("procurementTypeCode")] private string ProcurementTypeCodeJson { get => procurementTypeCode; set => procurementTypeCode = value; }
            [JsonProperty("remark")] private string RemarkJson { get => remark; set => remark = value; }
            /// <summary>
            /// isFirst is bound as an int, so a reply without it reads as 0.
            /// </summary>
            [JsonProperty("isFirst")] private int IsFirstJson { get => isFirst; set => isFirst = value; }

            /// <summary>
            /// 放行提示（"允许" 为放行）
            /// </summary>
            public string GetMessage()
            {
                // Gives null when the reply had no message key.
                return message;
            }

            /// <summary>
            /// 处理方式Id
            /// </summary>
            public string GetProcessMethodId()
            {
                return processMethodId;
            }
        }
    }
}
