using System;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Weighing
{
    /// <summary>
    /// Frames of the TCP IoT platforms (UpLoadCityIoTData, UpLoadHikIoTData): a record is sent as
    /// the hex text of its properties in declaration order, converted to bytes; replies are read
    /// back as hex text.
    /// </summary>
    public static class CityIoTHelper
    {
        /// <summary>The public instance properties of the record in declaration order.</summary>
        public static PropertyInfo[] GetPropertyInfoArray<T>(T model)
        {
            return model.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).OrderBy(p => p.MetadataToken).ToArray();
        }

        /// <summary>The property's value as text ("" for null).</summary>
        public static object GetPropertyValue<T>(PropertyInfo p, T model)
        {
            return Convert.ToString(p.GetValue(model, null)) ?? string.Empty;
        }

        /// <summary>Hex text ("0A1B…", spaces ignored; an odd length gets a trailing 0) to bytes.</summary>
        public static byte[] StrToHexByte(string hex)
        {
            hex = (hex ?? string.Empty).Replace(" ", string.Empty);
            if (hex.Length % 2 != 0) hex += "0";
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }

        /// <summary>The first length bytes as upper-case hex text.</summary>
        public static string ToHexString(byte[] bytes, int length)
        {
            var sb = new StringBuilder(length * 2);
            for (int i = 0; i < length && i < bytes.Length; i++) sb.Append(bytes[i].ToString("X2"));
            return sb.ToString();
        }
    }
}
