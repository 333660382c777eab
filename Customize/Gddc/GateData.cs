using System.Collections.Generic;

namespace Customize.Gddc
{
    /// <summary>
    /// Request body for one weighing record: the detection block plus container, video and image
    /// lists. The lists start empty rather than null, so the assembler can call Add on them
    /// directly.
    /// </summary>
    public class GateData
    {
        /// <summary>
        ///  不过磅检测信息
        /// </summary>
        private GateDetection gateDetection1;

        /// <summary>
        ///  车辆内柜子信息
        /// </summary>
        private List<ContainerInfo> containerInfoList1 = new List<ContainerInfo>();

        /// <summary>
        ///  视频信息
        /// </summary>
        private List<VideoInfo> videoList1 = new List<VideoInfo>();

        /// <summary>
        ///  图片信息
        /// </summary>
        private List<ImageInfo> imageList1 = new List<ImageInfo>();

        /// <summary>
        ///  不过磅检测信息
        /// </summary>
        public GateDetection gateDetection { get => gateDetection1; set => gateDetection1 = value; }

        /// <summary>
        ///  车辆内柜子信息
        /// </summary>
        public List<ContainerInfo> containerInfoList { get => containerInfoList1; set => containerInfoList1 = value; }

        /// <summary>
        ///  视频信息
        /// </summary>
        public List<VideoInfo> videoList { get => videoList1; set => videoList1 = value; }

        /// <summary>
        ///  图片信息
        /// </summary>
        public List<ImageInfo> imageList { get => imageList1; set => imageList1 = value; }
    }
}
