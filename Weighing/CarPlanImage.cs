namespace Weighing
{
    /// <summary>
    /// 此文件在后续使用时, 需要放在 接口端, proBll 中单独声明, 方便与接口端的数据交互
    /// </summary>
    public class CarPlanImage
    {
        /// <summary>
        /// Result of a plan image request, with the images in data.
        /// </summary>
        public int code { get; set; }
        public CarImgList data { get; set; }
        public string msg { get; set; }
    }
}
