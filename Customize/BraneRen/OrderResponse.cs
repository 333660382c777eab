namespace Customize.BraneRen
{
    /// <summary>
    /// 采购订单返回对象
    /// </summary>
    public class OrderResponse
    {

        /// <summary>
        /// 返回码
        /// 200--成功
        /// 500--失败
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public object? data { get; set; }


        /// <summary>
        /// 成功返回
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static OrderResponse Success(string msg, object? data) => new OrderResponse { Code = 200, message = msg, data = data };

        /// <summary>
        /// 失败返回
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static OrderResponse Error(string msg, object? data) => new OrderResponse { Code = 500, message = msg, data = data };
    }
}
