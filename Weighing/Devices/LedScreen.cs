/*
 * Wraps one LED screen row. The constructor splits the address, picks a driver from the model text
 * and configures it, and the display methods dispatch on the driver's type. Step texts are
 * templates filled from a value dictionary and then split into lines. Traffic-light and
 * meter-weight calls reach only LSLED drivers; the other drivers ignore them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ALVIMEX.Devices;
using Weighing.Entity;

namespace Weighing.Devices
{
    /// <summary>
    /// 一块 LED 屏（Device_Led 一行）：按型号驱动 LSLED、HikLed 或 KD8000LED。
    /// </summary>
    public class LedScreen
    {
        public LedScreen(Device_LedEntity row)
        {
            Row = row;
            var model = row.F_Model ?? string.Empty;
            // F_IP 可写成 "ip:port"（T8 默认 192.168.0.100:5005），也可只写 IP、端口写在 Port 列。
            var ip = row.F_IP ?? string.Empty;
            var port = row.Port;
            var colon = ip.LastIndexOf(':');
            if (colon > 0 && int.TryParse(ip.Substring(colon + 1), out var p))
            {
                port = p;
                ip = ip.Substring(0, colon);
            }

            // KD8000 is tested before Hik, so a model text containing both uses KD8000LED. Any
            // other model text, including empty text, falls through to LSLED.
            if (model.IndexOf("KD8000", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                Driver = new KD8000LED { IP = ip, Port = port, Width = row.F_Width, Height = row.F_Height };
            }
            else if (model.IndexOf("Hik", StringComparison.OrdinalIgnoreCase) >= 0 || model.Contains("海康"))
            {
                var hik = new HikLed { IP = ip, Width = row.F_Width, Height = row.F_Height };
                if (!string.IsNullOrWhiteSpace(row.Encoding))
                    hik.Encoding = System.Text.Encoding.GetEncoding(row.Encoding);
                Driver = hik;
            }
            else
            {
                var ls = new LSLED
                {
                    IP = ip,
                    Width = row.F_Width,
                    Height = row.F_Height,
                    FontName = row.F_FontName,
                    FontSize = row.F_FontSize,
                    ColorType = row.ColorType,
                    TextAlign = row.TextAlign,
                    WordPoint = row.WordPoint,
                    IsTrafficLight = row.IsTrafficLight,
                };
                // A TotalLines of zero or less keeps LSLED's own default.
                if (row.TotalLines > 0) ls.TotalLines = row.TotalLines;
                if (!string.IsNullOrWhiteSpace(row.Areas))
                    ls.Areas = Json.ToObject<LedArea[]>(row.Areas);
                Driver = ls;
            }
        }

        public Device_LedEntity Row { get; }

        /// <summary>LSLED、HikLed 或 KD8000LED</summary>
        public object Driver { get; }

        public string Name => Row.F_ScrrenName;

        /// <summary>LSLED 交通灯方式（红绿灯区域）</summary>
        public bool IsTrafficLight => Driver is LSLED ls && ls.IsTrafficLight;

        /// <summary>
        /// 交通灯方式的 LSLED 屏：把 Areas 列的区域布局下发到控制器（启动时一次）。
        /// </summary>
        public void CreateAreas()
        {
            if (Driver is LSLED ls && ls.IsTrafficLight && ls.Areas?.Length > 0)
                ls.CreateCodeArea(ls.Areas);
        }

        public bool DisplayLines(IEnumerable<string> lines, LEDColor color = LEDColor.Red, LedShowColorType showColorType = LedShowColorType.各行颜色不同)
        {
            switch (Driver)
            {
                case LSLED ls: return ls.DisplayLines(lines, color, showColorType);
                case HikLed hik: return hik.DisplayLines(lines);
                case KD8000LED kd: return kd.DisplayLines(lines);
            }
            return false;
        }

        /// <summary>
        /// 第 step 步（1..3）的文本（F_StepNText），{字段} 换成 values 中的值，{time} 默认为当前时间。
        /// </summary>
        public IList<string> StepLines(int step, IDictionary<string, string> values)
        {
            // Any step other than 1, 2 or 3 gives empty text, which ends up as an empty list after
            // trimming.
            var text = step == 1 ? Row.F_Step1Text : step == 2 ? Row.F_Step2Text : step == 3 ? Row.F_Step3Text : null;
            // Both CRLF and LF separate lines. With StringSplitOptions.None, blank lines inside
            // the text are kept as empty lines.
            var lines = Fill(text ?? string.Empty, values).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
            // AppendLine 写入的文本以换行结束，末尾多出一个空行
            while (lines.Count > 0 && lines[lines.Count - 1].Length == 0) lines.RemoveAt(lines.Count - 1);
            return lines;
        }

        /// <summary>
        /// 模板文本中的 {字段} 换成 values 中的值，{time} 默认为当前时间（步骤文本和步骤语音共用）。
        /// </summary>
        public static string Fill(string text, IDictionary<string, string> values)
        {
            // time is added first, so a time entry in values overrides it. The dictionary ignores
            // key case, but the key keeps its first spelling. For example, values {"Time": "x"}
            // replaces only "{time}", because Replace compares case-sensitively.
            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) { { "time", DateTime.Now.ToString("yyyy-MM-dd HH:mm") } };
            if (values != null)
                foreach (var kv in values) dict[kv.Key] = kv.Value;
            foreach (var kv in dict)
                text = text.Replace("{" + kv.Key + "}", kv.Value ?? string.Empty);
            return text;
        }

        public bool DisplayStep(int step, IDictionary<string, string> values)
        {
            // The default arguments apply, so step text is always red with alternating row
            // colours.
            return DisplayLines(StepLines(step, values));
        }

        public void SetTrafficLight(bool isRed)
        {
            if (Driver is LSLED ls) ls.SetTrafficLight(isRed);
        }

        public void SetMeterWeight(string weight)
        {
            if (Driver is LSLED ls) ls.SetMeterWeight(weight);
        }
    }
}
