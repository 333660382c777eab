/*
 * Plain data holders for a car-number lookup result: CarNumberResult carries a status code, a
 * message and a CarNumberListModel whose list holds CarNumberModel records. Every member is a
 * get/set property with no checks, so each value stays as assigned or at its default.
 */
using System.Collections.Generic;

namespace Weighing.BLL
{
    /// <summary>
    /// 返回车号用户数据信息
    /// </summary>
    public class CarNumberListModel
    {
        public CarNumberListModel() { }
        //车辆列表
        private IEnumerable<CarNumberModel> _list;

        /// <summary>
        /// Stays null until assigned, rather than an empty sequence.
        /// </summary>
        public IEnumerable<CarNumberModel> list
        {
            set { _list = value; }
            get { return _list; }
        }
    }

    /// <summary>
    /// Only signID is numeric, a long defaulting to 0; every other field is a string defaulting to
    /// null.
    /// </summary>
    public class CarNumberModel
    {
        public CarNumberModel() { }
        //车牌号
        private string _carNumber;
        public string carNumber
        {
            set { _carNumber = value; }
            get { return _carNumber; }
        }

        //删除标识 1: 正常 2: 删除
        private string _delFlag;
        /// <summary>
        /// Held as text, so the 1 and 2 states are compared as strings.
        /// </summary>
        public string delFlag
        {
            set { _delFlag = value; }
            get { return _delFlag; }
        }

        //有效期截止日期 数据字典
        private string _expirationTime;
        public string expirationTime
        {
            set { _expirationTime = value; }
            get { return _expirationTime; }
        }

        //唯一标识 车牌唯一标识
        private string _id;
        public string id
        {
            set { _id = value; }
            get { return _id; }
        }

        //预约单号
        public long signID { get; set; }

        //同步版本号 最后一次同步时间戳
        private string _syncVersion;
        /// <summary>
        /// The sync version is stored as text even though its comment calls it a timestamp; no
        /// conversion happens here.
        /// </summary>
        public string syncVersion
        {
            set { _syncVersion = value; }
            get { return _syncVersion; }
        }

        //字典类型 数据字典
        private string _type;
        public string type
        {
            set { _type = value; }
            get { return _type; }
        }

        //皮重 数据字典
        private string _tareWeight;
        /// <summary>
        /// Tare weight, axle count and load limit are all strings here, so any arithmetic needs
        /// parsing first.
        /// </summary>
        public string tareWeight
        {
            set { _tareWeight = value; }
            get { return _tareWeight; }
        }

        //轴数
        private string _axles;
        public string axles
        {
            set { _axles = value; }
            get { return _axles; }
        }

        //收货人
        private string _consignee;
        public string consignee
        {
            set { _consignee = value; }
            get { return _consignee; }
        }

        //供货人
        private string _consigner;
        public string consigner
        {
            set { _consigner = value; }
            get { return _consigner; }
        }
        //货品品种
        private string _variety;
        public string variety
        {
            set { _variety = value; }
            get { return _variety; }
        }
        //规格
        private string _specification;
        public string specification
        {
            set { _specification = value; }
            get { return _specification; }
        }
        //装载限值
        private string _carLimit;
        public string carLimit
        {
            set { _carLimit = value; }
            get { return _carLimit; }
        }
        //备注
        private string _remark;
        public string remark
        {
            set { _remark = value; }
            get { return _remark; }
        }
    }

    public class CarNumberResult
    {
        public CarNumberResult() { }
        //返回代码 0:成功 1:失败
        private int _code;
        /// <summary>
        /// An int that defaults to 0, the success value in the comment above, so a result whose
        /// code is never assigned reads as success.
        /// </summary>
        public int code
        {
            set { _code = value; }
            get { return _code; }
        }

        //返回数据
        private CarNumberListModel _data;
        /// <summary>
        /// Stays null unless assigned.
        /// </summary>
        public CarNumberListModel data
        {
            set { _data = value; }
            get { return _data; }
        }

        //返回备注
        private string _msg;
        public string msg
        {
            set { _msg = value; }
            get { return _msg; }
        }
    }
}
