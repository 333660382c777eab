/*
 * Reply body of the upload endpoint; ElleBex treats code 200 as success.
 */
using Weighing;
using Weighing.BLL;

namespace Customize.seltelio
{
    public class Response
    {
        private int _code;
        public int code { get => _code; set => _code = value; }

        private string _msg;
        public string msg { get => _msg; set => _msg = value; }
    }
}
