/*
 * Finds the media files of a weighing serial number, stored under date folders
 * "yyyy/yyyyMM/yyyyMMdd" beneath a base directory, whose names start with the serial and an
 * underscore. Pictures (jpg and png) and videos (mp4) are looked up only at the top level of the
 * folder named by the serial's first eight characters.
 */
using System;
using System.IO;
using System.Linq;

namespace Weighing.BLL
{
    public static class PictureManager
    {
        /// <summary>
        /// Maps a serial starting with yyyyMMdd to "yyyy/yyyyMM/yyyyMMdd", e.g. "20240105001" gives
        /// "2024/202401/20240105". Shorter or null serials give an empty string.
        /// </summary>
        public static string DateSerialToDirString(string sn)
        {
            var dir = string.Empty;
            // A null serial makes the lifted comparison false, so no Substring runs.
            if (sn?.Length > 7)
            {
                dir = sn.Substring(0, 4) + "/" + sn.Substring(0, 6) + "/" + sn.Substring(0, 8);
            }
            return dir;
        }

        /// <summary>
        /// 获取图片文件名
        /// </summary>
        /// <param name="serialNumber"></param>
        /// <param name="dirBase">图片基目录</param>
        /// <returns></returns>
        public static string[] GetPicturesBySerialNumber(string serialNumber, string dirBase)
        {
            string[] fileNames = new string[] { };
            // More than eight characters are required, so a bare date such as "20240105" returns
            // no files.
            if (!string.IsNullOrWhiteSpace(serialNumber) && serialNumber.Length > 8)
            {
                var dir = DateSerialToDirString(serialNumber);
                // Path.GetFullPath resolves a relative dirBase against the process's current
                // directory.
                string fullPath = Path.GetFullPath(dirBase + "/" + dir);
                var names1 = FileHelper.GetFiles(fullPath, serialNumber + "_*.jpg", SearchOption.TopDirectoryOnly);
                var names2 = FileHelper.GetFiles(fullPath, serialNumber + "_*.png", SearchOption.TopDirectoryOnly);
                // Union drops duplicate names and keeps the jpg results ahead of the png ones.
                fileNames = names1.Union(names2).ToArray();
            }
            return fileNames;
        }
        /// <summary>
        /// 根据流水号获取视频列表
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public static System.Collections.Generic.IEnumerable<string> GetFileListBySerial(string serial, string dir)
        {
            string[] lists = new string[] { };
            if (serial?.Length > 8)
            {
                try
                {
                    string dir2 = serial.Substring(0, 4) + "/" + serial.Substring(0, 6) + "/" + serial.Substring(0, 8);
                    string bigPath = Path.GetFullPath(dir + "/" + dir2);

                    // Directory.GetFiles throws for a missing folder; the catch logs it, and the
                    // empty array is returned.
                    lists = Directory.GetFiles(bigPath, serial + "_*.mp4");
                }
                catch (Exception e)
                {
                    LogHelper.Error("读取图片失败:" + e.Message);
                }
            }
            return lists;
        }


    }

}
