namespace Weighing.Pribera
{
    /// <summary>Defaults UpLoadRalvolinData_JY puts in place of an empty plate, plate colour and vehicle type.</summary>
    public partial class UpLoadRalvolinData_JY
    {
        /// <summary>未识别车牌</summary>
        protected string DefaultPlate = "未检出";
        /// <summary>未识别车牌颜色</summary>
        protected string DefaultNumberOut = "0";
        /// <summary>车辆类型（未知）</summary>
        protected string EtictetType = "0";
    }
}
