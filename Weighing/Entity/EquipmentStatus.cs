using Newtonsoft.Json;

namespace Weighing.Entity
{
    /// <summary>
    /// The lowercase property names are serialised exactly as written by Newtonsoft.Json. Renaming
    /// one changes the message format.
    /// </summary>
    public class EquipmentStatus
    {
        /// <summary>
        /// NORMAL 正常  ABNORMAL 异常  FAULT 故障
        /// </summary>
        public string status { get; set; }
        /// <summary>
        /// time is free text, while sentTime is a number; the two are not kept in sync here.
        /// </summary>
        public string time { get; set; }
        public string messageId { get; set; }
        public long sentTime { get; set; }
    }
}
