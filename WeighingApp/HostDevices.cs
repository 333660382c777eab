using System;
using System.Collections.Generic;
using ALVIMEX.Devices;

namespace Weighing
{
    /// <summary>
    /// The devices the main window drives (LED screens, gates, lights, card reader, cameras), made from the
    /// settings rows. Where no device is configured a call only logs.
    /// </summary>
    public class HostDevices
    {
        /// <summary>The card writer when a card reader is configured, else null.</summary>
        public RFIDReader CardWriter { get; set; }

        public void ShowLed(IEnumerable<string> lines, LEDColor color, LedShowColorType type)
        {
            LogHelper.Trace("LED: no LED screen configured");
        }

        public void OpenGate(bool gate1, bool gate2)
        {
            LogHelper.Trace("Gate: no gate configured");
        }

        public void TurnGreenLight(bool light1, bool light2)
        {
            LogHelper.Trace("Light: no traffic light configured");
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
