/*
 * Form request base that holds the plate, timestamp and signature string.
 */
namespace Customize.fenredex
{
    /// <summary>
    /// 表单请求基类：车牌、时间戳与签名
    /// </summary>
    public class Request
    {
        public string carNumber { get; set; }
        public string timestamp { get; set; }
        public string secret { get; set; }
    }
}
