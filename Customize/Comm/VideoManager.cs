/*
 * Finds a weighing ticket's MP4 playback clips in a date folder built from the leading digits of
 * its serial number.
 */
namespace Customize.Comm
{
    /// <summary>
    /// 摄像头回放视频处理管理类
    /// </summary>
    public class VideoManager
    {
        static readonly Weighing.SysOptions sysOptions = Weighing.SysOptions.Instance;

        /// <summary>
        /// 根据磅单流水获取视频
        /// </summary>
        /// <param name="serialNumber">磅单流水</param>
        /// <returns></returns>
        public static string[] GetVideoBySerialNumber(string serialNumber)
        {
            string[] list = new string[] { };
            if (!string.IsNullOrWhiteSpace(serialNumber) && serialNumber.Length > (3 + 5))
            {
                var videoPath = sysOptions.VideoPath;
                // For serial 202212020001 the folder is 2022/202212/20221202 under the configured
                // video path; the length check above guarantees the 8-character prefix exists.
                var yearmonthday = serialNumber.Substring(0, 4) + "/" + serialNumber.Substring(0, 6) + "/" + serialNumber.Substring(0, 8);

                // Matches files named with the serial as prefix and ending in .mp4; a missing day
                // folder makes GetFiles throw instead of returning the empty array.
                list = System.IO.Directory.GetFiles(System.IO.Path.GetFullPath(videoPath + "/" + yearmonthday), serialNumber + "*.mp4");

            }
            return list;
        }
    }
}
