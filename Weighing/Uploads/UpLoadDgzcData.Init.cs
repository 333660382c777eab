namespace Weighing.Pribera
{
    /// <summary>
    /// The settings and the timer UpLoadDgzcData's constructor sets up (the first commit declares
    /// them and never assigns them): the Dgzc* options (DgzcPictureURL: the picture upload path
    /// on the host, its "图片url"), the program's video folder and lane number; the timer ticks once a second (uploads every 60 ticks, connection check every
    /// 180, see _checkConnectTimer_Tick) once Start enables it.
    /// </summary>
    public partial class UpLoadDgzcData
    {
        private void Init()
        {
            _host = Options.DgzcHost;
            _vehiDataURL = Options.DgzcVehiDataURL;
            _loginRegisterURL = Options.DgzcLoginRegisterURL;
            _checkConnectURL = Options.DgzcCheckConnectURL;
            _heartbeatURL = Options.DgzcHeartbeatURL;
            _datapath = Options.DgzcDataPath;
            _siteCode = Options.DgzcSiteCode;
            _hostID = Options.DgzcHostID;
            _hostName = Options.DgzcHostName;
            _isOpen = Options.DgzcIsOpen;
            _localIP = Options.DgzcLocalIP;
            _picturePath = Options.DgzcPictureURL;
            _videoPath = Options.VideoPath;
            laneNum = Options.LaneNum;
            _checkConnectTimer = new System.Windows.Forms.Timer { Interval = 1000 };
            _checkConnectTimer.Tick += _checkConnectTimer_Tick;
        }
    }
}
