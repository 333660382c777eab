/*
 * Wrapper whose list property holds CustGoodsPriceModel entries; it serves as the data object
 * inside CustGoodsPriceResult.
 */
using Weighing.BLL;
using System.Collections.Generic;

namespace Weighing.BLL
{
    public class CustGoodsPriceListModel
    {
        List<CustGoodsPriceModel> _goodsPriceList;
        public List<CustGoodsPriceModel> list
        { 
            get {
                return _goodsPriceList;
            }
            set {
                _goodsPriceList = value;
            }
        } 
    }
}
