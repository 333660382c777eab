namespace Customize.calbedor
{
    /// <summary>
    /// 车辆事件上传-请求对象
    /// </summary>
    public class QuasaTiaVehicleEventModel
    {
        // 接口请求流水号
        private string _requestId;
        // 事件类型,如车辆驶入
        private string _eventType;
        // 物联网终端编号
        private string _deviceSystemCode;
        // 卸货场区代码
        private string _dumpSiteCode;
        // 车牌号码
        private string _carNumber;
        // 车牌颜色
        private string _plateColor;
        // 车牌识别可信度
        private decimal _plateConfidence;
        // 出入标志,IN表示进入
        private string _direction;
        // 事件时间，到毫秒
        private string _eventTime;
        // 图片地址,http地址或路径地址，需要能访问到
        private string _imageUrl;
        // 道闸编号
        private string _gateCode;
        // 摄像头编号，没有可填0，默认0
        private string _cameraCode;
        // 地磅编号，没有可填0，默认0
        private string _scaleCode;

        /// <summary>
        /// Vehicle event request; plateConfidence is decimal, while every other value, including
        /// eventTime, is a string.
        /// </summary>
        public QuasaTiaVehicleEventModel()
        {
        }

        /// <summary>
        /// 接口请求流水号
        /// </summary>
        public string requestId { get => _requestId; set => _requestId = value; }
        /// <summary>
        /// 事件类型
        /// </summary>
        public string eventType { get => _eventType; set => _eventType = value; }
        /// <summary>
        /// 物联网终端编号
        /// </summary>
        public string deviceSystemCode { get => _deviceSystemCode; set => _deviceSystemCode = value; }
        /// <summary>
        /// 卸货场区代码,如LL02-01，需提供
        /// </summary>
        public string dumpSiteCode { get => _dumpSiteCode; set => _dumpSiteCode = value; }
        /// <summary>
        /// 车牌号码
        /// </summary>
        public string carNumber { get => _carNumber; set => _carNumber = value; }
        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string plateColor { get => _plateColor; set => _plateColor = value; }
        /// <summary>
        /// 车牌识别可信度
        /// </summary>
        public decimal plateConfidence { get => _plateConfidence; set => _plateConfidence = value; }
        /// <summary>
        /// 出入标志,IN表示进入
        /// </summary>
        public string direction { get => _direction; set => _direction = value; }
        /// <summary>
        /// 事件时间，到毫秒
        /// </summary>
        public string eventTime { get => _eventTime; set => _eventTime = value; }
        /// <summary>
        /// 图片地址,http地址/或路径地址，需要能访问到
        /// </summary>
        public string imageUrl { get => _imageUrl; set => _imageUrl = value; }
        /// <summary>
        /// 道闸编号
        /// </summary>
        public string gateCode { get => _gateCode; set => _gateCode = value; }
        /// <summary>
        /// 摄像头编号，没有可填0
        /// </summary>
        public string cameraCode { get => _cameraCode; set => _cameraCode = value; }
        /// <summary>
        /// 地磅编号，没有可填0
        /// </summary>
        public string scaleCode { get => _scaleCode; set => _scaleCode = value; }
    }
}
