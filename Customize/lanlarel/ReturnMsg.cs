/*
 * Holds a result message in four independent properties: an integer code, a data string, a
 * DyResult and a message string. Each property only stores and returns its own private field, with
 * no validation.
 */
using Weighing;

namespace Customize.lanlarel
{
    //结果消息
    public  class ReturnMsg
    {
        private int _code;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _data;

        public string data
        {
            get { return _data; }
            set { _data = value; }
        }
        private DyResult _result; 

        public DyResult result
        {
            get { return _result; }
            set { _result = value; }
        }
        private string _msg;

        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }
    }
}
