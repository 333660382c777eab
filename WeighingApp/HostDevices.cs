using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ALVIMEX.Devices;
using ArcSoft.Pro;
using Stubs.Devices;
using Weighing.BLL;
using Weighing.Devices;

namespace Weighing
{
    /// <summary>
    /// The devices the main window drives, as DeviceFactory makes them from the settings rows: LED screens
    /// (and the traffic lights on them), card readers, axle meters, IO modules (gates); the cameras of the
    /// WeighbridgeSetting rows; the face engine and camera under their options. Where no device is configured a call only logs.
    /// </summary>
    public class HostDevices : IDisposable
    {
        DeviceSet set = new DeviceSet();

        /// <summary>Raised with the card number a card reader read.</summary>
        public event Action<string> CardRead;

        /// <summary>The first card reader, or null.</summary>
        public RFIDReader CardWriter => set.CardReader;

        /// <summary>Creates and starts the devices of the enabled settings rows.</summary>
        public void Open()
        {
            set = DeviceFactory.Create();
            foreach (var r in set.CardReaders)
            {
                r.CardIDReceived += (s, e) => CardRead?.Invoke(e.CardID);
            }
            LogHelper.Trace($"设备: LED {set.Leds.Count}, 读卡器 {set.CardReaders.Count}, 轴重仪 {set.Axles.Count}, IO {set.IOModules.Count}");
            var opt = SysOptions.Instance;
            if (opt.FaceRecogEnabled)
            {
                var engine = ArcFacePro.Instance;
                engine.AppId = opt.FaceEngineAppId;
                engine.SdkKey = opt.FaceEngineSdkKey;
                engine.ActivateKey = opt.FaceEngineActivateKey;
                engine.IsFreeVersion = opt.FaceEngineFreeVersion;
                LogHelper.Trace("人脸引擎:" + engine.GetErrorText(engine.InitEngine()));
            }
            if (opt.FaceR_Enble)
            {
                var face = new QYFaceCamera { IP = opt.FaceR_MiddlewareIP, Port = opt.FaceR_MiddlewarePort, UserName = opt.FaceR_ClientID, Password = opt.FaceR_ClientSecret };
                if (face.Open())
                {
                    face.SetVerifyThreshold((byte)opt.FaceSimilarThreshold);
                }
            }
        }

        public void ShowLed(IEnumerable<string> lines, LEDColor color, LedShowColorType type)
        {
            if (set.Leds.Count == 0)
            {
                LogHelper.Trace("LED: no LED screen configured");
                return;
            }
            set.LedDisplayLines(lines, color, type);
        }

        /// <summary>Closes relay 1 (gate 1) and relay 2 (gate 2) of each IO module row.</summary>
        public void OpenGate(bool gate1, bool gate2)
        {
            if (set.IOModules.Count == 0)
            {
                LogHelper.Trace("Gate: no IO module configured");
                return;
            }
            foreach (var io in set.IOModules)
            {
                var sent = (!gate1 || io.SendData(IORelay.On(1))) & (!gate2 || io.SendData(IORelay.On(2)));
                LogHelper.Trace($"Gate: IO {io.DeviceName} {(sent ? "sent" : "not connected")}");
            }
        }

        /// <summary>Values of the last step shown (step 3 shows the ticket of step 2).</summary>
        IDictionary<string, string> stepValues = new Dictionary<string, string>();

        /// <summary>
        /// Shows the device_led rows' text of a weighing step filled with the record's values (null: those of the
        /// step before) and returns the values. The seeded step texts (Device_LedBLL.UseStrings) name the weights
        /// maozhong, piz, jingzhong and the amount total_price.
        /// </summary>
        public IDictionary<string, string> ShowStep(int step, IDictionary<string, object> record)
        {
            if (record != null)
            {
                var values = record.ToDictionary(kv => kv.Key, kv => Convert.ToString(kv.Value), StringComparer.OrdinalIgnoreCase);
                Func<string, string> value = key => values.TryGetValue(key, out var v) ? v : null;
                values["maozhong"] = value("gross_weight");
                values["piz"] = value("tare_weight");
                values["jingzhong"] = value("net_weight");
                values["total_price"] = value("money");
                stepValues = values;
            }
            set.LedDisplayStep(step, stepValues);
            return stepValues;
        }

        public void SetMeterWeight(string weight)
        {
            set.SetMeterWeight(weight);
        }

        /// <summary>The axle count an axle meter sent last (for the record's VehicleAxle), or null.</summary>
        public int? LastAxleNum => set.Axles.Select(a => a.LastAxleNum).FirstOrDefault(n => n != null);

        public void ResetAxles()
        {
            foreach (var axle in set.Axles)
            {
                axle.Reset();
            }
        }

        public void TurnGreenLight(bool light1, bool light2)
        {
            if (set.Leds.Count == 0)
            {
                LogHelper.Trace("Light: no traffic light configured");
                return;
            }
            set.TurnGreenLight(light1, light2);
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

        /// <summary>
        /// Takes a picture from the camera of a weighbridge (its WeighbridgeSetting row's CameraIp) and saves it as
        /// PicturePath/yyyy/yyyyMM/yyyyMMdd/&lt;name&gt;.jpg under each of the names (the picture readers look for
        /// different names), the first giving the folder; null when none is configured.
        /// </summary>
        public byte[] Snap(int weighbridge, params string[] names)
        {
            var camera = WeighbridgeSettingBLL.Instance.GetList().FirstOrDefault(w => w.Enable && w.WeighbridgeNum == weighbridge && !string.IsNullOrWhiteSpace(w.CameraIp));
            if (camera == null)
            {
                LogHelper.Trace("Camera: no camera configured for weighbridge " + weighbridge);
                return null;
            }
            var picture = CameraStandIn.Snap(camera.CameraIp, names[0]);
            var root = SysOptions.Instance.PicturePath;
            if (string.IsNullOrWhiteSpace(root))
            {
                LogHelper.Trace("Camera: PicturePath is not set, the picture is not saved");
                return picture;
            }
            var dir = Path.Combine(root, PictureManager.DateSerialToDirString(names[0]));
            Directory.CreateDirectory(dir);
            foreach (var name in names)
            {
                File.WriteAllBytes(Path.Combine(dir, name + ".jpg"), picture);
            }
            return picture;
        }

        public void Dispose()
        {
            set.Dispose();
        }
    }
}
