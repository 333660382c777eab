/*
 * Response shape for order downloads that return the orders directly in result, next to code,
 * message, a success flag and a numeric timestamp, instead of nesting them under a data object.
 */
using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// 获取订单列表下载类(适配下载直接返回的格式直接返回各个属性和列表)
    /// </summary>
    public class OrderDownLoadV2
    {
        /// <summary>
        /// 编码
        /// </summary>
        private int _code;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// 列表数据
        /// </summary>
        private List<OrderModel> _result;
        public List<OrderModel> result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// 消息
        /// </summary>
        private string _message;

        public string message
        {
            get { return _message; }
            set { _message = value; }
        }

        /// <summary>
        /// 执行状态
        /// </summary>
        private bool _success;
        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }
        /// <summary>
        /// 数据时间
        /// </summary>
        private long _timestamp;
        /// <summary>
        /// This class does not interpret timestamp; any conversion to a date is left to callers.
        /// </summary>
        public long timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }

        public OrderDownLoadV2()
        {
            // result starts as an empty list, so a response that omits it still yields a list to
            // iterate.
            result = new List<OrderModel>();
        }
    }
}
