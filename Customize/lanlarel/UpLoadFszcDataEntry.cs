/*
 * Extends the VehicleData type nested in UpLoadRalvolinDataModel with seven more values.
 * Credibility and direct flags are strings, driving direction and pass code are integers, and
 * height, length and width are doubles. Every property only stores and returns its private field,
 * with no range or unit checks. Unset strings are null and unset numbers are zero.
 */
using Weighing.Pribera;

namespace Customize.lanlarel
{
    /// <summary>
    /// 亭岗车辆放行数据实体
    /// </summary>
    public class UpLoadFszcDataEntry : Weighing.Pribera.UpLoadRalvolinDataModel.VehicleData
    {
        /// <summary>
        /// Stored as a string rather than a bool, so any text is accepted.
        /// </summary>
        private string _dataIsCredible;

        public string dataIsCredible
        {
            get { return _dataIsCredible; }
            set { _dataIsCredible = value; }
        }
        private int _drivingDirection;

        public int drivingDirection
        {
            get { return _drivingDirection; }
            set { _drivingDirection = value; }
        }
        private string _isDirect;

        public string isDirect
        {
            get { return _isDirect; }
            set { _isDirect = value; }
        }
        private int _passCode;

        public int passCode
        {
            get { return _passCode; }
            set { _passCode = value; }
        }
        /// <summary>
        /// The three dimension fields are doubles with no unit or lower bound enforced here;
        /// negative values pass through unchanged.
        /// </summary>
        private double _vehicleHeight;

        public double vehicleHeight
        {
            get { return _vehicleHeight; }
            set { _vehicleHeight = value; }
        }
       
        private double _vehicleLong;

        public double vehicleLong
        {
            get { return _vehicleLong; }
            set { _vehicleLong = value; }
        }
        private double _vehicleWidth;

        public double vehicleWidth
        {
            get { return _vehicleWidth; }
            set { _vehicleWidth = value; }
        }
    }
}
