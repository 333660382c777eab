namespace Weighing
{
    /// <summary>
    /// 称重信息JSON格式
    /// </summary>
    public class WeightDataModel
    {
        /// <summary>
        /// 版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 报文长度(字节为单位)
        /// </summary>
        public string ContentLength { get; set; }
        /// <summary>
        /// 同一通道的自增序列号,4位字符串,从0000开始到FFFF,且只允许同一进程写。
        /// </summary>
        public string Seq { get; set; }

        /// <summary>
        /// 报文类型
        /// </summary>
        public string InstructionType { get; set; }
        /// <summary>
        /// 报文中的SendTimeStamp格式为yyyyMMddHHmmssfff,如果报文的SendTimeStamp和PlatGenerateTimeStamp为空,则使用GenerateTimeStamp作为处理时间
        /// </summary>
        public string SendTimeStamp { get; set; }
        /// <summary>
        /// 下位机回复时间
        /// </summary>
        public string GenerateTimeStamp { get; set; }

        /// <summary>
        /// SixthExchangeGateWay发送时间
        /// </summary>
        public string PlatGenerateTimeStamp { get; set; }

        /// <summary>
        /// 对端平台编号
        /// </summary>
        public string PlatID { get; set; }

        /// <summary>
        /// 设备编号
        /// </summary>
        public string DeviceID { get; set; }
        /// <summary>
        /// 不用填，直接加入子类
        /// </summary>
        public string DirtyBinID { get; set; }

        /// <summary>
        /// 不用填，直接加入子类
        /// </summary>
        public string PlateNo { get; set; }
        /// <summary>
        /// 不用填，直接加入子类
        /// </summary>
        public string FacilitiesNo { get; set; }
        /// <summary>
        /// 不用填，直接加入子类
        /// </summary>
        public string DirtyType { get; set; }
        /// <summary>
        /// 不用填，直接加入子类
        /// </summary>
        public string InOut { get; set; }

        /// <summary>
        /// 不用填，直接加入子类
        /// </summary>
        public string NetWeight { get; set; }
        /// <summary>
        /// 不用填，直接加入子类
        /// </summary>
        public string TareWeight { get; set; }
        /// <summary>
        /// 不用填，直接加入子类
        /// </summary>
        public string GrossWeight { get; set; }

        /// <summary>
        /// 校验和
        /// </summary>
        public string Crc16 { get; set; }
    }
}
