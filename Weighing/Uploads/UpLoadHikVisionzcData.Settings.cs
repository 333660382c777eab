using System.Configuration;

namespace Weighing.Pribera
{
    /// <summary>
    /// The addresses and codes of the Shaanxi (Hikvision) platform that UpLoadHikVisionzcData
    /// reads, taken from the program's appSettings under the same names (like DownloadData's
    /// Url_GetPicture and Api_WeighInfo); a missing key gives null.
    /// </summary>
    public partial class UpLoadHikVisionzcData
    {
        private static string Setting(string key) => ConfigurationManager.AppSettings[key];
        private static string imgUrlPath => Setting("imgUrlPath");
        private static string terminalNo => Setting("terminalNo");
        private static string countryCode => Setting("countryCode");
        private static string siteCode => Setting("siteCode");
        private static string laneCode => Setting("laneCode");
        private static string safetyAuthPath => Setting("safetyAuthPath");
        private static string AppKey => Setting("AppKey");
        private static string AppSecretKey => Setting("AppSecretKey");
        private static string authUrlPath => Setting("authUrlPath");
        private static string imgBaseDir => Setting("imgBaseDir");
        private static string GetVehiclePicPostDataUrl => Setting("GetVehiclePicPostDataUrl");
        private static string aliveUrlPath => Setting("aliveUrlPath");
        private static string AppRealm_ => Setting("AppRealm");
    }
}
