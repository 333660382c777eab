/*
 * Renders text as a QR code bitmap of the requested size with ZXing. The text is encoded as UTF-8
 * so non-ASCII text survives, the margin is one module, and null is encoded as an empty string.
 */
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace Weighing.Comm
{
    /// <summary>
    /// 二维码图片 (ZXing.Net).
    /// </summary>
    public static class QRCodeHelper
    {
        /// <summary>
        /// 生成二维码图片
        /// </summary>
        public static Bitmap Make(string text, int width, int height)
        {
            var writer = new BarcodeWriter
            {
                Format = BarcodeFormat.QR_CODE,
                Options = new EncodingOptions { Width = width, Height = height, Margin = 1 }
            };
            writer.Options.Hints[EncodeHintType.CHARACTER_SET] = "UTF-8";
            return writer.Write(text ?? string.Empty);
        }
    }
}
