/*
 * Carries the terminal key, terminal serial number and device id for a terminal check-in. Every
 * getter turns a null field into an empty string, so unset values read as empty.
 */
namespace Weighing.BLL.Payment
{
    /// <summary>
    /// 终端签到
    /// </summary>
    public class CheckInRequest
    {
        private string _terminal_key;
        private string _terminal_sn;
        private string _device_id;

        /// <summary>
        /// 接入通道分配的密钥。最大长度 32。
        /// </summary>
        public string terminal_key { get { return _terminal_key ?? string.Empty; } set { _terminal_key = value; } }
        /// <summary>
        /// 终端唯一标识。终端激活后,系统分配的标识
        /// </summary>
        public string terminal_sn { get { return _terminal_sn ?? string.Empty; } set { _terminal_sn = value; } }
        /// <summary>
        /// 在设备上安装时,为当前设备分配的设备编号
        /// </summary>
        public string device_id { get { return _device_id ?? string.Empty; } set { _device_id = value; } }
    }
}
