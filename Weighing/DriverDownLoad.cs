/*
 * Holds a reply made of a status code, a message and a list of driver records, plus the DriverInfo
 * record type. Both classes are plain holders with no logic: each property only reads and writes
 * its private backing field, so no value is checked, trimmed or converted.
 */
using System.Collections.Generic;

namespace Weighing
{   /// <summary>
    /// 司机信息
    /// </summary>
    public class DriverDownLoad
    {
        /// <summary>
        /// Stays 0 until set, because the class has no constructor.
        /// </summary>
        private int _code;
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _msg;
        public string msg
        {
            get { return _msg; }
            set { _msg = value; }
        }
        private List<DriverInfo> _data;
        /// <summary>
        /// Null until assigned, so callers must check it before iterating; a missing list and an
        /// empty list look different here.
        /// </summary>
        public List<DriverInfo> data
        {
            get { return _data; }
            set { _data = value; }
        }
    }
    
    /// <summary>
    /// 司机
    /// </summary>
    public class DriverInfo
    {
        private int _id;
        public int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private string _name;
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }
        private string _phone;
        public string phone
        {
            get { return _phone; }
            set { _phone = value; }
        }
        private string _idnumber;
        public string idnumber
        {
            get { return _idnumber; }
            set { _idnumber = value; }
        }
        /// <summary>
        /// Typed object rather than int or string, so callers must test its runtime type before
        /// using it.
        /// </summary>
        private object _stationId;
        public object stationId
        {
            get { return _stationId; }
            set { _stationId = value; }
        }
        private string _createTime;
        /// <summary>
        /// Kept as text, with no date parsing or format check.
        /// </summary>
        public string createTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }
        private string _updateTime;
        public string updateTime
        {
            get { return _updateTime; }
            set { _updateTime = value; }
        }
        private string _faceImg;
        public string faceImg
        {
            get { return _faceImg; }
            set { _faceImg = value; }
        }
        private string _driverSignImg;
        public string driverSignImg
        {
            get { return _driverSignImg; }
            set { _driverSignImg = value; }
        }
    }

}
