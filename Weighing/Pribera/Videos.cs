namespace Weighing.Pribera
{
    /// <summary>
    /// 识别 视频信息
    /// </summary>
    public class Videos
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public Videos()
        { }

        /// <summary>
        /// 文件名称
        /// </summary>
        public string videoName { get; set; }

        /// <summary>
        /// 视频类型
        /// </summary>
        public string videoType { get; set; }


        /// <summary>
        /// 视频url
        /// </summary>
        public string videoUrl { get; set; }


    }
}
