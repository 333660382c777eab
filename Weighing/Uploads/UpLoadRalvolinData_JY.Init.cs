using NLog;

namespace Weighing.Pribera
{
    /// <summary>
    /// The settings and loggers UpLoadRalvolinData_JY declares and never assigns: its own ids,
    /// cx-auth key and secret and over-limit rate (JY* options), and the 程投中心 settings
    /// UpLoadRalvolinData reads for the rest — entry and exit addresses, heartbeat address, entry
    /// and exit picture/video folders, the request log switch — and the upload loggers.
    /// </summary>
    public partial class UpLoadRalvolinData_JY
    {
        public UpLoadRalvolinData_JY()
        {
            Province = Options.JYProvince;
            Systemid = Options.JYSystemid;
            Siteid = Options.JYSiteid;
            cxAuthAppKey = Options.JYAuthAppKey;
            cxSecrectKey = Options.JYSecrectKey;
            SuperLimitRate = Options.JYSuperLimitRate;
            UploadUrl = Options.WeighingUrl;
            OutUploadUrl = Options.OutVehicleUrl;
            UploadUrl2 = Options.SendHeartbeatUrl;
            JYLoadImgPath = Options.PicturePath;
            JYLoadVideoPath = Options.VideoPath;
            JYLoadOutImgPath = Options.EFPicturePath;
            JYLoadOutVideoPath = Options.EFVideoPath;
            DebugMode = Options.IsWritePriberaLog;
            logger = LogManager.GetLogger("ytlog");
            errorLogger = LogManager.GetLogger("ytlog_error");
        }
    }
}
