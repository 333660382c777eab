/*
 * Holds a delete reply: an integer code and a message, each kept in a private field behind a plain
 * get/set property.
 */
using System.Windows.Forms;
using System.Dynamic;
using Weighing;
using Weighing.Comm;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.纤维磅秤项目
{
    public class DeleteMmResponse
    {
        int _code;
        string _msg;

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

    }
}
