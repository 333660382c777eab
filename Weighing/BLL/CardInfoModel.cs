/*
 * Data holders for a card exchange: CardRequest carries a card id and lane, and CardResponse
 * returns an integer code, a message and a CardInfo. CardInfo holds lane, variety, preset tare,
 * plan id and ten free-form text fields. All members are unchecked get/set properties.
 */
namespace Weighing.BLL
{
    /// <summary>
    /// preload is the only numeric member, a decimal defaulting to 0; the rest are strings
    /// defaulting to null.
    /// </summary>
    public class CardInfo
    {
        public CardInfo() { }
        //车道号
        private string _lane;
        public string lane
        {
            set { _lane = value; }
            get { return _lane; }
        }

        //品种
        private string _variety;
        public string variety
        {
            set { _variety = value; }
            get { return _variety; }
        }

        //预置皮重
        private decimal _preload;
        /// <summary>
        /// An unset preset tare reads as 0, indistinguishable from an explicit zero.
        /// </summary>
        public decimal preload
        {
            set { _preload = value; }
            get { return _preload; }
        }

        //磁卡Id(保留字段)
        private string _cardId;
        public string cardId
        {
            set { _cardId = value; }
            get { return _cardId; }
        }

        //计划标识 PlanID
        private string _planId;
        public string planId
        {
            set { _planId = value; }
            get { return _planId; }
        }

        //自定义字段1
        private string _field1;
        /// <summary>
        /// field1 through field10 have no meaning fixed in this class and are passed through as
        /// text.
        /// </summary>
        public string field1
        {
            set { _field1 = value; }
            get { return _field1; }
        }

        //自定义字段2
        private string _field2;
        public string field2
        {
            set { _field2 = value; }
            get { return _field2; }
        }

        //自定义字段3
        private string _field3;
        public string field3
        {
            set { _field3 = value; }
            get { return _field3; }
        }

        //自定义字段4
        private string _field4;
        public string field4
        {
            set { _field4 = value; }
            get { return _field4; }
        }

        //自定义字段5
        private string _field5;
        public string field5
        {
            set { _field5 = value; }
            get { return _field5; }
        }

        //自定义字段6
        private string _field6;
        public string field6
        {
            set { _field6 = value; }
            get { return _field6; }
        }

        //自定义字段7
        private string _field7;
        public string field7
        {
            set { _field7 = value; }
            get { return _field7; }
        }

        //自定义字段8
        private string _field8;
        public string field8
        {
            set { _field8 = value; }
            get { return _field8; }
        }

        //自定义字段9
        private string _field9;
        public string field9
        {
            set { _field9 = value; }
            get { return _field9; }
        }

        //自定义字段10
        private string _field10;
        public string field10
        {
            set { _field10 = value; }
            get { return _field10; }
        }
    }

    /// <summary>
    /// Only the card id and lane are sent; both are strings and nothing checks that either is set.
    /// </summary>
    public class CardRequest
    {
        public CardRequest() { }
        //磁卡Id (保留字段)
        private string _cardId;
        public string cardId
        {
            set { _cardId = value; }
            get { return _cardId; }
        }

        //号码 车道号
        private string _lane;
        public string lane
        {
            set { _lane = value; }
            get { return _lane; }
        }
    }


    /// <summary>
    /// Unlike CarNumberResult, the text lives in message rather than msg, and data is a single
    /// CardInfo rather than a list.
    /// </summary>
    public class CardResponse
    {
        public CardResponse() { }
        //返回代码
        private int _code;
        /// <summary>
        /// The int code defaults to 0 when never assigned; no meaning for its values is defined
        /// here.
        /// </summary>
        public int code
        {
            set { _code = value; }
            get { return _code; }
        }

        //备注
        private string _message;
        public string message
        {
            set { _message = value; }
            get { return _message; }
        }

        //卡数据
        private CardInfo _data;
        /// <summary>
        /// Stays null unless assigned.
        /// </summary>
        public CardInfo data
        {
            set { _data = value; }
            get { return _data; }
        }
    }
}
