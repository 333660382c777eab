using NLog;

namespace Weighing.Pribera
{
    /// <summary>
    /// The settings, logger and timer UpLoadGzhyData uses (the first commit declares them and never
    /// assigns them): the Gzhy* options; the timer ticks once a second (a pass every 60 ticks, see
    /// Timer_Tick) once GzhyStart enables it.
    /// </summary>
    public partial class UpLoadGzhyData
    {
        public UpLoadGzhyData()
        {
            _serverUrl = Options.GzhyServerUrl;
            _uploadPath = Options.GzhyUploadPath;
            _loginPath = Options.GzhyLoginPath;
            _userName = Options.GzhyUserName;
            _password = Options.GzhyPassword;
            _filterValue = Options.GzhyFilterValue;
            _appKey = Options.GzhyAppKey;
            _appSecret = Options.GzhyAppSecret;
            _clientId = Options.GzhyClientId;
            _isUpload = Options.GzhyIsUpload;
            _logger = LogManager.GetLogger("Gzhy");
            _timer = new System.Windows.Forms.Timer { Interval = 1000 };
            _timer.Tick += Timer_Tick;
        }
    }
}
