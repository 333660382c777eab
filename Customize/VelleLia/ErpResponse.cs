namespace Customize.VelleLia
{
    /// <summary>
    /// ERP系统通用响应类
    /// </summary>
    public class ErpResponse : ErpResponse<object>
    {

    }

    /// <summary>
    /// ERP系统通用响应类
    /// </summary>
    /// <typeparam name="T">data 的数据类型</typeparam>
    public class ErpResponse<T>
    {
        /// <summary>
        /// 响应码. 非零为异常
        /// </summary>
        public int code { get; set; } = -1;

        /// <summary>
        /// 响应消息. 默认为空字符
        /// </summary>
        public string msg { get; set; } = string.Empty;

        /// <summary>
        /// 返回信息.
        /// </summary>
        public T data { get; set; }
    }
}
