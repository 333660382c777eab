using NLog;

namespace Weighing.Pribera
{
    /// <summary>
    /// The settings, logger and timer UpLoadHltwData's constructor sets up (the first commit declares
    /// them and never assigns them): the options named like its fields (HltwIP, HltwLogin, ...);
    /// the timer ticks once a second (a pass every 60 ticks, see Timer_HltwTick) once HltwStart
    /// enables it.
    /// </summary>
    public partial class UpLoadHltwData
    {
        private void Init()
        {
            HltwIP = Options.HltwIP;
            HltwDiBangCheng = Options.HltwDiBangCheng;
            HltwLogin = Options.HltwLogin;
            HltwWBFName = Options.HltwWBFName;
            HltwScalesOn = Options.HltwScalesOn;
            HltwIsupdate = Options.HltwIsupdate;
            HltwMN = Options.HltwMN;
            HltwStationName = Options.HltwStationName;
            HltwScaleCode = Options.HltwScaleCode;
            HltwIsOpen = Options.HltwIsOpen;
            HltwClientId = Options.HltwClientId;
            HltwRemark = Options.HltwRemark;
            HltwUserName = Options.HltwUserName;
            HltwPassword = Options.HltwPassword;
            logger_hltw = LogManager.GetLogger("Hltw");
            timer = new System.Windows.Forms.Timer { Interval = 1000 };
            timer.Tick += Timer_HltwTick;
        }
    }
}
