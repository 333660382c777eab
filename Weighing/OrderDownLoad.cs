/*
 * Response shape for the order-list download, holding a numeric code, a message and an OrderList
 * with the orders; data itself is not created by default.
 */
namespace Weighing
{
    /// <summary>
    /// 获取订单列表下载类
    /// </summary>
    public class OrderDownLoad
    {
        private int _code;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private OrderList _data;

        public OrderList data
        {
            get { return _data; }
            set { _data = value; }
        }

        private string _msg;

        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }
    }
}
