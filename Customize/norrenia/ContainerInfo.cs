using System.Collections.Generic;

namespace Customize.norrenia
{
    /// <summary>
    /// 箱货信息（间称数据 GateData 的 containerInfoList 项）
    /// </summary>
    public class ContainerInfo
    {
        /// <summary>
        /// 第三方信号增益（日志中按箱求和）
        /// </summary>
        public int thirdSignalGain { get; set; }

        /// <summary>
        /// 箱体图片
        /// </summary>
        public List<ImageInfo> imageList { get; set; } = new List<ImageInfo>();
    }
}
