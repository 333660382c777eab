/*
 * Data classes for one gate-passage record. GateData bundles a single GateDetection weighing
 * summary with lists of container, video and image entries. Each property only reads and writes
 * its backing field, with no validation. The three lists start empty, so entries can be added at
 * once, but gateDetection stays null until it is assigned.
 */
using System.Collections.Generic;

namespace Customize.norrenia
{
    /// <summary>
    /// 数据体
    /// </summary>
    public class GateData
    {
        /// <summary>
        /// Null until a caller assigns it; nothing here creates a default.
        /// </summary>
        private GateDetection _gateDetection;
        /// <summary>
        /// The setters can replace any of these lists, including with null, so a non-null list
        /// holds only until a setter is used.
        /// </summary>
        private List<ContainerInfo> _containerInfoList = new List<ContainerInfo>();
        private List<VideoInfo> _videoList = new List<VideoInfo>();
        private List<ImageInfo> _imageList = new List<ImageInfo>();

        public GateData()
        {
        }

        public GateDetection gateDetection
        {
            get { return _gateDetection; }
            set { _gateDetection = value; }
        }

        public List<ContainerInfo> containerInfoList
        {
            get { return _containerInfoList; }
            set { _containerInfoList = value; }
        }

        public List<VideoInfo> videoList
        {
            get { return _videoList; }
            set { _videoList = value; }
        }

        public List<ImageInfo> imageList
        {
            get { return _imageList; }
            set { _imageList = value; }
        }
    }

    /// <summary>
    /// 称重内容
    /// </summary>
    public class GateDetection
    {
        private string _weightingSerial; //  称重单单号

        private string _licensePlate; // 车牌号

        private string _axleNum; // 轴数

        /// <summary>
        /// Weights are decimal, so tonne values such as 12.35 are stored exactly. Nothing here
        /// checks that totalWeight is at least vehicleWeight.
        /// </summary>
        private decimal _vehicleWeight; // 车重，单位吨

        private decimal _totalWeight; // 总重，单位吨

        private string _gateCode; // 闸口编号

        private int _gateWay; // 闸道序号

        /// <summary>
        /// Kept as a string in whatever format the caller supplies; nothing parses it.
        /// </summary>
        private string _gateTime; // 过闸时间

        /// <summary>
        /// Set separately from GateData.containerInfoList; nothing keeps this count equal to the
        /// list length.
        /// </summary>
        private int _containerNum; // 集装箱个数

        public GateDetection()
        {
        }

        public string weightingSerial
        {
            get { return _weightingSerial; }
            set { _weightingSerial = value; }
        }

        public string licensePlate
        {
            get { return _licensePlate; }
            set { _licensePlate = value; }
        }

        public string axleNum
        {
            get { return _axleNum; }
            set { _axleNum = value; }
        }

        public decimal vehicleWeight
        {
            get { return _vehicleWeight; }
            set { _vehicleWeight = value; }
        }

        public decimal totalWeight
        {
            get { return _totalWeight; }
            set { _totalWeight = value; }
        }

        public string gateCode
        {
            get { return _gateCode; }
            set { _gateCode = value; }
        }

        public int gateWay
        {
            get { return _gateWay; }
            set { _gateWay = value; }
        }

        public string gateTime
        {
            get { return _gateTime; }
            set { _gateTime = value; }
        }

        public int containerNum
        {
            get { return _containerNum; }
            set { _containerNum = value; }
        }
    }
}
