namespace Customize.albevex
{
    /// <summary>
    /// 回调结果
    /// </summary>
    public class Result
    {
        /// <summary>
        /// 状态码
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 状态信息
        /// </summary>
        public string message { get; set; }
    }
}
