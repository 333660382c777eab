/*
 * Extends PayRequest with a return_url that reads as an empty string when unset.
 */
using static Weighing.BLL.Payment.WoSaiPayUtil;

namespace Weighing.BLL.Payment
{
    public class WapPayRequest : PayRequest
    {
        private string _return_url;

        public string return_url { get { return _return_url ?? string.Empty; } set { _return_url = value; } }

    }
}
