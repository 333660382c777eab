/*
 * Finds video files for a serial number inside a date-style folder tree under the configured video
 * path, matching names that begin with the serial number in that one folder only.
 */
using System.IO;

namespace Weighing.BLL.Managers
{
    public class VideoManager
    {
        public static string[] GetVideoBySerialNumber(string serialNumber)
        {
            string[] files = new string[] { };
            // A blank serial number, or one of eight characters or fewer, returns the empty array
            // without touching the disk.
            if (!string.IsNullOrWhiteSpace(serialNumber) && serialNumber.Length > 8)
            {
                string dir = SysOptions.Instance.VideoPath;
                // The first 4, 6 and 8 characters form nested folders, e.g. "2024051201" maps to
                // 2024/202405/20240512.
                string ymd = serialNumber.Substring(0, 4) + '/' + serialNumber.Substring(0, 6) + '/' + serialNumber.Substring(0, 8);
                files = FileHelper.GetFiles(Path.GetFullPath(dir + "/" + ymd), serialNumber + "*.*", SearchOption.TopDirectoryOnly);//带通配符,带当前目录下所有文件
            }
            return files;
        }
    }
}
