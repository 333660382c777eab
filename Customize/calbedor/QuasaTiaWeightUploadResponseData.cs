namespace Customize.calbedor
{
    /// <summary>
    /// 称重数据上传响应模型
    /// </summary>
    public class QuasaTiaWeightUploadResponseData
    {
        // 卸货场区代码
        private string _stationId;
        // 称重流水号
        private string _serialNumber;
        // 是否接受数据
        private bool _accepted;
        // 是否重复数据
        private bool _duplicate;

        /// <summary>
        /// A duplicate reply means the serial number was already received; check it with accepted
        /// before treating it as failure.
        /// </summary>
        public QuasaTiaWeightUploadResponseData()
        {
        }

        /// <summary>
        /// 卸货场区代码
        /// </summary>
        public string stationId { get => _stationId; set => _stationId = value; }
        /// <summary>
        /// 称重流水号
        /// </summary>
        public string serialNumber { get => _serialNumber; set => _serialNumber = value; }
        /// <summary>
        /// 是否接受数据
        /// </summary>
        public bool accepted { get => _accepted; set => _accepted = value; }
        /// <summary>
        /// 是否重复数据
        /// </summary>
        public bool duplicate { get => _duplicate; set => _duplicate = value; }
    }
}
