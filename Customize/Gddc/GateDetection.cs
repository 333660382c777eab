namespace Customize.Gddc
{
    //  不过磅检测信息
    public class GateDetection
    {
        /// <summary>
        /// 治超采集标识（设备号年月日毫秒7部分组合）
        /// </summary>
        private string weightingSerial1;

        /// <summary>
        ///  车牌号（base64位编码）
        /// </summary>
        private string licensePlate1;

        /// <summary>
        ///  轴数
        /// </summary>
        private string axleNum1;

        /// <summary>
        ///  整车重量
        /// </summary>
        private decimal vehicleWeight1;

        /// <summary>
        ///  总重
        /// </summary>
        private decimal totalWeight1;

        /// <summary>
        ///  站点编码
        /// </summary>
        private string gateCode1;

        /// <summary>
        ///  闸道
        /// 1-入闸
        /// 2-出闸
        /// </summary>
        private int gateWay1;

        /// <summary>
        ///  采集时间
        /// </summary>
        private string gateTime1;

        /// <summary>
        ///  载货箱柜数量
        /// </summary>
        private int containerNum1;

        /// <summary>
        ///  治超采集标识（设备号年月日毫秒7部分组合）
        /// </summary>
        public string weightingSerial { get => weightingSerial1; set => weightingSerial1 = value; }

        /// <summary>
        ///  车牌号（base64位编码）
        /// </summary>
        public string licensePlate { get => licensePlate1; set => licensePlate1 = value; }

        /// <summary>
        ///  轴数
        /// </summary>
        public string axleNum { get => axleNum1; set => axleNum1 = value; }

        /// <summary>
        ///  整车重量
        /// </summary>
        public decimal vehicleWeight { get => vehicleWeight1; set => vehicleWeight1 = value; }

        /// <summary>
        ///  总重
        /// </summary>
        public decimal totalWeight { get => totalWeight1; set => totalWeight1 = value; }

        /// <summary>
        ///  站点编码
        /// </summary>
        public string gateCode { get => gateCode1; set => gateCode1 = value; }

        /// <summary>
        ///  闸道
        /// 1-入闸
        /// 2-出闸
        /// </summary>
        public int gateWay { get => gateWay1; set => gateWay1 = value; }

        /// <summary>
        ///  采集时间
        /// </summary>
        public string gateTime { get => gateTime1; set => gateTime1 = value; }

        /// <summary>
        ///  载货箱柜数量
        /// </summary>
        public int containerNum { get => containerNum1; set => containerNum1 = value; }
    }
}
