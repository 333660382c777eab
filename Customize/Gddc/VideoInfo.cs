namespace Customize.Gddc
{
    /// <summary>
    /// One video clip. Start and end times are formatted strings, and the full file is embedded as
    /// base64, so large clips make large requests.
    /// </summary>
    public class VideoInfo
    {
        /// <summary>
        /// base64编码视频数据
        /// </summary>
        private string videoBase641;

        /// <summary>
        /// 视频开始拍摄时间
        /// </summary>
        private string videoStartTime1;

        /// <summary>
        /// 视频结束拍摄时间
        /// </summary>
        private string videoEndTime1;

        /// <summary>
        /// base64编码视频数据
        /// </summary>
        public string videoBase64 { get => videoBase641; set => videoBase641 = value; }

        /// <summary>
        /// 视频开始拍摄时间
        /// </summary>
        public string videoStartTime { get => videoStartTime1; set => videoStartTime1 = value; }

        /// <summary>
        /// 视频结束拍摄时间
        /// </summary>
        public string videoEndTime { get => videoEndTime1; set => videoEndTime1 = value; }
    }
}
