using System;
using Weighing.BLL;
using Weighing.BLL.Payment;

namespace Weighing
{
    /// <summary>The services the code offers, each started when its option says so.</summary>
    public partial class MainForm
    {
        void StartServices()
        {
            var opt = SysOptions.Instance;
            Run("ApiHelper", () => ApiHelper.Instance.Start());
            if (opt.MqttEnable)
            {
                Run("MqttBuilder", () => MqttBuilder.Instance.Start());
            }
            if (opt.PaymentEnabled && !(opt.LastCheckIn ?? string.Empty).StartsWith(DateTime.Today.ToString("yyyy-MM-dd")))
            {
                Run("PayHelper", () => PayHelper.CheckIn());
            }
            Run("Maintenance", Maintenance.RunStartingTask);
            Run("Uploads", UploadServices.Start);
            Run("ChangePaperBLL", () => ChangePaperBLL.Instance.PaperAlarm += (s, e) => ShowMsg(string.Format(MultiLanguage.Instance.Trans("打印纸剩余 {0} 张"), e.RemainPapers)));
        }

        void StopServices()
        {
            Run("ApiHelper", () => ApiHelper.Instance.Stop());
            Run("Uploads", UploadServices.Stop);
        }

        static void Run(string name, Action start)
        {
            try
            {
                start();
                LogHelper.Trace(name + " started");
            }
            catch (Exception ex)
            {
                LogHelper.Error(name + " start failed: " + ex.Message);
            }
        }
    }
}
