using System.Configuration;
using NLog;

namespace Weighing.Pribera
{
    /// <summary>
    /// The settings, logger and timer UpLoadHltwData's constructor sets up (the first commit declares
    /// them and never assigns them). The settings come from the program's appSettings under the
    /// fields' own names (HltwIP, HltwDiBangCheng, HltwLogin, HltwUserName, HltwPassword,
    /// HltwIsupdate, HltwIsOpen = true/1, ...); the timer ticks once a second (a pass every 60
    /// ticks, see Timer_HltwTick) once HltwStart enables it.
    /// </summary>
    public partial class UpLoadHltwData
    {
        private void Init()
        {
            HltwIP = Setting("HltwIP");
            HltwDiBangCheng = Setting("HltwDiBangCheng");
            HltwLogin = Setting("HltwLogin");
            HltwWBFName = Setting("HltwWBFName");
            HltwScalesOn = Setting("HltwScalesOn");
            HltwIsupdate = Setting("HltwIsupdate");
            HltwMN = Setting("HltwMN");
            HltwStationName = Setting("HltwStationName");
            HltwScaleCode = Setting("HltwScaleCode");
            HltwIsOpen = UploadSettings.IsOn(Setting("HltwIsOpen"));
            HltwClientId = Setting("HltwClientId");
            HltwRemark = Setting("HltwRemark");
            HltwUserName = Setting("HltwUserName");
            HltwPassword = Setting("HltwPassword");
            logger_hltw = LogManager.GetLogger("Hltw");
            timer = new System.Windows.Forms.Timer { Interval = 1000 };
            timer.Tick += Timer_HltwTick;
        }

        private static string Setting(string name) => ConfigurationManager.AppSettings[name] ?? string.Empty;
    }
}
