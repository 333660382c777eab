/*
 * One customer goods price entry: consignee and variety ids, price, effective time and sync
 * version, all stored as strings left for callers to parse. Its fields match ConsignerPriceModel
 * one for one, except that consigneeId takes the place of consignerId.
 */
namespace Weighing.BLL
{
    public class CustGoodsPriceModel
    {
        
        private string _consigneeId;
        public string consigneeId
        {
            set { _consigneeId = value; }
            get { return _consigneeId; }
        }


        private string _effectTime;
        public string effectTime
        {
            set { _effectTime = value; }
            get { return _effectTime; }
        }

        private string _id;
        public string id
        {
            set { _id = value; }
            get { return _id; }
        }

        private string _price;
        public string price
        {
            set { _price = value; }
            get { return _price; }
        }

        private string _syncVersion;
        public  string syncVersion
        {
            set { _syncVersion = value; }
            get { return _syncVersion; }
        }

        private string _varietyId;
        public string varietyId
        {
            set { _varietyId = value; }
            get { return _varietyId; }
        }


    }
}
