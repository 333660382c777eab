/*
 * Plain data holder for one weighbridge heartbeat: the scale number, the upload time and a
 * validity window. Every member is a private field behind a get/set property with no checks, and
 * all three times are long millisecond timestamps.
 */
namespace Customize.calbedor
{
    /// <summary>
    /// 地磅心跳模型类
    /// </summary>
    public class QuasaTiaHeartbeatModel
    {
        private string _truckScalesNo;
        private long _uploadTime;
        /// <summary>
        /// Kept as a string rather than a bool, so the true/false values named on its property are
        /// compared as text.
        /// </summary>
        private string _scalesValid;
        /// <summary>
        /// Start and end of the validity window use the same millisecond unit as uploadTime;
        /// nothing here checks that the start comes before the end.
        /// </summary>
        private long _scalesValidSTime;
        private long _scalesValidETime;



        //地磅编号
        public string truckScalesNo
        {
            get { return _truckScalesNo; }
            set { _truckScalesNo = value; }
        }
        //上传时间 毫秒级时间戳
        public long uploadTime
        {
            get { return _uploadTime; }
            set { _uploadTime = value; }
        }
        //是否有效 true false
        public string scalesValid
        {
            get { return _scalesValid; }
            set { _scalesValid = value; }
        }
        //开始时间 毫秒级时间戳
        public long scalesValidSTime
        {
            get { return _scalesValidSTime; }
            set { _scalesValidSTime = value; }
        }
        //结束时间 毫秒级时间戳
        public long scalesValidETime
        {
            get { return _scalesValidETime; }
            set { _scalesValidETime = value; }
        }
    }
}
