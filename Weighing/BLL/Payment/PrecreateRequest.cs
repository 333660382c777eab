using static Weighing.BLL.Payment.WoSaiPayUtil;

namespace Weighing.BLL.Payment
{
    /// <summary>
    /// 统一下单请求
    /// </summary>
    public class PrecreateRequest
    {
        /// <summary>
        /// Getters turn null into an empty string. Amounts are strings in yuan, so 12.5 yuan is
        /// sent as "12.5" and not in cents.
        /// </summary>
        private string _terminal_key;
        private string _terminal_sn;
        private string _client_sn;
        private string _total_amount;
        private string _subject;
        private string _operator_;
        private string _payer_uid;
        private string _description;
        private string _notify_url;

        /// <summary>
        /// 接入通道分配的密钥
        /// 最大长度 32
        /// </summary>
        public string terminal_key { get { return _terminal_key ?? string.Empty; } set { _terminal_key = value; } }
        /// <summary>
        /// 终端唯一标识
        /// 最大长度 32
        /// </summary>
        public string terminal_sn { get { return _terminal_sn ?? string.Empty; } set { _terminal_sn = value; } }
        /// <summary>
        /// 系统外部订单编号,由客户端自行指定
        /// 最大长度 32
        /// </summary>
        public string client_sn { get { return _client_sn ?? string.Empty; } set { _client_sn = value; } }
        /// <summary>
        /// 订单总金额
        /// 单位为【元】，最多为两位小数
        /// </summary>
        public string total_amount { get { return _total_amount ?? string.Empty; } set { _total_amount = value; } }
        /// <summary>
        /// 商品描述
        /// 最大长度 128
        /// </summary>
        public string subject { get { return _subject ?? string.Empty; } set { _subject = value; } }
        /// <summary>
        /// 操作员
        /// 最大长度 32
        /// </summary>
        public string _operator { get { return _operator_ ?? string.Empty; } set { _operator_ = value; } }
        /// <summary>
        /// 接入服务编码
        /// </summary>
        public PayWay payWay { get; set; }
        /// <summary>
        /// 支付宝与微信不能同时为空。
        /// 当 payWay 之后的值为 ALIPAY_QRCODE 或 NOTIFY_PAY 时不能为空
        /// </summary>
        public SubPayWay subPayWay { get; set; }
        /// <summary>
        /// 支付宝与微信不能同时为空。
        /// 传微信支付中提供的 openId 信息或支付宝提供的 buyerLogonId 信息
        /// </summary>
        public string payer_uid { get { return _payer_uid ?? string.Empty; } set { _payer_uid = value; } }
        /// <summary>
        /// 商品描述
        ///  最大长度 128
        /// </summary>
        public string description { get { return _description ?? string.Empty; } set { _description = value; } }
        /// <summary>
        /// 通知回调地址
        /// </summary>
        public string notify_url { get { return _notify_url ?? string.Empty; } set { _notify_url = value; } }
    }
}
