// Stand-in for the Aliyun OSS SDK (Aliyun.OSS, not served here): OssClient with PutObject (file and stream),
// GetObjectMetadata and GeneratePresignedUri, written over HttpWebRequest with the OSS header signature
// ("Authorization: OSS keyId:base64(hmac-sha1(secret, string-to-sign))") and the OSS query-string signature.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Aliyun.OSS.Common;

namespace Aliyun.OSS
{
    public enum SignHttpMethod
    {
        Get,
        Put,
        Post,
        Delete,
        Head
    }

    /// <summary>Object metadata: the standard headers plus user metadata (x-oss-meta-*).</summary>
    public class ObjectMetadata
    {
        public IDictionary<string, string> UserMetadata { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public IDictionary<string, object> HttpMetadata { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public string ContentType { get; set; }

        public long ContentLength { get; set; } = -1;

        public string ContentMd5 { get; set; }

        public string ETag { get; set; }

        public DateTime LastModified { get; set; }
    }

    public class PutObjectResult
    {
        public string ETag { get; set; }

        public string RequestId { get; set; }

        public HttpStatusCode HttpStatusCode { get; set; }
    }

    public class GeneratePresignedUriRequest
    {
        public GeneratePresignedUriRequest(string bucketName, string key, SignHttpMethod httpMethod)
        {
            BucketName = bucketName;
            Key = key;
            Method = httpMethod;
            Expiration = DateTime.Now.AddMinutes(15);
        }

        public string BucketName { get; set; }

        public string Key { get; set; }

        public SignHttpMethod Method { get; set; }

        public DateTime Expiration { get; set; }

        public string ContentType { get; set; }
    }

    public class OssClient
    {
        private readonly Uri _endpoint;
        private readonly string _accessKeyId;
        private readonly string _accessKeySecret;
        private readonly string _securityToken;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret)
            : this(endpoint, accessKeyId, accessKeySecret, null)
        {
        }

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            if (string.IsNullOrWhiteSpace(endpoint)) throw new ArgumentException("endpoint");
            if (!endpoint.Contains("://")) endpoint = "http://" + endpoint;
            _endpoint = new Uri(endpoint);
            _accessKeyId = accessKeyId ?? string.Empty;
            _accessKeySecret = accessKeySecret ?? string.Empty;
            _securityToken = string.IsNullOrEmpty(securityToken) ? null : securityToken;
        }

        public PutObjectResult PutObject(string bucketName, string key, string fileToUpload, ObjectMetadata metadata)
        {
            using (var stream = File.OpenRead(fileToUpload))
            {
                metadata = metadata ?? new ObjectMetadata();
                if (string.IsNullOrEmpty(metadata.ContentType))
                {
                    metadata.ContentType = MimeOf(fileToUpload);
                }
                return PutObject(bucketName, key, stream, metadata);
            }
        }

        public PutObjectResult PutObject(string bucketName, string key, Stream content, ObjectMetadata metadata)
        {
            CheckNames(bucketName, key);
            metadata = metadata ?? new ObjectMetadata();
            var contentType = string.IsNullOrEmpty(metadata.ContentType) ? MimeOf(key) : metadata.ContentType;
            var headers = OssHeaders(metadata);
            var request = CreateRequest("PUT", bucketName, key);
            request.ContentType = contentType;
            if (!string.IsNullOrEmpty(metadata.ContentMd5)) request.Headers["Content-MD5"] = metadata.ContentMd5;
            foreach (var h in headers) request.Headers[h.Key] = h.Value;
            Sign(request, "PUT", metadata.ContentMd5, contentType, headers, bucketName, key);
            var buffer = new MemoryStream();
            content.CopyTo(buffer);
            request.ContentLength = buffer.Length;
            using (var body = request.GetRequestStream())
            {
                buffer.Position = 0;
                buffer.CopyTo(body);
            }
            using (var response = Send(request))
            {
                return new PutObjectResult
                {
                    ETag = Unquote(response.Headers["ETag"]),
                    RequestId = response.Headers["x-oss-request-id"],
                    HttpStatusCode = response.StatusCode
                };
            }
        }

