namespace Customize.welvovio
{
    /// <summary>
    /// 海洋客户端经 TCP 发来的请求：按 Path 区分上传结果回执与补传请求
    /// </summary>
    public class HYClientDataModel
    {
        /// <summary>
        /// 接口路径
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// 磅单号（上传结果）
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 结果码，0 为成功（上传结果）
        /// </summary>
        public int Code { get; set; }
        /// <summary>
        /// 结果说明（上传结果）
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 补传开始时间
        /// </summary>
        public string BeginTime { get; set; }
        /// <summary>
        /// 补传结束时间
        /// </summary>
        public string EndTime { get; set; }
    }
}
