/*
 * Finds the picture and video files for a weighing on disk. Most lookups build a folder from the
 * first 4, 6 and 8 characters of a serial number under a base folder, then list the files named
 * after the whole serial. The base comes from the caller or from the SysOptions paths.
 * GetPicturesByDateTime instead scans one folder under the working directory by last write time.
 * Failures are logged; GetFileListBySerial then returns an empty list, while the others return
 * null.
 */
using System.Collections.Generic;
using System.IO;

namespace Customize
{
    public static class PictureManager
    {
        /// <summary>
        /// Read once when the class is first used; its path properties are read again on each call.
        /// </summary>
        private static readonly Weighing.SysOptions cpk = Weighing.SysOptions.Instance;

        public static IEnumerable<string> GetFileListBySerial(string serial, string dir)
        {
            var files = new string[] { };
            // A null serial, or one of 8 characters or fewer, skips the search and returns an
            // empty array, which also keeps the Substring calls below in range.
            if (serial?.Length > 8)
            {
                try
                {
                    //拼接文件路径 
                    var time = serial.Substring(0, 4) + "/" + serial.Substring(0, 6) + "/" + serial.Substring(0, 8); ;
                    // Example: serial ABCDEFGHIJ searches dir/ABCD/ABCDEF/ABCDEFGH for
                    // ABCDEFGHIJ.jpg; a missing folder throws and is logged.
                    var path = Path.GetFullPath(dir + "/" + time);
                    // With no wildcard, the pattern matches only the file named exactly after the
                    // serial, so at most one path comes back.
                    files = Directory.GetFiles(path, serial + ".jpg");
                }
                catch (System.Exception ex)
                {
                    //出现异常
                    Weighing.LogHelper.Error("获取指定图片异常：" + ex.Message);
                }
            }
            return files;
        }
        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public static string[] GetPicturesBySerialNumber(string sn)
        {
            try
            {
                string[] files = new string[] { };
                if (!string.IsNullOrWhiteSpace(sn) && sn.Length > 8)
                {
                    //拼接文件路径
                    var basepath = cpk.PicturePath;
                    var time = sn.Substring(0, 4) + "/" + sn.Substring(0, 6) + "/" + sn.Substring(0, 8); ;
                    var path = Path.GetFullPath(basepath + "/" + time);
                    files = Directory.GetFiles(path, sn + ".jpg");
                }
                return files;
            }
            catch (System.Exception ex)
            {
                //出现异常
                Weighing.LogHelper.Error("valdedex-获取图片异常," + sn + ",异常原因：" + ex.Message);
                // Callers must handle null here, unlike the empty array returned for a short or
                // blank serial.
                return null;
            }

        }

        /// <summary>
        /// 获取指定时间的所有图片,+-10s
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string[] GetPicturesByDateTime(System.DateTime time)
        {
            try
            {
                List<string> files = new List<string>();
                // DateTime.MinValue, the default value, returns an empty array without reading the
                // folder.
                if (time > System.DateTime.MinValue)
                {
                    var currentdir = Path.GetFullPath(Directory.GetCurrentDirectory() + "/检测图片");
                    var dirinfo = new DirectoryInfo(currentdir);
                    // Lists the files directly in the folder, not in subfolders. LastWriteTime is
                    // local, and DateTime comparison ignores Kind, so time should be given in
                    // local time.
                    var fileinfos = dirinfo.GetFiles();
                    foreach (var file in fileinfos)
                    {
                        // Any file written no more than 10 s before or after time is included.
                        // Example: time 12:00:00 keeps files from 11:59:50 to 12:00:10.
                        if (file.LastWriteTime.AddSeconds(10) >= time && file.LastWriteTime.AddSeconds(-10) <= time)
                        {
                            var fullname = file.FullName;
                            // The check runs on the full path, so a file needs 检测_ in its name or
                            // folder to be kept; the folder name 检测图片 alone does not match.
                            if (fullname.Contains("检测_"))
                            {
                                files.Add(fullname);
                            }
                        }
                    }
                }
                return files.ToArray();
            }
            catch (System.Exception ex)
            {
                //出现异常
                Weighing.LogHelper.Error($"valdedex-获取+-10s时间图片异常,时间：{time},异常原因：" + ex.Message);
                return null;
            }
        }
        /// <summary>
        /// 获取图片
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public static string[] GetTaoyiPictresBySerialNumber(string serialNumber)
        {
            try
            {
                string[] files = new string[] { };
                if (!string.IsNullOrWhiteSpace(serialNumber) && serialNumber.Length > 8)
                {
                    //拼接文件路径
                    var basepath = cpk.PicturePath_taoyi;
                    var time = serialNumber.Substring(0, 4) + "/" + serialNumber.Substring(0, 6) + "/" + serialNumber.Substring(0, 8); ;
                    var path = Path.GetFullPath(basepath + "/" + time);
                    // The pattern serial*.* keeps any file whose name starts with the serial,
                    // whatever follows and whatever the extension, so several pictures can come
                    // back.
                    files = Directory.GetFiles(path, serialNumber + "*.*");
                }
                return files;
            }
            catch (System.Exception ex)
            {
                //出现异常
                Weighing.LogHelper.Error("valdedex-获取陶义图片异常," + serialNumber + ",异常原因：" + ex.Message);
                return null;
            }

        }

        /// <summary>
        /// 获取视频
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        public static string[] GetTaoyiVideoBySerialNumber(string serialNumber)
        {
            try
            {
                string[] files = new string[] { };
                if (!string.IsNullOrWhiteSpace(serialNumber) && serialNumber.Length > 8)
                {
                    //拼接文件路径
                    var basepath = cpk.VideoPath_taoyi;
                    var time = serialNumber.Substring(0, 4) + "/" + serialNumber.Substring(0, 6) + "/" + serialNumber.Substring(0, 8); ;
                    var path = Path.GetFullPath(basepath + "/" + time);
                    // Only the .ts file named exactly after the serial is returned.
                    files = Directory.GetFiles(path, serialNumber + ".ts");
                }
                return files;
            }
            catch (System.Exception ex)
            {
                //出现异常
                Weighing.LogHelper.Error("valdedex-获取陶义视频异常," + serialNumber + ",异常原因：" + ex.Message);
                return null;
            }

        }
    }
}
