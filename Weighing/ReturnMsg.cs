/*
 * Plain result containers with a code, a data string and a message. ReturnMsg also carries a
 * DyResult and an int ret. ReturnMsgHb has only the three basic fields. There is no logic beyond
 * property get and set.
 */
namespace Weighing
{
    /// <summary>
    /// 返回对象信息
    /// </summary>
    public class ReturnMsg
    {
        int _code;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        string _data;

        public string data
        {
            get { return _data; }
            set { _data = value; }
        }

        DyResult _result;

        public DyResult result
        {
            get { return _result; }
            set { _result = value; }
        }
        string _msg;

        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        /// <summary>
        /// ret is stored apart from code, so setting one does not change the other.
        /// </summary>
        public int ret { get; set; }
    }

    public class ReturnMsgHb
    {
        int _code;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        string _data;

        public string data
        {
            get { return _data; }
            set { _data = value; }
        }

        string _msg;

        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }
    }
}
