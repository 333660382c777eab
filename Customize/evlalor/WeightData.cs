/*
  称量过车上传
*/
namespace Customize.evlalor
{
    /// <summary>
    /// Property names are serialized as they are, so they must match the platform's field names
    /// exactly, including plantno and plantcolor.
    /// </summary>
    public class WeightData
    {
        /// <summary>
        ///  称重过磅单ID/称重记录ID（如：称重合并流水号）
        /// </summary>
        public string weighid { get; set; }

        /// <summary>
        /// 机制砂企业代码（社会统一信用代码）
        /// </summary>
        public string socialcreditcode { get; set; }

        /// <summary>
        /// 治超认定库编码（根据实际情况传入）
        /// </summary>
        public string stationcode { get; set; }

        /// <summary>
        /// 加工企业名称
        /// </summary>
        public string stationname { get; set; }

        /// <summary>
        /// 车牌号码
        /// </summary>
        public string plantno { get; set; }

        /// <summary>
        /// 车牌颜色（枚举：蓝牌、黄牌、白牌、渐变绿牌、黑牌、其他）
        /// </summary>
        public string plantcolor { get; set; }

        /// <summary>
        /// 车辆核准轴数
        /// </summary>
        public int? axle { get; set; }

        /// <summary>
        /// 车辆核准载重(单位：吨T)
        /// </summary>
        public decimal limitweight { get; set; }

        /// <summary>
        /// 称量时间，格式：yyyy-MM-dd HH:mm:ss
        /// </summary>
        public string weighttime { get; set; }

        /// <summary>
        /// 称量重量(单位：吨T)
        /// </summary>
        public decimal grossweight { get; set; }

        /// <summary>
        /// 是否超限超载（可选）
        /// </summary>
        public int iscxyc { get; set; }
        /// <summary>
        /// 超限量（单位：KG；精度：1）
        /// </summary>
        public decimal overlimit { get; set; }
        /// <summary>
        /// 超限率（单位：%；精度：0.1）
        /// </summary>
        public decimal overrate { get; set; }
        /// <summary>
        /// 过车照片 (Base64编码格式; 精度:1KB~2MB)
        /// </summary>
        public string befphoto { get; set; }
        /// <summary>
        /// 治超处理情况（可选）
        /// </summary>
        public string shifycc { get; set; }
    }
}
