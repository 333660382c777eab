/*
 * Wraps a download's orders in a list that the constructor creates empty, so a new OrderList never
 * starts with a null list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// 下载订单列表返回格式类
    /// </summary>
    public class OrderList
    {
        private List<OrderModel> _list;
        public OrderList()
        {
            list = new List<OrderModel>();
        }

        public List<OrderModel> list
        {
            get { return _list; }
            set { _list = value; }
        }

    }
}
