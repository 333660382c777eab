namespace Weighing.BLL.Payment
{
    /// <summary>
    /// 终端激活
    /// </summary>
    public class ActivateRequest
    {
        /// <summary>
        /// Each getter below returns an empty string in place of null, so a serialized request
        /// never carries a null field.
        /// </summary>
        private string _code;
        private string _device_id;
        private string _client_sn;
        private string _client_name;

        /// <summary>
        /// 授权码
        /// 激活码。最大长度 32。
        /// </summary>
        public string code { get { return _code ?? string.Empty; } set { _code = value; } }
        /// <summary>
        /// 设备号
        /// 终端硬件设备号。最大长度 64。
        /// </summary>
        public string device_id { get { return _device_id ?? string.Empty; } set { _device_id = value; } }
        /// <summary>
        /// 终端外部自定义 sn
        /// 终端外部自定义 sn。最大长度 64。
        /// </summary>
        public string client_sn { get { return _client_sn ?? string.Empty; } set { _client_sn = value; } }
        /// <summary>
        /// 终端外部自定义名称
        /// 终端外部自定义名称。最大长度 50。
        /// </summary>
        public string client_name { get { return _client_name ?? string.Empty; } set { _client_name = value; } }
    }
}
