namespace Customize.莞香二维码
{
    /// <summary>
    /// 平台应答（code=0 成功）
    /// </summary>
    public class Response
    {
        /// <summary>
        /// Zero means success; the summary above states the rule, and msg goes with any other
        /// value.
        /// </summary>
        public int code { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// 支付状态查询应答
    /// </summary>
    public class PayResponse : Response
    {
        public PayOrderData data { get; set; }
    }

    /// <summary>
    /// 支付状态
    /// </summary>
    public class PayOrderData
    {
        public string poundOrderId { get; set; }//磅单订单号
        public string carNumber { get; set; }//车牌号
        public int isScan { get; set; }//是否已扫码 1 已扫码
        /// <summary>
        /// Like isScan, this is read as a flag where 1 means yes.
        /// </summary>
        public int payStatus { get; set; }//支付状态 1 已支付
    }
}
