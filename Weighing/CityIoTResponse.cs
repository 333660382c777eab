/*
 * Reply record for IoT messages in which every field, lengths and sequence number included, is
 * kept as a string; it ends with a CRC16 value.
 */
using System;

namespace Weighing
{
    /// <summary>
    /// 接口端收到订单后的相应
    /// </summary>
    public class CityIoTResponse
    {
        public string Version { get; set; }
        public string ContentLength { get; set; }
        public string Seq { get; set; }
        public string InstructionType { get; set; }
        public string PlatID { get; set; }
        public string DeviceID { get; set; }
        public string RespLength { get; set; }
        public string RespContent { get; set; }
        public string Crc16 { get; set; }
    }
}
