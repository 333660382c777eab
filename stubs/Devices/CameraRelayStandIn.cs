// Stand-in for the weighbridge camera (WeighbridgeSetting.CameraIp) and for the relay commands of the network IO
// module (ZqwlIOHelper): the first commit holds no camera driver and no relay command bytes, so the host takes both
// from here. A snapshot is a JPEG rendered with the camera's address, the time and the caption the host gives; a
// relay command is one text line, which the IO module stand-in (DeviceStandIn, DeviceProtocol.IO) records.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace Stubs.Devices
{
    public static class CameraStandIn
    {
        /// <summary>A snapshot of the camera at cameraIp, as JPEG bytes.</summary>
        public static byte[] Snap(string cameraIp, string caption)
        {
            using (var picture = new Bitmap(640, 360))
            using (var g = Graphics.FromImage(picture))
            using (var font = new Font(FontFamily.GenericSansSerif, 16))
            using (var jpeg = new MemoryStream())
            {
                g.Clear(Color.DimGray);
                g.DrawString($"{cameraIp}\n{DateTime.Now:yyyy-MM-dd HH:mm:ss}\n{caption}", font, Brushes.White, 10, 10);
                picture.Save(jpeg, ImageFormat.Jpeg);
                return jpeg.ToArray();
            }
        }
    }

    public static class IORelay
    {
        /// <summary>The command that closes relay n of the IO module (n from 1).</summary>
        public static byte[] On(int relay) => Encoding.ASCII.GetBytes($"relay {relay} on\r\n");
    }
}
