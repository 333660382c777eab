namespace Customize.calbedor
{
    /// <summary>
    /// 通用API响应数据格式
    /// </summary>
    public class QuasaTiaApiResponse<T> where T : class
    {
        /// <summary>
        /// The T : class constraint lets data be null when the response has no payload.
        /// </summary>
        public QuasaTiaApiResponse() { }

        /// <summary>
        /// 响应状态码
        /// </summary>
        public int code { get; set; }
        /// <summary>
        /// 响应提示消息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 响应数据
        /// </summary>
        public T data { get; set; }
    }
    /// <summary>
    /// One picture per item. truckPicType selects entry, gross or tare: 1 is entry, 2 is gross, 3
    /// is tare.
    /// </summary>
    public class QuasaTiaFileItem
    {
        /// <summary>
        /// 上传文件的base64位编码
        /// </summary>
        private string _truckPic;

        /// <summary>
        /// 1-进厂 2-毛重 3-皮重,对应图片 auth_photo-入场 gross_photo-毛重 tare_photo-皮重
        /// </summary>
        private int _truckPicType;
        /// <summary>
        /// 图片数据类型
        /// </summary>
        private string _truckPicData;

        public QuasaTiaFileItem() { }
        /// <summary>
        /// 上传文件的base64位编码
        /// </summary>
        public string truckPic { get => _truckPic; set => _truckPic = value; }
        /// <summary>
        /// 1-进厂 2-毛重 3-皮重,对应图片 auth_photo-入场 gross_photo-毛重 tare_photo-皮重
        /// </summary>
        public int truckPicType { get => _truckPicType; set => _truckPicType = value; }
        /// <summary>
        /// 图片数据类型
        /// </summary>
        public string truckPicData { get => _truckPicData; set => _truckPicData = value; }
    }

}
