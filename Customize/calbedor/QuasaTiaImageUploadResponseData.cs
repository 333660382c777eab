/*
 * Carries the single value an image upload returns: the storage URL of the uploaded image, exposed
 * under the name imagePath.
 */
namespace Customize.calbedor
{
    /// <summary>
    /// 图片上传-响应回调
    /// </summary>
    public class QuasaTiaImageUploadResponseData
    {
        private string _imagePath;   // 图片上传成功之后返回的存储 URL

        public QuasaTiaImageUploadResponseData()
        {
        }

        public string imagePath
        {
            get { return _imagePath; }
            set { _imagePath = value; }
        }
    }

}
