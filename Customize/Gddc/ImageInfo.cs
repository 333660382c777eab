namespace Customize.Gddc
{
    /// <summary>
    /// One picture in the upload. imageBase64 holds the whole file, so payload size grows with
    /// image size.
    /// </summary>
    public class ImageInfo
    {
        /// <summary>
        /// base64编码
        /// </summary>
        private string imageBase641;

        /// <summary>
        /// 图片类型 车头，车顶，车底
        /// </summary>
        private string imageType1;

        /// <summary>
        /// base64编码
        /// </summary>
        public string imageBase64 { get => imageBase641; set => imageBase641 = value; }

        /// <summary>
        /// 图片类型 车头，车顶，车底
        /// </summary>
        public string imageType { get => imageType1; set => imageType1 = value; }
    }
}
