namespace Customize.calbedor
{
    /// <summary>
    /// 称重数据上传请求模型
    /// </summary>
    public class QuasaTiaWeightUploadModel
    {
        // 卸货场区代码
        private string _stationId;
        // 场区名称
        private string _stationName;
        // 称重流水号
        private string _serialNumber;
        // 车牌号
        private string _carNumber;
        // 计量类型,可选值：FULL单次、GROSS毛重、TARE皮重
        private string _poundType;
        // 毛重,单位：kg
        private decimal? _grossWeight;
        // 皮重,单位：kg
        private decimal? _tareWeight;
        // 净重,单位：kg
        private decimal _netWeight;
        // 毛重时间，到毫秒
        private string _grossWeightTime;

        // 皮重时间，到毫秒
        private string _tareWeightTime;
        // 称重时间，到毫秒
        private string _weighingTime;
        // 数据状态,可选值：有效、无效
        private string _dataStatus;
        // 签名
        private int _sign;
        // 订单号
        private string _orderSerial;
        // 授权码
        private string _authorizeKey;

        /// <summary>
        /// Weight record upload; gross and tare are nullable because FULL, GROSS and TARE records
        /// carry only some weights.
        /// </summary>
        public QuasaTiaWeightUploadModel()
        {
        }

        /// <summary>
        /// 卸货场区代码
        /// </summary>
        public string stationId { get => _stationId; set => _stationId = value; }
        /// <summary>
        /// 场区名称
        /// </summary>
        public string stationName { get => _stationName; set => _stationName = value; }
        /// <summary>
        /// 称重流水号
        /// </summary>
        public string serialNumber { get => _serialNumber; set => _serialNumber = value; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNumber { get => _carNumber; set => _carNumber = value; }
        /// <summary>
        /// 计量类型,可选值：FULL单次、GROSS毛重、TARE皮重
        /// </summary>
        public string poundType { get => _poundType; set => _poundType = value; }
        /// <summary>
        /// 毛重,单位：kg
        /// </summary>
        public decimal? grossWeight { get => _grossWeight; set => _grossWeight = value; }
        /// <summary>
        /// 皮重,单位：kg
        /// </summary>
        public decimal? tareWeight { get => _tareWeight; set => _tareWeight = value; }
        /// <summary>
        /// 净重,单位：kg
        /// </summary>
        public decimal netWeight { get => _netWeight; set => _netWeight = value; }
        /// <summary>
        /// 毛重时间
        /// </summary>
        public string grossWeightTime { get => _grossWeightTime; set => _grossWeightTime = value; }
        /// <summary>
        /// 皮重时间
        /// </summary>
        public string tareWeightTime { get => _tareWeightTime; set => _tareWeightTime = value; }
        /// <summary>
        /// 称重时间
        /// </summary>
        public string weighingTime { get => _weighingTime; set => _weighingTime = value; }
        /// <summary>
        /// 数据状态,可选值：有效、无效
        /// </summary>
        public string dataStatus { get => _dataStatus; set => _dataStatus = value; }
        /// <summary>
        /// 签名
        /// </summary>
        public int sign { get => _sign; set => _sign = value; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string orderSerial { get => _orderSerial; set => _orderSerial = value; }
        /// <summary>
        /// 发起方给的授权码
        /// </summary>
        public string authorizeKey { get => _authorizeKey; set => _authorizeKey = value; }
    }
}
