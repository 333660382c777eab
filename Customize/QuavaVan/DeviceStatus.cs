namespace Customize.QuavaVan
{
    /// <summary>
    /// Plain data holder with no validation; every array property starts as null and has no fixed
    /// length, so readers must check for null and bounds before indexing.
    /// </summary>
    public class DeviceStatus
    {
        public string sSiteName { get; set; }//检测站信息
        /// <summary>
        /// Only this field documents its codes: 0 all units normal, 1 partly normal, 2 none normal.
        /// </summary>
        public int nWeighStatus { get; set; }//称重状态 //0 全部正常 1 部分正常 2全部不正常 
        public int nDetectorStatus { get; set; }//探测器状态
        public int nPowerStatus { get; set; }//电源
        public int[] nFrontStatus { get; set; }//前面扫描仪
        public int[] nBackStatus { get; set; }//后方扫面仪
        public int[] nLeftSideStatus { get; set; }//左侧面
        public int[] nRightSideStatus { get; set; }//右侧面
        public int[] nPanoStatus { get; set; }//全景照像机
        public int[] nBallStatus { get; set; }//球机摄像头
        public int[] nLEDStatus { get; set; }//语音播放屏
        public int[] nTyreStatus { get; set; }//测胎压机
        public int[] nGratStatus { get; set; }//称重传感器
        public int[] nWidthStatus { get; set; }//测宽光栅
        public int[] nLengthStatus { get; set; }//测高光栅
        public int nMachineid { get; set; }           //0通道 1通道
        /// <summary>
        /// Lane mode per entry: 1 single, 2 double.
        /// </summary>
        public int[] nChinfo { get; set; }//通道状态 1 单 2双
        public int[] nChaxlecnt { get; set; }//通道过车状态


        public double nCpuUseRate { get; set; }//cup 使用率

        public double nMemUseRate { get; set; }//内存 使用率
    }
}
