namespace Customize.dalbeto
{
    /// <summary>
    /// One photo entry in the upload body, holding the image and its type.
    /// </summary>
    public class WeighImg
    {
        /// <summary>
        /// 图片
        /// </summary>
        public string image { get; set; }
        /// <summary>
        /// 图片类型，1已其他编号为主，2以车牌号为主
        /// </summary>
        public int? imageType { get; set; }
    }
}
