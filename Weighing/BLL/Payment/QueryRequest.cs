/*
 * Carries the fields for a transaction query: the terminal key and serial number, the order's
 * system sn or client_sn, and an optional refund_request_no. Every getter maps a null field to an
 * empty string, so a property left unset reads as empty rather than null.
 */
namespace Weighing.BLL.Payment
{
    /// <summary>
    /// 交易查询
    /// </summary>
    public class QueryRequest
    {
        private string _terminal_key;
        private string _terminal_sn;
        private string _sn;
        private string _client_sn;
        private string _refund_request_no;

        /// <summary>
        /// 接入通道分配的密钥
        /// </summary>
        public string terminal_key { get { return _terminal_key ?? string.Empty; } set { _terminal_key = value; } }
        /// <summary>
        /// 终端唯一标识
        /// </summary>
        public string terminal_sn { get { return _terminal_sn ?? string.Empty; } set { _terminal_sn = value; } }
        /// <summary>
        /// 系统唯一订单编号
        /// </summary>
        public string sn { get { return _sn ?? string.Empty; } set { _sn = value; } }
        /// <summary>
        /// 系统外部订单编号,由客户端自行指定
        /// </summary>
        public string client_sn { get { return _client_sn ?? string.Empty; } set { _client_sn = value; } }
        /// <summary>
        /// 系统外部退款请求编号,由客户端自行指定
        /// </summary>
        public string refund_request_no { get { return _refund_request_no ?? string.Empty; } set { _refund_request_no = value; } }
    }
}
