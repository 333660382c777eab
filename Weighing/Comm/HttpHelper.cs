/*
 * Sends GET and POST requests to the cloud platform and returns the reply body as text. Any
 * failure is logged and returned as an empty string. The form/JSON Post builds its body and adds
 * the token header, then shares Send with the raw-JSON Post. HttpGet and Send both pass extra
 * headers through AddHeaders and read the reply as UTF-8 with ReadResponse. A failed call and an
 * empty reply both give "", so callers see the same value for either.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Weighing.Comm
{
    /// <summary>
    /// HTTP calls of the cloud platform clients. Every call returns the reply body, or "" when the
    /// call fails (the failure is logged).
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>GET with optional extra headers.</summary>
        public static string HttpGet(string url, Dictionary<string, object> headers = null)
        {
            // GetResponse throws WebException for error HTTP statuses as well as network faults,
            // so a 404 or 500 also lands here and comes back as "".
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                AddHeaders(request, headers);
                return ReadResponse(request);
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求远程接口发生错误:" + ex.Message + "|" + url);
                return string.Empty;
            }
        }

        /// <summary>
        /// POST of the dictionary with the token in a "token" header (when given): as a form
        /// (key=value&amp;…, URL-encoded) or, withJson, as a JSON object; jsonList sends the
        /// object inside an array.
        /// </summary>
        public static string Post(string url, string token, Dictionary<string, object> dic, bool withJson, bool jsonList)
        {
            string body;
            if (withJson)
            {
                // A null dictionary is sent as {}; with jsonList the body becomes, for example,
                // [{"a":1}].
                var json = JsonConvert.SerializeObject(dic ?? new Dictionary<string, object>(), Json.DefaultConfig);
                body = jsonList ? "[" + json + "]" : json;
            }
            else
            {
                // Keys and values are percent-encoded after FormValue formats them, so {"a":"x
                // y","n":1.5} gives a=x%20y&n=1.5.
                body = string.Join("&", (dic ?? new Dictionary<string, object>())
                    .Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(FormValue(kv.Value))));
            }
            var headers = new Dictionary<string, object>();
            // With no token, no token header is sent at all, rather than an empty one.
            if (!string.IsNullOrEmpty(token)) headers["token"] = token;
            return Send(url, body, withJson ? "application/json" : "application/x-www-form-urlencoded", headers);
        }

        /// <summary>POST of a JSON text with the given headers.</summary>
        public static string Post(string url, string json, Dictionary<string, object> headers)
        {
            return Send(url, json ?? string.Empty, "application/json", headers);
        }

        /// <summary>
        /// The case order matters. string is checked before IEnumerable and DateTime before
        /// IFormattable, because each also matches the later case. Invariant formatting keeps 1.5
        /// as "1.5" under cultures that use a decimal comma.
        /// </summary>
        private static string FormValue(object value)
        {
            switch (value)
            {
                case null: return string.Empty;
                case string s: return s;
                case DateTime d: return d.ToString(Json.DefaultDateFormat);
                case IFormattable f: return f.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
                case System.Collections.IEnumerable _: return JsonConvert.SerializeObject(value, Json.DefaultConfig);
                default: return value.ToString();
            }
        }

        private static string Send(string url, string body, string contentType, Dictionary<string, object> headers)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                // The charset matches the Encoding.UTF8 bytes written below.
                request.ContentType = contentType + "; charset=utf-8";
                AddHeaders(request, headers);
                var bytes = Encoding.UTF8.GetBytes(body);
                // The length is the byte count, not the character count. Each Chinese character
                // takes three bytes in UTF-8.
                request.ContentLength = bytes.Length;
                using (var stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
                return ReadResponse(request);
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求远程接口发生错误:" + ex.Message + "|" + url);
                return string.Empty;
            }
        }

        private static void AddHeaders(HttpWebRequest request, Dictionary<string, object> headers)
        {
            if (headers == null) return;
            foreach (var kv in headers)
                request.Headers[kv.Key] = kv.Value?.ToString() ?? string.Empty;
        }

        private static string ReadResponse(HttpWebRequest request)
        {
            // The reply is decoded as UTF-8 whatever charset the server declares.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                return reader.ReadToEnd();
        }
    }
}
