/*
 * Envelope for customer goods prices: code and msg, with data holding a CustGoodsPriceListModel,
 * so entries are reached through data.list, and both data and list stay null until assigned.
 */
using Weighing.BLL;

namespace Weighing.BLL
{
    public class CustGoodsPriceResult
    {
        private int _code;
        public int code
        { 
            get {
                return _code;
            }
            set
            {
                _code = value;
            }
        }
        CustGoodsPriceListModel _data;
        public CustGoodsPriceListModel data
        {

            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        private string _msg;
        public string msg
        {
            get
            {
                return _msg;
            }
            set {
                _msg = value;
            }
        }
    }
}
