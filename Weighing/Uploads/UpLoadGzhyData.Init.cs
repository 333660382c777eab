using System.Configuration;
using NLog;

namespace Weighing.Pribera
{
    /// <summary>
    /// The settings, logger and timer UpLoadGzhyData uses (the first commit declares them and never
    /// assigns them). The settings come from the program's appSettings, named after the fields with
    /// the prefix Gzhy (GzhyServerUrl, GzhyUploadPath, GzhyLoginPath, GzhyUserName, GzhyPassword,
    /// GzhyFilterValue, GzhyAppKey, GzhyAppSecret, GzhyClientId, GzhyIsUpload = true/1); the timer
    /// ticks once a second (a pass every 60 ticks, see Timer_Tick) once GzhyStart enables it.
    /// </summary>
    public partial class UpLoadGzhyData
    {
        public UpLoadGzhyData()
        {
            _serverUrl = Setting("ServerUrl");
            _uploadPath = Setting("UploadPath");
            _loginPath = Setting("LoginPath");
            _userName = Setting("UserName");
            _password = Setting("Password");
            _filterValue = Setting("FilterValue");
            _appKey = Setting("AppKey");
            _appSecret = Setting("AppSecret");
            _clientId = Setting("ClientId");
            _isUpload = UploadSettings.IsOn(Setting("IsUpload"));
            _logger = LogManager.GetLogger("Gzhy");
            _timer = new System.Windows.Forms.Timer { Interval = 1000 };
            _timer.Tick += Timer_Tick;
        }

        private static string Setting(string name) => ConfigurationManager.AppSettings["Gzhy" + name] ?? string.Empty;
    }

    internal static class UploadSettings
    {
        /// <summary>A switch setting: "true" or "1" is on.</summary>
        public static bool IsOn(string value) => value != null && (value.Trim() == "1" || value.Trim().ToLower() == "true");
    }
}
