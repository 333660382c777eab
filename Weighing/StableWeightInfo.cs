/*
 * Holds one snapshot of scale state: whether the reading is stable, the stable and current
 * weights, whether the vehicle has left the scale, a stable code, a cycle id and a count of stable
 * readings. Every property is a plain read/write over its backing field. Any consistency between
 * them, such as StableWeight matching CurrentWeight when IsStable is true, depends on the code
 * that sets them.
 */
namespace Weighing
{
    /// <summary>
    /// 稳定重量信息
    /// </summary>
    public class StableWeightInfo
    {

        bool _isStable;
        /// <summary>
        /// 是否稳定
        /// </summary>
        public bool IsStable
        {
            get { return _isStable; }
            set { _isStable = value; }
        }

        /// <summary>
        /// Weights are stored as float, so they carry single precision.
        /// </summary>
        private float _stableWeight;
        /// <summary>
        /// 稳定重量
        /// </summary>
        public float StableWeight
        {
            get { return _stableWeight; }
            set { _stableWeight = value; }
        }
        bool _isGoDown;
        /// <summary>
        /// 车辆是否下称
        /// </summary>
        public bool IsGoDown
        {
            get { return _isGoDown; }
            set { _isGoDown = value; }
        }
        /// <summary>
        /// Like the other int fields, this starts at 0 until a caller sets it.
        /// </summary>
        private int _stableCode;
        /// <summary>
        /// 稳定随机码
        /// </summary>
        public int StableCode
        {
            get { return _stableCode; }
            set { _stableCode = value; }
        }

        float _currentWeight;
        /// <summary>
        /// 当前的重量
        /// </summary>
        public float CurrentWeight
        {
            get { return _currentWeight; }
            set { _currentWeight = value; }
        }

        int _cycleId;
        /// <summary>
        /// 一直没有下称的cycleid
        /// </summary>
        public int CycleId
        {
            get { return _cycleId; }
            set { _cycleId = value; }
        }

        /// <summary>
        /// Nothing here changes this count; callers must increment or reset it themselves.
        /// </summary>
        private int _stableTimes;
        /// <summary>
        /// 稳定的次数
        /// </summary>
        public int StableTimes
        {
            get { return _stableTimes; }
            set { _stableTimes = value; }
        }

    }
}
