/*
 * Result wrapper for weight queries, holding a success flag, a message and a data payload, built
 * through two factories.
 */
namespace Customize.dalrira
{
    public class WeightResponse
    {
        /// <summary>
        /// 状态码
        /// </summary>
        public bool success { get; set; }
        /// <summary>
        /// 提示消息
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 返回数据
        /// </summary>
        public object data { get; set; }

        public static WeightResponse Success(string msg, object data = null)
        {
            WeightResponse res = new WeightResponse()
            {
                success = true,
                message = msg,
                data = data ?? string.Empty
            };
            return res;
        }
        /// <summary>
        /// Error can still carry data, such as the list of several matches; null data becomes an
        /// empty string.
        /// </summary>
        public static WeightResponse Error(string msg, object data = null)
        {
            WeightResponse res = new WeightResponse()
            {
                success = false,
                message = msg,
                data = data ?? string.Empty
            };
            return res;
        }
    }
}
