namespace Weighing
{
    /// <summary>
    /// Device response frame; the numeric fields such as length, sequence number and CRC are kept
    /// as strings, and converting them is up to the caller.
    /// </summary>
    public class HikIoTResponse
    {
        //协议版本号 固定值为1
        public string Version { set; get; }
        //内容长度 Version至Crc16字段之间，包含protobuf数据的字节总长度
        public string ContentLength { set; get; }
        //消息的序列号
        public string Seq { set; get; }
        //指令类型 5.1.3.6: 指令类型字段定义
        public string InstructionType { set; get; }
        //设备编号
        public string DeviceID { set; get; }
        //响应数据的长度
        public string RespLength { set; get; }
        //响应数据 只有设备对业务数据单元包的response 才会返回非空 protobuf内容
        public string RespContent { set; get; }
        //其他 四个字的CRC16校验码
        public string Crc16 { set; get; }
    }
}
