namespace Customize.albevex
{
    /// <summary>
    /// One container entry in an upload record. Number, type and size are required; weight and
    /// over-limit flag are optional. Shelters are filled in the same way.
    /// </summary>
    public class ContainerInfo
    {
        /// <summary>
        /// 非必填
        /// 
        /// 箱子信息的称重重量
        /// </summary>
        public double containerWeight { get; set; }

        /// <summary>
        /// 必填
        /// 
        /// 箱号
        /// </summary>
        public string containerNum { get; set; }
        /// <summary>
        /// 必填
        /// 
        /// 箱型
        /// </summary>
        public string containerType { get; set; }

        /// <summary>
        /// 必填
        /// 
        /// 尺寸
        /// </summary>
        public double containerSize { get; set; }
        /// <summary>
        /// 非必填
        /// 
        /// 是否超标
        /// </summary>
        public string containerOverRate { get; set; }
    }
}
