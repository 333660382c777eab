/*
 * Carries the attributes of one vehicle pass record as get/set properties over private fields,
 * with no validation or conversion. Times and codes are kept as strings, while the picture count,
 * lane number and speed are ints that default to 0 when unset. The picture URL slots are numbered
 * two through six, and nothing links vehiclePicNum to how many of those slots are filled.
 */
namespace Weighing.Pribera
{
    public class TargetAttrs
    {
        private string _passID;
        /// <summary>
        /// The time is held as text and not parsed, so ordering or comparing pass times depends on
        /// the format the writer used.
        /// </summary>
        private string _passTime;
        /// <summary>
        /// This is a separate count: setting it does not fill or clear any vehiclePicUrl property,
        /// and a value above five still leaves only five URL slots.
        /// </summary>
        private int _vehiclePicNum;
        /// <summary>
        /// The URL slots begin at 2; the class has no vehiclePicUrl1 property.
        /// </summary>
        private string _vehiclePicUrl2;
        private string _vehiclePicUrl3;
        private string _vehiclePicUrl4;
        private string _vehiclePicUrl5;
        private string _vehiclePicUrl6;
        private string _deviceIndexCode;
        private string _cameraIndexCode;
        private string _crossingIndexCode;
        private string _areaCode;
        /// <summary>
        /// The lane defaults to 0, so an unset lane looks like lane 0 to readers.
        /// </summary>
        private int _laneNo;
        /// <summary>
        /// Speed is stored as a whole number, so any fractional speed is lost when the writer
        /// converts to int.
        /// </summary>
        private int _vehicleSpeed;
        /// <summary>
        /// Direction is kept as a string code, so the class accepts any value.
        /// </summary>
        private string _directionIndex;
        /// <summary>
        ///过车记录编号
        /// </summary>
        public string passID
        {
            get
            {
                return _passID;
            }
            set
            {
                // The ID is not checked for uniqueness, so two records can carry the same value.
                _passID = value;
            }
        }

        /// <summary>
        /// 过车时间
        /// </summary>
        public string passTime
        {
            get
            {
                return _passTime;
            }
            set
            {
                _passTime = value;
            }
        }

        /// <summary>
        /// 过车图片数量
        /// </summary>
        public int vehiclePicNum
        {
            get
            {
                return _vehiclePicNum;
            }
            set
            {
                // The setter does not check the count against how many URL properties are actually
                // set.
                _vehiclePicNum = value;
            }
        }

        /// <summary>
        /// 抓拍的图片二
        /// </summary>
        public string vehiclePicUrl2
        {
            get
            {
                return _vehiclePicUrl2;
            }
            set
            {
                _vehiclePicUrl2 = value;
            }
        }

        /// <summary>
        /// 抓拍的图片三
        /// </summary>
        public string vehiclePicUrl3
        {
            get
            {
                return _vehiclePicUrl3;
            }
            set
            {
                _vehiclePicUrl3 = value;
            }
        }

        /// <summary>
        /// 抓拍的图片四
        /// </summary>
        public string vehiclePicUrl4
        {
            get
            {
                return _vehiclePicUrl4;
            }
            set
            {
                _vehiclePicUrl4 = value;
            }
        }
        /// <summary>
        /// 抓拍的图片五
        /// </summary>
        public string vehiclePicUrl5
        {
            get
            {
                return _vehiclePicUrl5;
            }
            set
            {
                _vehiclePicUrl5 = value;
            }
        }
        /// <summary>
        /// 抓拍的图片六
        /// </summary>
        public string vehiclePicUrl6
        {
            get
            {
                return _vehiclePicUrl6;
            }
            set
            {
                _vehiclePicUrl6 = value;
            }
        }

        /// <summary>
        /// 采集编码设备ID，海康平台提供
        /// </summary>
        public string deviceIndexCode
        {
            get
            {
                return _deviceIndexCode;
            }
            set
            {
                // The index code is copied as given, with no format check.
                _deviceIndexCode = value;
            }
        }
        /// <summary>
        /// 抓拍编码设备ID，海康平台提供
        /// </summary>
        public string cameraIndexCode
        {
            get
            {
                return _cameraIndexCode;
            }
            set
            {
                _cameraIndexCode = value;
            }
        }
        /// <summary>
        /// 卡口编号
        /// </summary>
        public string crossingIndexCode
        {
            get
            {
                return _crossingIndexCode;
            }
            set
            {
                _crossingIndexCode = value;
            }
        }
        /// <summary>
        /// 区域编码
        /// </summary>
        public string areaCode
        {
            get
            {
                return _areaCode;
            }
            set
            {
                // The area code is stored as given; both empty and null are accepted.
                _areaCode = value;
            }
        }
        /// <summary>
        /// 车道号
        /// </summary>
        public int laneNo
        {
            get
            {
                return _laneNo;
            }
            set
            {
                _laneNo = value;
            }
        }
        /// <summary>
        /// 车速
        /// </summary>
        public int vehicleSpeed
        {
            get
            {
                return _vehicleSpeed;
            }
            set
            {
                _vehicleSpeed = value;
            }
        }
        /// <summary>
        /// 方向编号
        /// </summary>
        public string directionIndex
        {
            get
            {
                return _directionIndex;
            }
            set
            {
                _directionIndex = value;
            }
        }
    }
}
