namespace Weighing.Pribera
{
    /// <summary>
    /// 网络闸机识别车辆信息
    /// </summary>
    public class Vehicle
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Vehicle()
        { }
        /// <summary>
        /// 车牌号
        /// </summary>
        public VehicleInfo plateNo { get; set; }
        /// <summary>
        /// 车牌类型
        /// </summary>
        public VehicleInfo plateType { get; set; }

        /// <summary>
        /// 车牌颜色
        /// </summary>
        public VehicleInfo plateColor { get; set; }


        /// <summary>
        /// Vehicle type, in the same value and confidence form as the plate fields.
        /// </summary>
        public VehicleInfo vehicleType { get; set; }
    }


 /// <summary>
 /// One recognised attribute and how sure the recogniser is of it.
 /// </summary>
 public class VehicleInfo
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public VehicleInfo()
        { }

        /// <summary>
        /// 类型值
        /// </summary>
        public string value
        {
            // No initializer, so value stays null unless set. Confidence falls back to 100.0.
            get;set;
        }

        /// <summary>
        /// 置信度
        /// </summary>
        public double confidence
        { get; set; } = 100.0;
    }
}
