namespace Weighing
{
    /// <summary>
    /// Qos and Retain are kept as strings, so any conversion to numbers or flags is left to the
    /// caller.
    /// </summary>
    public class MqttMessage
    {
        /// <summary>
        /// 主题
        /// </summary>
        public string Topic { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string Payload { get; set; }
        /// <summary>
        /// 质量
        /// </summary>
        public string Qos { get; set; }
        /// <summary>
        /// 保留
        /// </summary>
        public string Retain { get; set; }
    }
}
