namespace Weighing
{
    /// <summary>
    /// IoT frame split into its fields; all of them are strings, so the byte-level parsing and CRC
    /// checking happen elsewhere.
    /// </summary>
    public class HikIoTDataModel
    {
        /// <summary>
        /// 协议头
        /// </summary>
        public string Head { set; get; }
        /// <summary>
        /// 经过 Channel 传送设备原始数据，Channel 0x0000-0x05FF 为密文数据的解密key
        /// </summary>
        public string Channel { set; get; }
        /// <summary>
        /// 密文数据
        /// </summary>
        public string CipherData { set; get; }
        /// <summary>
        /// 协议头到密文数据的校验和
        /// </summary>
        public string Crc16 { set; get; }
        /// <summary>
        /// 协议尾
        /// </summary>
        public string Tail { set; get; }
    }
}
