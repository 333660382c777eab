using System.Security.Cryptography;
using System.Text;

namespace Weighing.Comm
{
    /// <summary>MD5 digests of text.</summary>
    public static class Md5Helper
    {
        public static byte[] GetMD5Bytes(string text, Encoding encoding = null)
        {
            using (var md5 = MD5.Create())
                return md5.ComputeHash((encoding ?? Encoding.UTF8).GetBytes(text ?? string.Empty));
        }

        /// <summary>Lower-case hex digest of the text's bytes (UTF-8 unless given).</summary>
        public static string GetMD5String(string text, Encoding encoding = null)
        {
            var sb = new StringBuilder(32);
            foreach (var b in GetMD5Bytes(text, encoding))
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>Lower-case hex MD5 of the UTF-8 text.</summary>
        public static string Md5(string text) => GetMD5String(text, Encoding.UTF8);
    }
}
