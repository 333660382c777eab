namespace Customize.calbedor
{
    /// <summary>
    /// Reply to the order status query; the bools default to false, so a missing field reads as not
    /// matched and not allowed.
    /// </summary>
    public class QuasaTiaOrderStatusResponseData
    {
        // 是否匹配到订单
        private bool _matched;
        // 订单编号
        private string _orderNo;
        // 订单状态
        private string _orderStatus;
        // 支付状态
        private string _payStatus;
        // 是否允许称重
        private bool _allowWeigh;
        // 是否允许开门
        private bool _allowOpenGate;
        // 原因说明
        private string _reason;

        public QuasaTiaOrderStatusResponseData()
        {
        }

        /// <summary>
        /// 是否匹配到订单
        /// </summary>
        public bool matched { get => _matched; set => _matched = value; }
        /// <summary>
        /// 订单编号
        /// </summary>
        public string orderNo { get => _orderNo; set => _orderNo = value; }
        /// <summary>
        /// 订单状态
        /// </summary>
        public string orderStatus { get => _orderStatus; set => _orderStatus = value; }
        /// <summary>
        /// 支付状态
        /// </summary>
        public string payStatus { get => _payStatus; set => _payStatus = value; }
        /// <summary>
        /// 是否允许称重
        /// </summary>
        public bool allowWeigh { get => _allowWeigh; set => _allowWeigh = value; }
        /// <summary>
        /// 是否允许开门
        /// </summary>
        public bool allowOpenGate { get => _allowOpenGate; set => _allowOpenGate = value; }
        /// <summary>
        /// 原因说明
        /// </summary>
        public string reason { get => _reason; set => _reason = value; }
    }
}
