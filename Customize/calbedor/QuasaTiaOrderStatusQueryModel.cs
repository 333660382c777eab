namespace Customize.calbedor
{
    /// <summary>
    /// 关单请求
    /// </summary>
    public class QuasaTiaOrderStatusQueryModel
    {
        // 接口请求流水号
        private string _requestId;
        // 物联网终端编号
        private string _deviceSystemCode;

        // 卸货场区代码
        private string _dumpSiteCode;
        // 车牌号
        private string _carNumber;
        // 订单号
        private string _orderNo;
        // 查询场景,可选值：GATE_IN进场和WEIGH_ENTER入磅
        private string _queryScene;
        // 事件时间,到毫秒
        private string _eventTime;
        // 道闸编号
        private string _gateCode;

        /// <summary>
        /// Query sent before letting a truck proceed; all fields are strings, so timestamps travel
        /// as text.
        /// </summary>
        public QuasaTiaOrderStatusQueryModel()
        {
        }

        /// <summary>
        /// 请求流水号,与系统无关，调用方自己的一个唯一的请求流水号，便于问题充排查。
        /// </summary>
        public string requestId { get => _requestId; set => _requestId = value; }
        /// <summary>
        /// 物联网终端编号
        /// </summary>
        public string deviceSystemCode { get => _deviceSystemCode; set => _deviceSystemCode = value; }
        /// <summary>
        /// 卸货场区代码 如 LL02-01
        /// </summary>
        public string dumpSiteCode { get => _dumpSiteCode; set => _dumpSiteCode = value; }
        /// <summary>
        /// 车牌号码
        /// </summary>
        public string carNumber { get => _carNumber; set => _carNumber = value; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNo { get => _orderNo; set => _orderNo = value; }
        /// <summary>
        /// 查询场景 GATE_IN进场 WEIGH_ENTER入磅
        /// </summary>
        public string queryScene { get => _queryScene; set => _queryScene = value; }
        /// <summary>
        /// 事件时间戳，到毫秒
        /// </summary>
        public string eventTime { get => _eventTime; set => _eventTime = value; }
        /// <summary>
        /// 道闸编号
        /// </summary>
        public string gateCode { get => _gateCode; set => _gateCode = value; }
    }
}
