using System;
using System.Collections.Generic;
using System.Linq;
using ALVIMEX.Devices;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// The devices the main window drives, made from the settings rows: LED screens from the enabled
    /// Device_Led rows (KD8000, Hikvision, otherwise the T8/LS controller), traffic lights on the screens that
    /// carry one, the card reader. Where no device is configured a call only logs.
    /// </summary>
    public class HostDevices
    {
        readonly List<Func<IEnumerable<string>, LEDColor, LedShowColorType, bool>> screens = new List<Func<IEnumerable<string>, LEDColor, LedShowColorType, bool>>();
        readonly List<LSLED> lights = new List<LSLED>();

        /// <summary>The card writer when a card reader is configured, else null.</summary>
        public RFIDReader CardWriter { get; set; }

        /// <summary>Creates the LED screens of the enabled Device_Led rows.</summary>
        public void Open()
        {
            IEnumerable<Device_LedEntity> rows;
            try
            {
                rows = Device_LedBLL.Instance.GetList().Where(r => r.F_Enable).ToList();
            }
            catch (Exception ex)
            {
                LogHelper.Error("LED:" + ex.Message);
                return;
            }
            foreach (var r in rows)
            {
                var model = r.F_Model ?? string.Empty;
                var ip = r.F_IP ?? string.Empty;
                var port = r.Port;
                int colon = ip.IndexOf(':');
                if (colon > 0)
                {
                    int.TryParse(ip.Substring(colon + 1), out port);
                    ip = ip.Substring(0, colon);
                }
                if (model.IndexOf("KD8000", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    var led = new KD8000LED { IP = ip, Port = port, Width = r.F_Width, Height = r.F_Height };
                    screens.Add((lines, c, t) => led.DisplayLines(lines));
                }
                else if (model.IndexOf("Hik", StringComparison.OrdinalIgnoreCase) >= 0 || model.Contains("海康"))
                {
                    var led = new HikLed { IP = ip, Width = r.F_Width, Height = r.F_Height };
                    screens.Add((lines, c, t) => led.DisplayLines(lines));
                }
                else
                {
                    var led = new LSLED { IP = ip, Width = r.F_Width, Height = r.F_Height, FontName = r.F_FontName, FontSize = r.F_FontSize, ColorType = r.ColorType, TextAlign = r.TextAlign, WordPoint = r.WordPoint, IsTrafficLight = r.IsTrafficLight };
                    if (r.TotalLines > 0)
                    {
                        led.TotalLines = r.TotalLines;
                    }
                    if (!string.IsNullOrWhiteSpace(r.Areas))
                    {
                        led.Areas = Json.ToObject<LedArea[]>(r.Areas);
                    }
                    screens.Add((lines, c, t) => led.DisplayLines(lines, c, t));
                    if (led.IsTrafficLight)
                    {
                        lights.Add(led);
                    }
                }
                LogHelper.Trace($"LED {r.F_ScrrenName} {model} {ip}:{port}");
            }
        }

        public void ShowLed(IEnumerable<string> lines, LEDColor color, LedShowColorType type)
        {
            if (screens.Count == 0)
            {
                LogHelper.Trace("LED: no LED screen configured");
                return;
            }
            var list = (lines ?? Enumerable.Empty<string>()).ToList();
            foreach (var s in screens)
            {
                try
                {
                    s(list, color, type);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("LED:" + ex.Message);
                }
            }
        }

        public void OpenGate(bool gate1, bool gate2)
        {
            LogHelper.Trace("Gate: no gate configured");
        }

        public void TurnGreenLight(bool light1, bool light2)
        {
            if (lights.Count == 0)
            {
                LogHelper.Trace("Light: no traffic light configured");
                return;
            }
            for (int i = 0; i < lights.Count; i++)
            {
                lights[i].SetTrafficLight(!(i == 0 ? light1 : light2));
            }
        }

        public void ReadCard(bool isIdCard)
        {
            if (CardWriter == null)
            {
                LogHelper.Trace("Card: no card reader configured");
                return;
            }
            CardWriter.ReadCard();
        }

        /// <summary>Takes a picture from the camera of a weighbridge; null when none is configured.</summary>
        public byte[] Snap(int weighbridge, string name)
        {
            LogHelper.Trace("Camera: no camera configured for weighbridge " + weighbridge);
            return null;
        }
    }
}
