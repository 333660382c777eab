using System;
using System.Collections.Generic;
using System.Linq;
using ALVIMEX.Devices;
using Weighing.Devices;

namespace Weighing
{
    /// <summary>
    /// The devices the main window drives, as DeviceFactory makes them from the settings rows: LED screens
    /// (and the traffic lights on them), card readers. Where no device is configured a call only logs.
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

        public void OpenGate(bool gate1, bool gate2)
        {
            LogHelper.Trace("Gate: no gate configured");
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

        /// <summary>Takes a picture from the camera of a weighbridge; null when none is configured.</summary>
        public byte[] Snap(int weighbridge, string name)
        {
            LogHelper.Trace("Camera: no camera configured for weighbridge " + weighbridge);
            return null;
        }

        public void Dispose()
        {
            set.Dispose();
        }
    }
}
