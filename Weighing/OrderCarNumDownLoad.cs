/*
 * Response wrapper for a downloaded list of vehicles linked to orders, with a code, a message and
 * a data object whose list starts empty.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Weighing
{
    public class OrderCarNumDownLoad
    {
        private int _code;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        private OrderCarNumList _data;

        public OrderCarNumList data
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

    public class OrderCarNumList
    {
        private List<OrderCarNumModel> _list;
        /// <summary>
        /// Creating the list here means data.list is never null right after construction, though a
        /// deserializer or caller may still replace it.
        /// </summary>
        public OrderCarNumList()
        {
            list = new List<OrderCarNumModel>();
        }
        public List<OrderCarNumModel> list
        {
            get { return _list; }
            set { _list = value; }
        }
    }
}
