using static Weighing.BLL.Payment.WoSaiPayUtil;

namespace Weighing.BLL.Payment
{
    /// <summary>
    /// Unlike the other request types, these are auto-properties defaulting to an empty string. A
    /// caller can still assign null, and it is kept as null.
    /// </summary>
    public class PayRequest
    {
        /// <summary>
        /// 终端密匙
        /// </summary>
        public string terminal_key { get; set; } = string.Empty;
        /// <summary>
        /// 终端唯一标识
        /// </summary>
        public string terminal_sn { get; set; } = string.Empty;
        /// <summary>
        /// 商户订单号
        /// </summary>
        public string client_sn { get; set; } = string.Empty;
        /// <summary>
        /// 订单总金额
        /// </summary>
        public string total_amount { get; set; } = string.Empty;
        /// <summary>
        /// 扫码枪的二维码
        /// </summary>
        public string dynamic_id { get; set; } = string.Empty;
        /// <summary>
        /// 商品描述
        /// </summary>
        public string subject { get; set; } = string.Empty;
        /// <summary>
        /// 操作员
        /// </summary>
        public string _operator { get; set; } = string.Empty;
        /// <summary>
        /// 支付渠道
        /// </summary>
        public PayWay payWay { get; set; }
        /// <summary>
        /// description and notify_url have the same default and carry no documented length limit.
        /// </summary>
        public string description { get; set; } = string.Empty;
        public string notify_url { get; set; } = string.Empty;
    }
}
