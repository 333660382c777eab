namespace Weighing.BLL
{
    /// <summary>
    /// Wrapper for a weighing summary response; code defaults to 0.
    /// </summary>
    public class WeightResult
    {
        /// <summary>
        /// 结果码
        /// </summary>
        public int code { get; set; } = 0;
        /// <summary>
        /// 消息
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 称重汇总
        /// </summary>
        public PageInfo data { get; set; }
    }
}
