/*
 * Reads up to four weighbridge meters over serial ports and feeds each reading into a
 * StableDetector per weighbridge, whose stable and gone-down events drive the weighing flow. The
 * LED, voice, gate, traffic-light, card-reader and camera calls are thin wrappers that log a line
 * and pass on to HostDevices, which owns those devices. OpenDevices must run before readings
 * arrive, and CloseDevices releases the meters and HostDevices. The unit of the last reading that
 * carried one is shared by all weighbridges.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using ALVIMEX.Device;
using ALVIMEX.Devices;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>Weighbridge readings and the fan-out to LED, voice, gates, lights, PLC, card reader and cameras.</summary>
    public partial class MainForm
    {
        /// <summary>One meter reader and one stability state per weighbridge (Meter1…Meter4).</summary>
        readonly HostDevices hostDevices = new HostDevices();
        /// <summary>
        /// Index i holds the reader of comm_port device i + 1; an entry stays null when its port is
        /// missing, disabled or failed to open.
        /// </summary>
        readonly MeterReader[] meters = new MeterReader[4];
        readonly StableDetector[] bridges = Enumerable.Range(0, 4).Select(i => new StableDetector()).ToArray();
        string unit = "kg";

        /// <summary>Opens the meters the comm_port rows Meter1…Meter4 name (enabled ones), each parsed as its meter_list row describes.</summary>
        void OpenDevices()
        {
            var opt = SysOptions.Instance;
            // An unparseable or non-positive threshold comes out as 0 and falls back to 50 below;
            // for example GoUpcondition "abc" gives GoUpWeight 50.
            float.TryParse(opt.GoUpcondition, out var up);
            float.TryParse(opt.GoDowncondition, out var down);
            foreach (var b in bridges)
            {
                // StableSeconds is clamped to at least 0 and StableMinTimes to at least 1, so a
                // zero or negative option still leaves a working detector.
                b.StableSeconds = Math.Max(0, opt.StableTime);
                b.StableMinTimes = Math.Max(1, opt.StableMinTimes);
                b.GoUpWeight = up > 0 ? up : 50;
                b.GoDownWeight = down > 0 ? down : 50;
            }
            // Weighbridge 0's stable and gone-down events are wired here into the weighing flow.
            bridges[0].Stable += (s, w) => OnWeightStable(0, w);
            bridges[0].GoneDown += (s, e) => OnGoneDown(0);
            hostDevices.CardRead += id => Ui(() => OnCardReceived(id));
            // The card handler is attached before Open, so it is in place when Open hooks up the
            // card readers.
            hostDevices.Open();

            List<CommPortEntity> ports;
            try
            {
                ports = CommPortBLL.Instance.GetList().ToList();
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                // If the port list cannot be read, no meter is opened, but HostDevices is already
                // open.
                return;
            }
            for (int i = 0; i < meters.Length; i++)
            {
                var deviceId = (CommPortDeviceID)(i + 1);
                var id = deviceId.ToString();
                // A row matches by the enum name or by its number; for i = 0 the DeviceID must be
                // the name of value 1 or the text "1".
                var row = ports.FirstOrDefault(p => Convert.ToString(p.DeviceID) == id || Convert.ToString(p.DeviceID) == ((int)deviceId).ToString());
                if (row == null || !row.Enble)
                {
                    continue;
                }
                try
                {
                    // The comm_port row's Model names the meter_list row (by id or by model name).
                    var model = Convert.ToString(row.Model);
                    var meterRows = MeterListBLL.Instance.GetList().ToList();
                    var m = meterRows.FirstOrDefault(x => Convert.ToString(x.Id) == model || x.Model == model);
                    var reader = m != null
                        ? new MeterReader(m.frame, m.start, m.end, Convert.ToString(m.@decimal), Convert.ToString(m.dataorder), Convert.ToString(m.LeftStart), Convert.ToString(m.LeftCount), m.HexEnable)
                        : new MeterReader(row.frame, row.start, row.end, null, null, null, null, row.HexEnable);
                    // A copy of the counter is captured because a for loop shares one variable;
                    // without it every handler would see 4, the value after the loop, and
                    // OnMeterWeight would index past the four bridges.
                    int index = i;
                    reader.WeightChanged += (s, e) => OnMeterWeight(index, e);
                    reader.Open(row.ComName, ToInt(row.ComBaudrate), ToInt(row.ComDatabits), ToParity(row.ComParity), ToStopBits(row.ComStopbits));
                    meters[i] = reader;
                    LogHelper.Com($"{id} 打开 {row.ComName} {row.ComBaudrate} 仪表 {m?.Model}");
                }
                catch (Exception ex)
                {
                    // A port that fails to open is logged and reported, and the loop goes on with
                    // the next meter.
                    LogHelper.Error($"{id} 串口 {row.ComName} 打开失败:{ex.Message}");
                    ShowMsg($"{id} 串口 {row.ComName} 打开失败");
                }
            }
        }

        /// <summary>
        /// Null or non-numeric values give 0.
        /// </summary>
        static int ToInt(object o) => int.TryParse(Convert.ToString(o), out var n) ? n : 0;

        static Parity ToParity(string s)
        {
            // Enum names are matched ignoring case first, then the shorthands below; anything
            // else, including null, gives no parity.
            if (Enum.TryParse<Parity>(s, true, out var p)) return p;
            switch ((s ?? string.Empty).Trim().ToUpperInvariant())
            {
                case "O": case "奇": return Parity.Odd;
                case "E": case "偶": return Parity.Even;
                default: return Parity.None;
            }
        }

        static StopBits ToStopBits(string s)
        {
            // Only "2" and "1.5" change the default; empty, null or any other text gives one stop
            // bit.
            switch ((s ?? string.Empty).Trim())
            {
                case "2": return StopBits.Two;
                case "1.5": return StopBits.OnePointFive;
                default: return StopBits.One;
            }
        }

        void CloseDevices()
        {
            foreach (var m in meters)
            {
                // Null entries for meters never opened are skipped.
                m?.Dispose();
            }
            hostDevices.Dispose();
        }

        /// <summary>One reading from weighbridge index (the meter reader's event; tests call it with their readings).</summary>
        public void OnMeterWeight(int index, MeterWeightChangedArgs e)
        {
            // A reading without a unit keeps the last unit seen; the unit is one value for all
            // weighbridges.
            if (!string.IsNullOrWhiteSpace(e.Unit))
            {
                unit = e.Unit;
            }
            // index must be 0 to 3, as bridges has four entries; the getters below answer an
            // out-of-range index with null or an empty info instead.
            bridges[index].Add((float)e.Weight, DateTime.Now);
        }

        public double BridgeWeight => bridges[0].CurrentWeight;

        public string BridgeUnit => unit;

        public float? GetCurrentWeight(int index) => index >= 0 && index < bridges.Length ? bridges[index].CurrentWeight : (float?)null;

        public float? GetStableWeight(int index) => index >= 0 && index < bridges.Length ? bridges[index].StableWeight : null;

        public StableWeightInfo GetStableWeightInfo(int index) => index >= 0 && index < bridges.Length ? bridges[index].Info : new StableWeightInfo();

        #region LED, voice

        public bool LedDisplay(string text1, string text2 = "", string text3 = "", string text4 = "", int delay = 0)
        {
            // The four texts become four screen lines in red, and the result is always true.
            LedDisplay(new[] { text1, text2, text3, text4 }, delay);
            return true;
        }

        public void LedDisplay(IEnumerable<string> list, int delay = 0)
        {
            LedDisplayLines2(list, LEDColor.Red, ILedShowColorType);
        }

        public void LedDisplayLines(IEnumerable<string> lines, LEDColor color)
        {
            LedDisplayLines2(lines, color, ILedShowColorType);
        }

        public void LedDisplayLines2(IEnumerable<string> lines, LEDColor color, LedShowColorType ledShowColorType)
        {
            // The joined text is for the log only; the screen gets the lines themselves, and a
            // null list is logged as empty.
            var text = string.Join("|", lines ?? new string[0]);
            LogHelper.Trace($"LED[{color}]:{text}");
            hostDevices.ShowLed(lines, color, ledShowColorType);
        }

        /// <summary>
        /// The LED screens' text of a weighing step (1 first weigh, 2 second weigh, 3 leaving) filled with the record's
        /// values; with SpeakEnble the step's SpeakStr1..3 is spoken, filled the same way.
        /// </summary>
        void ShowStep(int step, IDictionary<string, object> record)
        {
            var values = hostDevices.ShowStep(step, record);
            var opt = SysOptions.Instance;
            // Steps 1 and 2 pick their own text; step 3 and any other number use SpeakStr3.
            var voice = step == 1 ? opt.SpeakStr1 : step == 2 ? opt.SpeakStr2 : opt.SpeakStr3;
            if (opt.SpeakEnable && !string.IsNullOrWhiteSpace(voice))
            {
                // The spoken text is filled with the same values the screen used, which include
                // the maozhong, piz, jingzhong and total_price aliases.
                Speak(Weighing.Devices.LedScreen.Fill(voice, values));
            }
        }

        public void LedSpeak(string msg)
        {
            LedDisplay(msg);
            Speak(msg);
        }

        public void Speak(string msg)
        {
            if (string.IsNullOrWhiteSpace(msg))
            {
                return;
            }
            LogHelper.Trace("语音:" + msg);
            // Speech errors are logged and not passed on to the caller.
            try
            {
                VoiceHelper.Instance.Speak(msg);
            }
            catch (Exception ex)
            {
                LogHelper.Error("语音:" + ex.Message);
            }
        }

        #endregion

        #region Gates, lights, PLC, card reader, cameras

        public DeviceDeltaPlcIn PlcSignalIn { get; set; }
        public DeviceDeltaPlcOut PlcSignalOut { get; set; }
        public RFIDReader CardWriter => hostDevices.CardWriter;

        public void OpenGate(bool openGate1, bool openGate2)
        {
            LogHelper.Trace($"开闸 1:{openGate1} 2:{openGate2}");
            hostDevices.OpenGate(openGate1, openGate2);
        }

        /// <summary>A plate received opens gate 1 (RecognitionPlateOpenGate), or both gates (OpenGateWithNoWeighing, the mode without a weighbridge house).</summary>
        void OpenGateOnPlate(string plate)
        {
            var opt = SysOptions.Instance;
            // A blank plate opens nothing; RecognitionPlateOpenGate alone opens gate 1, and
            // OpenGateWithNoWeighing opens both.
            if (!string.IsNullOrWhiteSpace(plate) && (opt.RecognitionPlateOpenGate || opt.OpenGateWithNoWeighing))
            {
                OpenGate(true, opt.OpenGateWithNoWeighing);
            }
        }

        public void ControlProcessGate(int step, int dir)
        {
            LogHelper.Trace($"流程道闸 步骤:{step} 方向:{dir}");
            // Direction 0 opens gate 1, direction 1 opens gate 2, and any other value opens
            // neither; the step is only logged.
            OpenGate(dir == 0, dir == 1);
        }

        public void TurnGreenLight(bool turnLight1Green, bool turnLigth2Green)
        {
            LogHelper.Trace($"红绿灯 1:{(turnLight1Green ? "绿" : "红")} 2:{(turnLigth2Green ? "绿" : "红")}");
            hostDevices.TurnGreenLight(turnLight1Green, turnLigth2Green);
        }

        public void TriggerIdCardReading(bool isIdCard)
        {
            LogHelper.Trace("触发读卡 身份证:" + isIdCard);
            hostDevices.ReadCard(isIdCard);
        }

        public void SnapByUsbCamera(string suffix)
        {
            LogHelper.Trace("USB摄像头抓拍:" + suffix);
            hostDevices.Snap(0, suffix);
        }

        /// <summary>
        /// Each weigh's picture is saved as &lt;serial&gt;_gross|tare_&lt;ticks&gt;.jpg for the weighing's picture lookup
        /// (/weight_information/GetPicture) and as &lt;serial&gt;.jpg, the last weigh's, for the plug-ins' (Customize.PictureManager).
        /// </summary>
        public void GetPicture(string carNumber, string sn, bool isGross, bool first, string tempTicks)
        {
            LogHelper.Trace($"抓拍 {carNumber} {sn} 毛重:{isGross} 首次:{first}");
            // For sn "A1", a gross weigh and tempTicks "123" the names are "A1_gross_123" and
            // "A1"; the first name sets the date folder, and an empty tempTicks drops the ticks
            // part.
            hostDevices.Snap(1, sn + "_" + (isGross ? "gross" : "tare") + (string.IsNullOrEmpty(tempTicks) ? string.Empty : "_" + tempTicks), sn);
        }

        /// <summary>The picture of a /api/weigh/weight weigh, saved as &lt;serial&gt;.jpg and &lt;serial&gt;_gross.jpg for the same two lookups.</summary>
        public byte[] CaptureByWeighbridge(int weighbridgeNum, string serialNumber, string carNumber)
        {
            LogHelper.Trace($"磅{weighbridgeNum}抓拍 {serialNumber} {carNumber}");
            // Returns the picture bytes, or null when that weighbridge has no enabled camera.
            return hostDevices.Snap(weighbridgeNum, serialNumber, serialNumber + "_gross");
        }

        #endregion
    }
}
