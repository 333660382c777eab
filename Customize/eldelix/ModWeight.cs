using System.Runtime.Serialization;

namespace Customize.eldelix
{
    /// <summary>
    /// 一次称重（IService.AddWeighToTicket 的参数）
    /// </summary>
    [DataContract(Name = "ModWeight", Namespace = "http://schemas.datacontract.org/2004/07/WeightWCFService")]
    public class ModWeight
    {
        /// <summary>
        /// 磅号
        /// </summary>
        [DataMember]
        public string Loader { get; set; }

        /// <summary>
        /// 称重次数：1 第一次，2 第二次
        /// </summary>
        [DataMember]
        public int Position { get; set; }

        /// <summary>
        /// 重量
        /// </summary>
        [DataMember]
        public decimal Weight { get; set; }

        /// <summary>
        /// 称重人员
        /// </summary>
        [DataMember]
        public string Man { get; set; }

        /// <summary>
        /// 称重时间
        /// </summary>
        [DataMember]
        public string Time { get; set; }

        /// <summary>
        /// 保留字段
        /// </summary>
        [DataMember]
        public bool Valid { get; set; }

        /// <summary>
        /// 保留字段
        /// </summary>
        [DataMember]
        public string Unitcode { get; set; }
    }
}
