/*
 * Extension helpers that turn a boolean into a success/failure label and encode a string as
 * Base64.
 */
using System;
using System.Text;

namespace Customize
{
    public static class CommonExtentions
    {
        public static string SuccessMsg(this bool success)
        {
            return success == false ? "失败" : "成功";
        }

        public static string ToBase64(this string str, Encoding encoding)
        {
            // Null input yields null rather than an empty string.
            string base64 = null;
            if (str != null)
            {
                if (encoding == null)
                {
                    // A null encoding falls back to Encoding.Default.
                    encoding = System.Text.Encoding.Default;
                }
                base64 = Convert.ToBase64String(encoding.GetBytes(str));
            }
            return base64;
        }
    }
}
