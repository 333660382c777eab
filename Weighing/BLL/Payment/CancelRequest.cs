/*
 * Carries the fields for a cancel request: the terminal key and serial number plus the order's
 * system sn and client_sn. Each getter returns an empty string when its field was never set or was
 * set to null, so readers never see null.
 */
namespace Weighing.BLL.Payment
{
    /// <summary>
    /// 撤单请求
    /// </summary>
    public class CancelRequest
    {
        private string _terminal_key;
        private string _terminal_sn;
        private string _sn;
        private string _client_sn;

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
    }
}
