/*
 * Carries the fields for a refund: the terminal key and serial number, the order identified by
 * system sn or client_sn, the client's refund request number, the operator and the refund amount.
 * Every getter returns an empty string in place of null, so unset fields read as empty.
 */
namespace Weighing.BLL.Payment
{
    /// <summary>
    /// 退款请求
    /// </summary>
    public class RefundRequest
    {
        private string _terminal_key;
        private string _terminal_sn;
        private string _sn;
        private string _client_sn;
        private string _refund_request_no;
        private string _operator_;
        /// <summary>
        /// The refund amount is kept as text in yuan, e.g. "12.50", and no format is checked here.
        /// </summary>
        private string _refund_amount;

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
        /// 系统唯一订单编号
        /// </summary>
        public string sn { get { return _sn ?? string.Empty; } set { _sn = value; } }
        /// <summary>
        /// 系统外部订单编号,由客户端自行指定
        /// 最大长度 32
        /// </summary>
        public string client_sn { get { return _client_sn ?? string.Empty; } set { _client_sn = value; } }
        /// <summary>
        /// 系统外部退款请求编号,由客户端自行指定
        /// 最大长度 32
        /// </summary>
        public string refund_request_no { get { return _refund_request_no ?? string.Empty; } set { _refund_request_no = value; } }
        /// <summary>
        /// 最大长度 64
        /// </summary>
        public string _operator { get { return _operator_ ?? string.Empty; } set { _operator_ = value; } }
        /// <summary>
        /// 退款总金额
        /// 单位为【元】，最多为两位小数
        /// </summary>
        public string refund_amount { get { return _refund_amount ?? string.Empty; } set { _refund_amount = value; } }
    }
}
