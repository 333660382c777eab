/*
 * Wrapper whose list property holds ConsignerPriceModel entries; it serves as the data object
 * inside ConsignerPriceResult.
 */
using Weighing.BLL;
using System.Collections.Generic;

namespace Weighing.BLL
{
    public class ConsignerPriceListModel
    {
        IEnumerable<ConsignerPriceModel> _consignerPriceList;
        public IEnumerable<ConsignerPriceModel> list
        { 
            get {
                return _consignerPriceList;
            }
            set {
                _consignerPriceList = value;
            }
        } 
    }
}
