/*
 * Holds one IoT data frame split into text fields: head, channel, cipher data, CRC16 and tail.
 */
namespace Weighing
{
    /// <summary>
    /// 物联网数据 简易实体
    /// </summary>
    public class CityIoTDataModel
    {
        public string Head { get; set; }
        public string Channel { get; set; }
        public string CipherData { get; set; }
        public string Crc16 { get; set; }
        public string Tail { get; set; }
    }
}
