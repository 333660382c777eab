using NLog;

namespace Weighing.Pribera
{
    /// <summary>
    /// The settings and the heartbeat timer UpLoadRalvolinData's constructor sets up (the first
    /// commit declares them and never assigns them): addresses and authorization code of the
    /// 程投中心 interfaces, picture and video folders, lane number, log switches and the upload
    /// loggers; the timer ticks once a second (a heartbeat every 300 ticks, see OnTimedEvent).
    /// </summary>
    public partial class UpLoadRalvolinData
    {
        // Names the subclasses use for the same loggers, addresses and form field.
        protected Logger Log => gdLogger;
        protected Logger _log => gdLogger;
        protected Logger logger => gdLogger;
        protected Logger _uploadLoger => gdLogger;
        protected Logger _weighLoger => gdLogger;
        protected Logger _errorLog => gdErrLogger;
        protected Logger errorLogger => gdErrLogger;
        /// <summary>过磅数据接口</summary>
        protected string _zcWeightUrl => _gdurl;
        protected string url => _gdurl;
        protected string _complaintsUrl => _gdurl;
        /// <summary>出站数据接口</summary>
        protected string urlout => _czurl;
        protected string UP_EF_REQUEST_URL => _czurl;
        /// <summary>超限超载平台接口</summary>
        public static string _czRequestURL => SysOptions.Instance.CzUploadUrl;
        /// <summary>授权码字段名</summary>
        protected string metoAuthorizeIdNane = "authorizedId";
        /// <summary>进站抓拍图片所在子目录</summary>
        public static string _hspicNameTest = "\\00\\";

        private void Init()
        {
            _gdurl = Options.WeighingUrl;
            _czurl = Options.OutVehicleUrl;
            _aliveUrl = Options.SendHeartbeatUrl;
            _authorizeId = Options.ZCAuthorizeId;
            _picturePath = Options.PicturePath;
            _videoPath = Options.VideoPath;
            _efPictruePath = Options.EFPicturePath;
            _efVideoPath = Options.EFVideoPath;
            _laneNum = Options.LaneNum ?? string.Empty;
            _isWritePriberaLog = Options.IsWritePriberaLog;
            _isSave2Gdzc = Options.IsSavePicVideo2Gdzc;
            _zcReqTimeout = Options.ZcReqTimeout;
            gdLogger = LogManager.GetLogger("ytlog");
            gdErrLogger = LogManager.GetLogger("ytlog_error");
            timer = new System.Timers.Timer(1000) { AutoReset = true };
            timer.Elapsed += OnTimedEvent;
        }
    }
}
