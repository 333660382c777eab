/*
 * Holds one task order as plain mutable properties: who is hauling what, from which warehouse, on
 * which truck, and a single gross weight. Each property only reads and writes its own private
 * backing field. There is no validation, conversion or cross-field check, so callers can set
 * values in any order. Nothing here references DGWeight, though both classes share the property
 * names ResNumber, BizType, TruckNumber and GrossWeight.
 */
namespace Customize.德高
{
    public class DGOrder
    {
        /// <summary>
        /// The empty constructor leaves every string property null and both decimal properties at
        /// zero until a caller assigns them.
        /// </summary>
        public DGOrder()
        {
           
        }


        /// <summary>
        /// 主键
        /// </summary>
        private string _Id;

        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
        /// <summary>
        /// 数据类型 eg: 毛重或皮重
        /// </summary>
        private string _DataType;

        /// <summary>
        /// Accepts any string, including null or empty, and its value is not tied to which weight
        /// properties are filled in.
        /// </summary>
        public string DataType
        {
            get { return _DataType; }
            set { _DataType = value; }
        }
        /// <summary>
        /// 任务单号
        /// </summary>
        private string _ResNumber;

        public string ResNumber
        {
            get { return _ResNumber; }
            set { _ResNumber = value; }
        }
        /// <summary>
        /// 仓库编码
        /// </summary>
        private string _WarehouseCode;

        public string WarehouseCode
        {
            get { return _WarehouseCode; }
            set { _WarehouseCode = value; }
        }
        /// <summary> 
        /// 仓库名称
        /// </summary>
        private string _WarehouseName;

        public string WarehouseName
        {
            get { return _WarehouseName; }
            set { _WarehouseName = value; }
        }
        /// <summary>
        /// 车牌号
        /// </summary>
        private string _TruckNumber;

        public string TruckNumber
        {
            get { return _TruckNumber; }
            set { _TruckNumber = value; }
        }
        /// <summary>
        /// 载重量
        /// </summary>
        private decimal _TruckLoadLimitWeight;

        /// <summary>
        /// No code compares this limit with GrossWeight, so a gross weight above the limit is
        /// stored as given.
        /// </summary>
        public decimal TruckLoadLimitWeight
        {
            get { return _TruckLoadLimitWeight; }
            set { _TruckLoadLimitWeight = value; }
        }
        /// <summary>
        /// 业务类型
        /// </summary>
        private string _BizType;

        public string BizType
        {
            get { return _BizType; }
            set { _BizType = value; }
        }
        /// <summary>
        /// 司机姓名
        /// </summary>
        private string _DriverName;

        public string DriverName
        {
            get { return _DriverName; }
            set { _DriverName = value; }
        }
        /// <summary>
        /// 司机手机号
        /// </summary>
        private string _DriverMobile;

        public string DriverMobile
        {
            get { return _DriverMobile; }
            set { _DriverMobile = value; }
        }
        /// <summary>
        /// 公司名称
        /// </summary>
        private string _CompanyName;

        public string CompanyName
        {
            get { return _CompanyName; }
            set { _CompanyName = value; }
        }
        /// <summary>
        /// 品名
        /// </summary>
        private string _ItemName;

        public string ItemName
        {
            get { return _ItemName; }
            set { _ItemName = value; }
        }
        /// <summary>
        /// 毛重
        /// </summary>
        private decimal _GrossWeight;

        /// <summary>
        /// This class has no tare or net weight property; those exist only on DGWeight.
        /// </summary>
        public decimal GrossWeight
        {
            get { return _GrossWeight; }
            set { _GrossWeight = value; }
        }
    }
}
