/*
 * Wraps a response: a numeric code, a message and a list of PaymentPrintModel records. Each is a
 * plain property over its own backing field.
 */
using System.Collections.Generic;

namespace Weighing
{
    public class PaymentPrintDownLoad
    {
        private int _code;
        private List<PaymentPrintModel> _data;
        private string _msg;
        public PaymentPrintDownLoad()
        {
        }

        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        public List<PaymentPrintModel> data
        {
            get { return _data; }
            set { _data = value; }
        }
        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }
    }
}
