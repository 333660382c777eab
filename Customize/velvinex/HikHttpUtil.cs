/*
 * Sends signed JSON POST requests to a gateway. The constructor fixes the host, port, scheme and
 * key pair. Post builds the URL and adds the key, the list of signed headers, the signature from
 * Sign and, when given, an access_token header; it then writes the body and returns the response
 * text read as UTF-8. Sign applies HMAC-SHA256, keyed by the secret, to a newline-joined string of
 * the method, Accept, Content-Type, the x-ca-key header and the path.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace Customize.velvinex
{
    /// <summary>
    /// 海康安全中心（Artemis 网关）HTTP 客户端：按 AppKey/AppSecret 对请求签名（HMAC-SHA256）后 POST JSON。
    /// </summary>
    public class HikHttpUtil
    {
        private const string Accept = "*/*";
        private const string ContentType = "application/json";

        private readonly string _ip;
        private readonly int _port;
        private readonly string _appKey;
        private readonly string _appSecret;
        private readonly bool _isHttps;

        public HikHttpUtil(string ip, int port, string appKey, string appSecret, bool isHttps)
        {
            _ip = ip;
            _port = port;
            _appKey = appKey;
            _appSecret = appSecret;
            _isHttps = isHttps;
        }

        /// <summary>
        /// POST 到网关路径 url（如 /artemis/api/...）。token 非空时放入 access_token 请求头。返回响应正文。
        /// </summary>
        public string Post(string url, string body = null, string token = null)
        {
            var uri = string.Format("{0}://{1}:{2}{3}", _isHttps ? "https" : "http", _ip, _port, url);
            var request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "POST";
            request.Accept = Accept;
            request.ContentType = ContentType;
            request.Timeout = 15000;
            // The signature covers only x-ca-key, as x-ca-signature-headers declares. The body and
            // token are not signed, and the path passed to Sign is the same url used in the
            // address.
            request.Headers["x-ca-key"] = _appKey ?? string.Empty;
            request.Headers["x-ca-signature-headers"] = "x-ca-key";
            request.Headers["x-ca-signature"] = Sign(url);
            if (!string.IsNullOrEmpty(token))
            {
                request.Headers["access_token"] = token;
            }
            // A null body is sent as an empty JSON object.
            var data = Encoding.UTF8.GetBytes(body ?? "{}");
            request.ContentLength = data.Length;
            using (var stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            // GetResponse throws WebException on error status codes, so error replies arrive as
            // exceptions rather than as returned text.
            using (var response = (HttpWebResponse)request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 待签名串：方法、Accept、Content-Type、参与签名的头、路径，以换行连接
        /// </summary>
        private string Sign(string url)
        {
            // Accept and Content-Type here must match the headers set in Post, or the signature
            // will not describe the request that is actually sent.
            var text = "POST\n" + Accept + "\n" + ContentType + "\n" + "x-ca-key:" + _appKey + "\n" + url;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(_appSecret ?? string.Empty)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }
    }
}
