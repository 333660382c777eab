using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Customize
{
    /// <summary>
    /// The call shapes the plug-in classes use besides HttpHelper.cs's own signatures.
    /// </summary>
    public static partial class HttpHelper
    {
        /// <summary>
        /// POST 文本（默认内容类型）
        /// </summary>
        public static string PostText(string address, string body)
        {
            return PostText(address, body, null, null, null);
        }

        /// <summary>
        /// POST 文本，指定编码（默认内容类型）
        /// </summary>
        public static string PostText(string url, string text, Encoding encoding, Dictionary<string, string> headers = null)
        {
            return PostText(url, text, null, headers, encoding);
        }

        /// <summary>
        /// POST 表单（只有文本字段）
        /// </summary>
        public static string PostFormData(string url, Dictionary<string, string> contents)
        {
            return PostFormData(url, contents, null);
        }

        /// <summary>
        /// 对象的公共属性拼成查询串: name=value&amp;name2=value2 (values URL-encoded, nulls as empty).
        /// </summary>
        public static string ToHttpParamString(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return string.Join("&", obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Select(p => p.Name + "=" + Uri.EscapeDataString(Convert.ToString(p.GetValue(obj)) ?? string.Empty)));
        }
    }
}
