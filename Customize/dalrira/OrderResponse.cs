/*
 * Result wrapper for order calls, holding a success flag, a message and a data payload, built
 * through the two factory methods.
 */
namespace Customize.dalrira
{
    public class OrderResponse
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

        /// <summary>
        /// Both factories put an empty string in place of null data, so serialized data is never
        /// null.
        /// </summary>
        public static OrderResponse Success(string msg, object data = null)
        {
            OrderResponse res = new OrderResponse()
            {
                success = true,
                message = msg,
                data = data ?? string.Empty
            };
            return res;
        }
        public static OrderResponse Error(string msg, object data = null)
        {
            OrderResponse res = new OrderResponse()
            {
                success = false,
                message = msg,
                data = data ?? string.Empty
            };
            return res;
        }
    }
}
