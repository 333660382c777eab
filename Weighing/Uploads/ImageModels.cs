/*
 * Plain data shapes for images handled by the uploaders: ImgList holds Base64 text with a numeric
 * type, Imgs holds name, feature, type and address all as text, and HVImage holds an id, a file
 * name and raw bytes.
 */
namespace Weighing.Pribera
{
    /// <summary>称重数据里的图片（Base64，Type 1 = 抓拍图）</summary>
    public class ImgList
    {
        public string Base64 { get; set; }
        public int Type { get; set; }
    }

    /// <summary>出站数据里的图片（名称、特征、类型、地址）</summary>
    public class Imgs
    {
        public string imgName { get; set; }
        public string imgFeature { get; set; }
        public string imgType { get; set; }
        public string imgUrl { get; set; }
    }
}

namespace Weighing.Model
{
    // UpLoadCityIoTData imports this namespace; its models sit in Weighing.
}

namespace Weighing.Pribera
{
    /// <summary>海康平台图片（编号、文件名、内容）</summary>
    public class HVImage
    {
        public string uuid { get; set; }
        public string imageName { get; set; }
        public byte[] imageBytes { get; set; }
    }
}
