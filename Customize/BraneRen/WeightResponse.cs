namespace Customize.BraneRen
{
    /// <summary>
    /// This response envelope is returned by GetMesWeightList. Unlike OrderResponse, its properties
    /// are Message and Data in Pascal case, and data defaults to null.
    /// </summary>
    public class WeightResponse
    {
        /// <summary>
        /// 重量返回码
        /// 200--成功
        /// 500--失败
        /// </summary>
        public int Code { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 返回数据
        /// </summary>
        public object? Data { get; set; }


        /// <summary>
        /// 成功返回
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static WeightResponse Success(string msg, object? data = null) => new WeightResponse { Code = 200, Message = msg, Data = data };

        /// <summary>
        /// 失败返回
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static WeightResponse Error(string msg, object? data = null) => new WeightResponse { Code = 500, Message = msg, Data = data };
    }
}
