namespace Weighing.Pribera
{
    /// <summary>
    /// 上报的基础信息
    /// </summary>
    public class UpLoadFszcDataEntry : UpLoadRalvolinDataModel.VehicleData
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public UpLoadFszcDataEntry()
        {
        }

        /// <summary>
        /// 数据可信标志
        /// </summary>
        private string _dataIsCredible;

        /// <summary>
        /// 行驶方向标识
        /// </summary>
        private int _drivingDirection;

        /// <summary>
        /// 是否直行标志
        /// </summary>
        private string _isDirect;

        /// <summary>
        /// 通行编号
        /// </summary>
        private int _passCode;

        /// <summary>
        /// 车辆高度
        /// </summary>
        private double _vehicleHeight;

        /// <summary>
        /// 车辆长度
        /// </summary>
        private double _vehicleLong;

        /// <summary>
        /// 车辆宽度
        /// </summary>
        private double _vehicleWidth;

        /// <summary>
        /// 数据可信标志
        /// </summary>
        public string dataIsCredible
        {
            // Plain pass-through property; nothing checks or converts the value, so the caller
            // must supply the exact text expected by the platform.
            get { return _dataIsCredible; }
            set { _dataIsCredible = value; }
        }

        /// <summary>
        /// 行驶方向标识
        /// </summary>
        public int drivingDirection
        {
            // The int default of 0 is sent when the direction is never set, so an unset record
            // cannot be told apart from direction 0.
            get { return _drivingDirection; }
            set { _drivingDirection = value; }
        }

        /// <summary>
        /// 是否直行标志
        /// </summary>
        public string isDirect
        {
            get { return _isDirect; }
            set { _isDirect = value; }
        }

        /// <summary>
        /// 通行编号
        /// </summary>
        public int passCode
        {
            // As with direction, an unset pass number goes out as 0, not as an absent field.
            get { return _passCode; }
            set { _passCode = value; }
        }

        /// <summary>
        /// 车辆高度
        /// </summary>
        public double vehicleHeight
        {
            // Height, length and width default to 0.0 when unset and are stored as given, with no
            // unit conversion or range check.
            get { return _vehicleHeight; }
            set { _vehicleHeight = value; }
        }

        /// <summary>
        /// 车辆长度
        /// </summary>
        public double vehicleLong
        {
            get { return _vehicleLong; }
            set { _vehicleLong = value; }
        }
        /// <summary>
        /// 车辆宽度
        /// </summary>
        public double vehicleWidth
        {
            get { return _vehicleWidth; }
            set { _vehicleWidth = value; }
        }
    }
}
