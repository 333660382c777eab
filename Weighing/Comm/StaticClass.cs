using System;
using System.IO;
using System.Text;

namespace Weighing
{
    /// <summary>Small file and text helpers.</summary>
    public static class StaticClass
    {
        /// <summary>The file's bytes, or null when it is missing.</summary>
        public static byte[] FileToByte(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return null;
            return File.ReadAllBytes(path);
        }

        /// <summary>A picture file as Base64 text, read as it is stored (see <see cref="KDImage"/>).</summary>
        public static string KDToString(string path) => KDImage.DecodeToBase64(path);

        /// <summary>
        /// Text from a hex string ("E4B8AD" and the like; spaces and '-' allowed) in the named
        /// encoding; an unknown encoding name falls back to UTF-8. Null or odd-length input gives "".
        /// </summary>
        public static string UnHex(string hex, string charset)
        {
            if (string.IsNullOrEmpty(hex)) return string.Empty;
            hex = hex.Replace(" ", "").Replace("-", "");
            if (hex.Length % 2 != 0) return string.Empty;
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!byte.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out bytes[i]))
                    return string.Empty;
            }
            Encoding enc;
            try { enc = Encoding.GetEncoding(charset); }
            catch (Exception) { enc = Encoding.UTF8; }
            return enc.GetString(bytes);
        }
    }

    /// <summary>
    /// The program's picture files. They are read exactly as they are stored: no decoding of any
    /// stored format is done here.
    /// </summary>
    public static class KDImage
    {
        /// <summary>The stored bytes of the picture file, or null when it is missing.</summary>
        public static byte[] DecodeToBytes(string path) => StaticClass.FileToByte(path);

        /// <summary>The stored bytes as Base64 text, or "" when the file is missing.</summary>
        public static string DecodeToBase64(string path)
        {
            var bytes = DecodeToBytes(path);
            return bytes == null ? string.Empty : Convert.ToBase64String(bytes);
        }
    }
}
