// Stand-in for the Hikvision NVR helper over HCNetSDK (Windows DLLs; HKVideoHelper is not in the tree): login,
// record-file search and download, packet length. No NVR can be reached through it: Login answers -1 with
// NET_DVR_NETWORK_FAIL_CONNECT, and every call with a user id that is not logged in fails with NET_DVR_USERNOTEXIST,
// as the SDK does; LastError holds the SDK error number of the last call.
using System;
using System.Collections.Generic;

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

        /// <summary>Logs in to the NVR; returns the user id, or -1 on failure.</summary>
        public static int Login(string ip, int port, string user, string password)
        {
            if (string.IsNullOrWhiteSpace(ip) || port <= 0 || port > 65535 || string.IsNullOrEmpty(user))
            {
                _lastError = NET_DVR_PARAMETER_ERROR;
                return -1;
            }
            _lastError = NET_DVR_NETWORK_FAIL_CONNECT;
            return -1;
        }

        public static bool LogOut(int userId)
        {
            _lastError = NET_DVR_USERNOTEXIST;
            return false;
        }

        /// <summary>Sets the length of the NVR's record packets in minutes.</summary>
        public static bool SetVideoPacketMinutes(int userId, uint minutes)
        {
            _lastError = NET_DVR_USERNOTEXIST;
            return false;
        }

        /// <summary>Names of the record files of a channel between two times.</summary>
        public static List<string> FindVideoFileList(int userId, int channel, DateTime start, DateTime end)
        {
            _lastError = end < start ? NET_DVR_PARAMETER_ERROR : NET_DVR_USERNOTEXIST;
            return new List<string>();
        }

        /// <summary>Downloads a record file by name to a local file.</summary>
        public static bool GetVideoFileByName(int userId, string fileName, string saveFile)
        {
            _lastError = string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(saveFile) ? NET_DVR_PARAMETER_ERROR : NET_DVR_USERNOTEXIST;
            return false;
        }
    }
}
