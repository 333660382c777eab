namespace Customize.EvriDex
{
    /// <summary>
    /// 上传云平台的一张过磅照片
    /// </summary>
    public class Picture
    {
        /// <summary>
        /// 照片类型（PictureType 常量）
        /// </summary>
        public string photoType { get; set; }

        /// <summary>
        /// 照片说明（车头、车厢）
        /// </summary>
        public string photoDesc { get; set; }

        /// <summary>
        /// 照片 base64
        /// </summary>
        public string photoData { get; set; }
    }
}
