/*
 * Status data of one downloaded weighing record: identifiers and serial number, check and loading
 * status with who set it and when, and a deduction weight with its unit. Values are kept as given;
 * times are strings, loadingStatus and the unit are strings even though their documented values
 * are numeric codes, and checkStatus is an int.
 */
namespace Weighing.BLL
{
    public class CloudWeighInfo
    {

        /// <summary>
        /// id
        /// </summary>
        private string _id;

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _stationId;

        public string stationId
        {
            get { return _stationId; }
            set { _stationId = value; }
        }

        /// <summary>
        /// 称重主键，下载返回则不为null
        /// </summary>
        private string _serialNumber;

        public string serialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        /// <summary>
        /// 过磅单检查状态 0 上传过磅单火车，1 过磅单注销
        /// </summary>
        private int _checkStatus;

        public int checkStatus
        {
            get { return _checkStatus; }
            set { _checkStatus = value; }
        }

        /// <summary>
        /// 装卸货状态1未装卸，2装卸中， 3装卸完成
        /// </summary>
        private string _loadingStatus;

        public string loadingStatus
        {
            get { return _loadingStatus; }
            set { _loadingStatus = value; }
        }

        /// <summary>
        /// 效验电子称重过磅信息的用户
        /// </summary>
        private string _loadingStatusUser;

        public string loadingStatusUser
        {
            get { return _loadingStatusUser; }
            set { _loadingStatusUser = value; }
        }

        /// <summary>
        /// 效验电子称重过磅信息的时间
        /// </summary>

        private string _loadingStatusTime;

        public string loadingStatusTime
        {
            get { return _loadingStatusTime; }
            set { _loadingStatusTime = value; }
        }


        /// <summary>
        /// 扣杂量
        /// </summary>
        private decimal _deductionWeight;

        /// <summary>
        /// The unit of this number comes from unit1, so values from different records cannot be
        /// compared without converting.
        /// </summary>
        public decimal deductionWeight
        {
            get { return _deductionWeight; }
            set { _deductionWeight = value; }
        }

        /// <summary>
        /// 扣杂单位 1 斤, 2 公斤， 3 吨
        /// </summary>

        private string _unit;

        /// <summary>
        /// Exposes the _unit field under the name unit1.
        /// </summary>
        public string unit1
        {
            get { return _unit; }
            set { _unit = value; }
        }
    }
}
