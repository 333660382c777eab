namespace Weighing.Pribera
{
    /// <summary>
    /// The settings UpLoadRalvolinData_SZ declares and never assigns (the first commit has no
    /// constructor): the same 程投中心 settings UpLoadRalvolinData reads — weighing, out-vehicle and
    /// heartbeat addresses, authorization code, entry and exit picture/video folders, lane number,
    /// request log switch and request timeout (minutes).
    /// </summary>
    public partial class UpLoadRalvolinData_SZ
    {
        public UpLoadRalvolinData_SZ()
        {
            UploadUrl = Options.WeighingUrl;
            UpLoadOutVehicleDataUrl = Options.OutVehicleUrl;
            HeartBeatUrl = Options.SendHeartbeatUrl;
            AuthorizeId = Options.ZCAuthorizeId;
            imageVideoAddress = Options.PicturePath;
            Fileaddressnew = Options.VideoPath;
            outImageAddress = Options.EFPicturePath;
            outVideoAddress = Options.EFVideoPath;
            LaneNoMark = Options.LaneNum ?? string.Empty;
            isWriteRequestDetailsLog = Options.IsWritePriberaLog;
            postWeighData_timeout = Options.ZcReqTimeout;
        }
    }
}
