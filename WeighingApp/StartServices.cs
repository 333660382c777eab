/*
 * Starts and stops the main window's background services, each through Run so that a failing start
 * is logged and the later ones still start. StartServices reads SysOptions to decide which
 * optional services run; StopServices undoes the API, MQTT subscription and upload parts. MQTT
 * messages are handed to the UI thread before dispatch.
 */
using System;
using Weighing.BLL;
using Weighing.BLL.Payment;
using Weighing.Comm;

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
                // The handler is attached before Start so that no early message arrives unhandled.
                MqttBuilder.Instance.Received += OnMqttReceived;
                Run("MqttBuilder", () => MqttBuilder.Instance.Start());
            }
            // Check-in runs at most once a day: a LastCheckIn starting with today's yyyy-MM-dd
            // skips it, and null counts as empty, so check-in runs.
            if (opt.PaymentEnabled && !(opt.LastCheckIn ?? string.Empty).StartsWith(DateTime.Today.ToString("yyyy-MM-dd")))
            {
                Run("PayHelper", () => PayHelper.CheckIn());
            }
            Run("Maintenance", Maintenance.RunStartingTask);
            Run("Uploads", UploadServices.Start);
            Run("ChangePaperBLL", () => ChangePaperBLL.Instance.PaperAlarm += (s, e) =>
            {
                // The option is read on each alarm, so changing it needs no restart.
                if (opt.EnablePaperNotification)
                {
                    ShowMsg(string.Format(MultiLanguage.Instance.Trans("打印纸剩余 {0} 张"), e.RemainPapers));
                }
            });
        }

        void StopServices()
        {
            Run("ApiHelper", () => ApiHelper.Instance.Stop());
            MqttBuilder.Instance.Received -= OnMqttReceived;
            Run("Uploads", UploadServices.Stop);
        }

        /// <summary>A message of the subscribed topics: the screen topic carries a scanned payment code, a device topic goes to the plug-in.</summary>
        void OnMqttReceived(object sender, MessageArgs e)
        {
            if (e.Object is MqttMessage m)
            {
                Ui(() =>
                {
                    // Screen-topic payloads go to the QR handler; any other topic goes to the
                    // plug-in, and is dropped when customizer is null.
                    if (m.Topic.EndsWith("/D/screen"))
                    {
                        OnQRCodeReceived(m.Payload);
                    }
                    else
                    {
                        customizer?.HandleMqttMessage(m.Topic, m.Payload);
                    }
                });
            }
        }

        /// <summary>
        /// Catches every exception from start, so a single failing service never stops the callers'
        /// remaining steps.
        /// </summary>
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
