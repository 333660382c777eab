/*
 * One goods category record as held in CloudGoodsListModel.data: identifiers, name and code,
 * station, price and several flags, all stored as given with no validation or conversion. Flags
 * such as isStockout and isNeedUnload stay strings, so callers compare them against "0" or "1" as
 * text, while isDelete and security are integers.
 */
namespace Weighing.BLL
{
    public class CloudGoodsModel
    {

        /// <summary>
        /// 品类ID
        /// </summary>
        private string _id;

        /// <summary>
        /// 品类id
        /// </summary>
        public string id
        {
            get { return this._id; }
            set { _id = value; }
        }

        private string _stationId;

        /// <summary>
        /// 磅点ID
        /// </summary>
        public string stationId
        {
            get { return _stationId; }
            set { _stationId = value; }
        }

        /// <summary>
        /// Stored as text, not as a DateTime, and nothing here parses it.
        /// </summary>
        private string _updateTime;
        /// <summary>
        /// 记录更新时间
        /// </summary>
        public string updateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }

        private string _variety;

        /// <summary>
        /// 品类名
        /// </summary>
        public string variety
        {
            get { return _variety; }
            set { _variety = value; }
        }

        private string _isStockout;

        /// <summary>
        /// 0:关闭 1:开启 品类关闭开启，开启的品类可以被货位绑定，关闭的不能被绑定
        /// </summary>
        public string isStockout
        {
            get { return _isStockout; }
            set { _isStockout = value; }
        }

        /// <summary>
        /// Held as text, so any arithmetic needs the caller to parse it first.
        /// </summary>
        private string _price;
        /// <summary>
        /// 价格
        /// </summary>

        public string price { 
            get { return _price; }
            set { _price = value; }
        }

        private int  _isDelete;
        public int isDelete
        {
            get { return _isDelete;  }
            set { _isDelete = value; }
        }

        private string _varietyNo;
        /// <summary>
        /// 品类代码
        /// </summary>
        public string varietyNo 
        { 
            get { return _varietyNo; }
            set { _varietyNo = value; }
        }

        private string _isNeedUnload;
        /// <summary>
        /// 是否需要卸货0不需要1为需要。默认1
        /// </summary>
        public string isNeedUnload 
        { 
            get { return _isNeedUnload; }
            set { _isNeedUnload = value; }
        }

        /// <summary>
        /// Auto-property with no explicit backing field, unlike the other members.
        /// </summary>
        public int security { get; set; }

        private string _varietyTypeName;
        /// <summary>
        /// 品类类别名称
        /// </summary>
        public string varietyTypeName 
        { 
            get { return _varietyTypeName; }
            set { _varietyTypeName = value; }
        }


    }
}
