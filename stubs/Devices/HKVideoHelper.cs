// Stand-in for the Hikvision NVR helper over HCNetSDK (Windows DLLs; HKVideoHelper is not in the tree): login,
// record-file search and download, packet length. The recorder it stands for is on this machine and keeps its
// recordings as files in RecordFolder (default: NVR/ under the program folder), one sub-folder per channel
// ("ch01", …), a recording's time being its file's last write time. Login answers -1 with
// NET_DVR_NETWORK_FAIL_CONNECT for any other address or when the folder does not exist; every call with a user id
// that is not logged in fails with NET_DVR_USERNOTEXIST, as the SDK does; LastError holds the SDK error number of
// the last call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace Weighing
{
    public static class HKVideoHelper
    {
        /// <summary>HCNetSDK error numbers used here.</summary>
        public const uint NET_DVR_NOERROR = 0;
        public const uint NET_DVR_NETWORK_FAIL_CONNECT = 7;
        public const uint NET_DVR_PARAMETER_ERROR = 17;
        public const uint NET_DVR_USERNOTEXIST = 47;

        [ThreadStatic]
        private static uint _lastError;

        public static uint LastError => _lastError;

        /// <summary>Where the recorder keeps its recordings.</summary>
        public static string RecordFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NVR");

        private static readonly HashSet<int> users = new HashSet<int>();
        private static int nextUser;

        /// <summary>Logs in to the NVR; returns the user id, or -1 on failure.</summary>
        public static int Login(string ip, int port, string user, string password)
        {
            if (string.IsNullOrWhiteSpace(ip) || port <= 0 || port > 65535 || string.IsNullOrEmpty(user))
            {
                _lastError = NET_DVR_PARAMETER_ERROR;
                return -1;
            }
            if (!IPAddress.TryParse(ip, out var address) || !IPAddress.IsLoopback(address) || !Directory.Exists(RecordFolder))
            {
                _lastError = NET_DVR_NETWORK_FAIL_CONNECT;
                return -1;
            }
            lock (users)
            {
                users.Add(nextUser);
                _lastError = NET_DVR_NOERROR;
                return nextUser++;
            }
        }

        public static bool LogOut(int userId)
        {
            lock (users)
                return Check(users.Remove(userId), NET_DVR_USERNOTEXIST);
        }

        /// <summary>Sets the length of the NVR's record packets in minutes.</summary>
        public static bool SetVideoPacketMinutes(int userId, uint minutes)
        {
            return Check(LoggedIn(userId), NET_DVR_USERNOTEXIST) && Check(minutes > 0, NET_DVR_PARAMETER_ERROR);
        }

        /// <summary>Names of the record files of a channel between two times.</summary>
        public static List<string> FindVideoFileList(int userId, int channel, DateTime start, DateTime end)
        {
            var folder = ChannelFolder(channel);
            if (!Check(end >= start, NET_DVR_PARAMETER_ERROR) || !Check(LoggedIn(userId), NET_DVR_USERNOTEXIST) || !Directory.Exists(folder))
                return new List<string>();
            return new DirectoryInfo(folder).GetFiles()
                .Where(f => f.LastWriteTime >= start && f.LastWriteTime <= end)
                .OrderBy(f => f.LastWriteTime).Select(f => f.Name).ToList();
        }

        /// <summary>Downloads a record file by name (with or without its extension) to a local file.</summary>
        public static bool GetVideoFileByName(int userId, string fileName, string saveFile)
        {
            if (!Check(!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(saveFile), NET_DVR_PARAMETER_ERROR)
                || !Check(LoggedIn(userId), NET_DVR_USERNOTEXIST) || !Directory.Exists(RecordFolder))
                return false;
            var file = Directory.GetFiles(RecordFolder, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.GetFileName(f) == fileName || Path.GetFileNameWithoutExtension(f) == fileName);
            if (!Check(file != null, NET_DVR_PARAMETER_ERROR)) return false;
            File.Copy(file, saveFile, true);
            return true;
        }

        private static string ChannelFolder(int channel) => Path.Combine(RecordFolder, "ch" + channel.ToString("D2"));

        private static bool LoggedIn(int userId)
        {
            lock (users) return users.Contains(userId);
        }

        private static bool Check(bool ok, uint error)
        {
            _lastError = ok ? NET_DVR_NOERROR : error;
            return ok;
        }
    }
}
