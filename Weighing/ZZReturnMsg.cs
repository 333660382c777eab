namespace Weighing
{
    /// <summary>
    /// Reply envelope: code 0 means success and any other code means failure. Data is untyped.
    /// </summary>
    public class ZZReturnMsg
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ZZReturnMsg() { }

        /// <summary>
        /// 返回代码 0-成功  其他 -失败
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 返回信息
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 返回主要信息
        /// </summary>
        public object data { get; set; }
    }
    /// <summary>
    /// Token together with the user it was issued for.
    /// </summary>
    public class tokenModel
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        public tokenModel() { }

        public string token { get; set; }
        public int userId { get; set; }
        public string username { get; set; }

    }
}