        public ObjectMetadata GetObjectMetadata(string bucketName, string key)
        {
            CheckNames(bucketName, key);
            var headers = OssHeaders(null);
            var request = CreateRequest("HEAD", bucketName, key);
            foreach (var h in headers) request.Headers[h.Key] = h.Value;
            Sign(request, "HEAD", null, null, headers, bucketName, key);
            using (var response = Send(request))
            {
                var meta = new ObjectMetadata
                {
                    ContentType = response.ContentType,
                    ContentLength = response.ContentLength,
                    ETag = Unquote(response.Headers["ETag"])
                };
                if (DateTime.TryParse(response.Headers["Last-Modified"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var lm))
                {
                    meta.LastModified = lm;
                }
                foreach (string name in response.Headers.AllKeys)
                {
                    if (name.StartsWith("x-oss-meta-", StringComparison.OrdinalIgnoreCase))
                        meta.UserMetadata[name.Substring(11)] = response.Headers[name];
                    else
                        meta.HttpMetadata[name] = response.Headers[name];
                }
                return meta;
            }
        }

        /// <summary>A URL that grants the given method on the object until Expiration, signed in the query string.</summary>
        public Uri GeneratePresignedUri(GeneratePresignedUriRequest request)
        {
            if (request == null) throw new ArgumentNullException(nameof(request));
            CheckNames(request.BucketName, request.Key);
            var expires = ((long)(request.Expiration.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds)
                .ToString(CultureInfo.InvariantCulture);
            var resource = "/" + request.BucketName + "/" + request.Key;
            if (_securityToken != null) resource += "?security-token=" + _securityToken;
            var toSign = request.Method.ToString().ToUpperInvariant() + "\n\n" + (request.ContentType ?? string.Empty) + "\n" + expires + "\n" + resource;
            var query = "Expires=" + expires
                        + "&OSSAccessKeyId=" + Uri.EscapeDataString(_accessKeyId)
                        + "&Signature=" + Uri.EscapeDataString(Hmac(toSign));
            if (_securityToken != null) query += "&security-token=" + Uri.EscapeDataString(_securityToken);
            return new Uri(ObjectUri(request.BucketName, request.Key) + "?" + query);
        }

        private static void CheckNames(string bucketName, string key)
        {
            // Only an empty bucket name is refused here, while the SDK also rejects bucket names
            // that break the OSS naming rules for length and allowed characters.
            if (string.IsNullOrEmpty(bucketName)) throw new ArgumentException("bucketName");
            if (string.IsNullOrEmpty(key) || key.StartsWith("/") || key.StartsWith("\\"))
                throw new ArgumentException("The object key is invalid: " + key, nameof(key));
        }

        private Dictionary<string, string> OssHeaders(ObjectMetadata metadata)
        {
            var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (_securityToken != null) headers["x-oss-security-token"] = _securityToken;
            if (metadata != null)
            {
                foreach (var kv in metadata.UserMetadata) headers["x-oss-meta-" + kv.Key] = kv.Value;
            }
            return headers;
        }

        /// <summary>Virtual-host style (bucket.host) for a host name; path style (host/bucket) for an IP address or localhost.</summary>
        private string ObjectUri(string bucketName, string key)
        {
            var path = string.Join("/", key.Split('/').Select(Uri.EscapeDataString));
            var host = _endpoint.Host;
            var port = _endpoint.IsDefaultPort ? string.Empty : ":" + _endpoint.Port;
            if (IPAddress.TryParse(host, out _) || host.Equals("localhost", StringComparison.OrdinalIgnoreCase))
            {
                return $"{_endpoint.Scheme}://{host}{port}/{bucketName}/{path}";
            }
            return $"{_endpoint.Scheme}://{bucketName}.{host}{port}/{path}";
        }

        private HttpWebRequest CreateRequest(string method, string bucketName, string key)
        {
            var request = (HttpWebRequest)WebRequest.Create(ObjectUri(bucketName, key));
            request.Method = method;
            request.Date = DateTime.UtcNow;
            request.Timeout = 60000;
            // A fixed user agent is sent, while the SDK sends its own user agent, which carries
            // its version and platform.
            request.UserAgent = "aliyun-sdk-dotnet-standin";
            return request;
        }

        private void Sign(HttpWebRequest request, string verb, string contentMd5, string contentType,
            IDictionary<string, string> ossHeaders, string bucketName, string key)
        {
            var date = request.Date.ToUniversalTime().ToString("r", CultureInfo.InvariantCulture);
            var canonicalHeaders = new StringBuilder();
            foreach (var h in ossHeaders.OrderBy(h => h.Key.ToLowerInvariant(), StringComparer.Ordinal))
            {
                canonicalHeaders.Append(h.Key.ToLowerInvariant()).Append(':').Append(h.Value.Trim()).Append('\n');
            }
            var toSign = verb + "\n" + (contentMd5 ?? string.Empty) + "\n" + (contentType ?? string.Empty) + "\n" + date + "\n"
                         + canonicalHeaders + "/" + bucketName + "/" + key;
            request.Headers["Authorization"] = "OSS " + _accessKeyId + ":" + Hmac(toSign);
        }

        private string Hmac(string text)
        {
            using (var hmac = new HMACSHA1(Encoding.UTF8.GetBytes(_accessKeySecret)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        private static HttpWebResponse Send(HttpWebRequest request)
        {
            try
            {
                // Each request is sent exactly once, and this stub never retries; the SDK retries
                // failed requests as its client configuration allows.
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response is HttpWebResponse response)
            {
                using (response)
                {
                    string body = string.Empty;
                    try
                    {
                        using (var reader = new StreamReader(response.GetResponseStream()))
                            body = reader.ReadToEnd();
                    }
                    catch (Exception)
                    {
                    }
                    throw OssException.FromResponse(response, body, e);
                }
            }
        }

        private static string Unquote(string etag)
        {
            return etag?.Trim('"');
        }

        private static string MimeOf(string name)
        {
            try
            {
                return System.Web.MimeMapping.GetMimeMapping(name ?? string.Empty);
            }
            catch (Exception)
            {
                return "application/octet-stream";
            }
        }
    }
}

namespace Aliyun.OSS.Common
{
    /// <summary>An error answer of the OSS service (the XML Error body: Code, Message, RequestId, HostId).</summary>
    public class OssException : Exception
    {
        public OssException(string message, Exception inner) : base(message, inner)
        {
        }

        public string ErrorCode { get; set; }

        public string RequestId { get; set; }

        public string HostId { get; set; }

        public HttpStatusCode StatusCode { get; set; }

        internal static OssException FromResponse(HttpWebResponse response, string body, Exception inner)
        {
            string Tag(string name)
            {
                var start = body.IndexOf("<" + name + ">", StringComparison.Ordinal);
                if (start < 0) return null;
                start += name.Length + 2;
                var end = body.IndexOf("</" + name + ">", start, StringComparison.Ordinal);
                return end < 0 ? null : body.Substring(start, end - start);
            }

            var code = Tag("Code") ?? (response.StatusCode == HttpStatusCode.NotFound ? "NoSuchKey" : response.StatusCode.ToString());
            var message = Tag("Message") ?? response.StatusDescription;
            return new OssException(message, inner)
            {
                ErrorCode = code,
                RequestId = Tag("RequestId") ?? response.Headers["x-oss-request-id"],
                HostId = Tag("HostId"),
                StatusCode = response.StatusCode
            };
        }
    }
}
