/*
 * Request body for reporting a complete weighing of one truck: plate, scale and camera
 * identifiers, gross and tare weights each with a millisecond timestamp, net weight, and a list of
 * QuasaTiaFileItem snapshot entries. All members are plain get/set pairs with no computation, so
 * netweight is not derived here; the caller sets it to match, e.g. gross 30000 and tare 12000 give
 * net 18000. System.Collections.Generic is imported only for the List type of fileArray.
 */
using System.Collections.Generic;

namespace Customize.calbedor
{
    /// <summary>
    /// 整车称重结果上报-请求对象
    /// </summary>
    public class QuasaTiaUploadModel
    {
        private string _plateNumber;        // 车牌号
        /// <summary>
        /// Starts at 0, so a request whose deviceType is never set reports the entry-scale value;
        /// the property comment lists 0, 1 and 2, but any int is accepted.
        /// </summary>
        private int _deviceType = 0;        // 安装地磅类型 0 1 2
        private string _truckScalesNo;      // 地磅编号
        private string _cameraNumber;       // 上传抓拍编码
        /// <summary>
        /// Despite the name, holds the pushed basic-information ID; the plate itself goes in
        /// _plateNumber.
        /// </summary>
        private string _truckNo;       // 推送的基础信息ID
        private double _grossweight;        // 第一次称重的重量 GrossWeight
        private long _grossdate;            // 第一次称重的日期 GrossDate 毫秒级时间戳
        private double _tareweight;         // 第二次称重的重量  TareWeight
        private long _taredate;             // 第二次称重的日期  TareDate 毫秒级时间戳
        private double _netweight;          // 净重
        /// <summary>
        /// Not created by the constructor, so fileArray is null until a list is assigned; a caller
        /// adding items must assign a list first.
        /// </summary>
        private List<QuasaTiaFileItem> _fileArray; // 抓拍信息


        public QuasaTiaUploadModel()
        {
        }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string plateNumber
        {
            get { return _plateNumber; }
            set { _plateNumber = value; }
        }

        /// <summary>
        /// 安装地磅类型 0入口磅，1出口磅,2（暂时不用
        /// </summary>
        public int deviceType
        {
            get { return _deviceType; }
            set { _deviceType = value; }
        }
        /// <summary>
        /// 地磅编号
        /// </summary>
        public string truckScalesNo
        {
            get { return _truckScalesNo; }
            set { _truckScalesNo = value; }
        }
        /// <summary>
        /// 上传抓拍编号
        /// </summary>
        public string cameraNumber
        {
            get { return _cameraNumber; }
            set { _cameraNumber = value; }
        }

        /// <summary>
        /// 推送的基础信息ID
        /// </summary>
        public string truckNo
        {
            get { return _truckNo; }
            set { _truckNo = value; }
        }

        /// <summary>
        /// 毛重，称重取值为last_weight
        /// </summary>
        public double grossweight
        {
            get { return _grossweight; }
            set { _grossweight = value; }
        }
        /// <summary>
        /// 毛重的时间戳，毫秒级
        /// </summary>
        public long grossdate
        {
            get { return _grossdate; }
            set { _grossdate = value; }
        }
        /// <summary>
        /// 皮重，称重取值为last_weight
        /// </summary>
        public double tareweight
        {
            get { return _tareweight; }
            set { _tareweight = value; }
        }
        /// <summary>
        /// 皮重的时间戳，毫秒级
        /// </summary>
        public long taredate
        {
            get { return _taredate; }
            set { _taredate = value; }
        }

        /// <summary>
        /// 净重
        /// </summary>
        public double netweight
        {
            get { return _netweight; }
            set { _netweight = value; }
        }

        /// <summary>
        /// 抓拍信息
        /// </summary>
        public List<QuasaTiaFileItem> fileArray
        {
            get { return _fileArray; }
            set { _fileArray = value; }
        }
    }
}
