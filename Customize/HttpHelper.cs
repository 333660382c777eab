/*
 * Wraps HttpWebRequest for GET, plain-text POST and multipart/form-data POST. Each method returns
 * the response body as a string, or null on failure, and logs errors through LogHelper.Error
 * instead of throwing. Every request method first sets ServicePointManager.SecurityProtocol, a
 * process-wide setting, before creating its request. The two multipart methods share one body
 * layout: text fields, then file parts, then a closing boundary, with the boundary built from
 * DateTime.Now.Ticks. PostFormData reads files from disk through LoadFileBytes, GetContentType and
 * ConvertContentType, while PostFormDataCore takes FormDataFile objects already in memory.
 * PostText alone hands back the error body for 400 and 500 replies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Weighing;

namespace Customize
{
    /// <summary>
    /// HTTP请求帮助类
    /// </summary>
    public static partial class HttpHelper
    {
        /// <summary>
        /// GET请求
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="header">请求头</param>
        /// <param name="encoding">编码格式，默认UTF8</param>
        /// <param name="timeout">超时时间（毫秒），500及以下无效</param>
        /// <returns>响应结果，失败返回null</returns>
        public static string Get(string url, Dictionary<string, string> header = null, Encoding encoding = null, int timeout = 0)
        {
            // Stays null when url is blank or whitespace, in which case no request is made, or
            // when any step below throws.
            string result = null;
            if (!string.IsNullOrWhiteSpace(url))
            {
                try
                {
                    // TLS 1.0/1.1/1.2 都开启（用于HTTPS请求）
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "GET";
                    // Values of 500 ms or less, including the default 0, leave the request's own
                    // default timeout in place.
                    if (timeout > 500)
                    {
                        request.Timeout = timeout;
                    }
                    // 添加请求头
                    if (header != null && header.Any())
                    {
                        foreach (var kvp in header)
                        {
                            // Headers are added exactly as given. A header the request refuses
                            // raises an exception, which the catch turns into a logged null
                            // result.
                            request.Headers.Add(kvp.Key, kvp.Value);
                        }
                    }
                    // The chosen encoding defaults to UTF-8 and is used to decode the response
                    // below.
                    if (encoding == null)
                    {
                        encoding = Encoding.UTF8;
                    }
                    // A non-success status makes GetResponse throw a WebException, so only a
                    // successful reply is ever read here.
                    using (StreamReader reader = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream(), encoding))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    // Closing the error response releases its connection. The error body itself is
                    // discarded, and the caller sees null.
                    WebException webEx = ex as WebException;
                    if (webEx != null && webEx.Response != null)
                    {
                        webEx.Response.Close();
                    }
                    LogHelper.Error("HTTP GET请求失败 [" + url + "]: " + ex.Message);
                }
            }
            return result;
        }
        /// <summary>
        /// GET请求（带参数字典）
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="dic">查询参数</param>
        /// <param name="header">请求头</param>
        /// <param name="encoding">编码格式</param>
        /// <param name="timeout">超时时间</param>
        /// <returns>响应结果，失败返回null</returns>
        public static string Get(string url, Dictionary<string, object> dic, Dictionary<string, string> header = null, Encoding encoding = null, int timeout = 0)
        {
            // Follows the same flow as the other Get, except that the URL is first extended with a
            // query string built from dic.
            string result = null;
            if (!string.IsNullOrWhiteSpace(url))
            {
                try
                {
                    // TLS 1.0/1.1/1.2 都开启（用于HTTPS请求）
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    // 拼接查询参数
                    StringBuilder sb = new StringBuilder();
                    sb.Append(url);
                    // dic is read without a null check, so a null dictionary throws inside the try
                    // and ends as a logged null result. An empty dictionary sends the URL
                    // unchanged, with no '?'.
                    if (dic.Count > 0)
                    {
                        sb.Append('?');
                        // num counts the pairs already appended, so '&' goes before every pair
                        // except the first.
                        int num = 0;
                        foreach (var kvp in dic)
                        {
                            if (num > 0) sb.Append('&');
                            // Keys are appended as written and values URL-encoded (UTF-8), so a
                            // value holding '&', '=' or spaces stays one value. Example: {a=1,
                            // b=x y} gives "url?a=1&b=x%20y".
                            sb.AppendFormat("{0}={1}", kvp.Key, Uri.EscapeDataString(Convert.ToString(kvp.Value)));
                            num++;
                        }
                    }

                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sb.ToString());
                    request.Method = "GET";
                    if (timeout > 500)
                    {
                        request.Timeout = timeout;
                    }
                    if (header != null && header.Any())
                    {
                        foreach (var kvp in header)
                        {
                            request.Headers.Add(kvp.Key, kvp.Value);
                        }
                    }
                    if (encoding == null)
                    {
                        encoding = Encoding.UTF8;
                    }
                    using (StreamReader reader = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream(), encoding))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    (ex as WebException)?.Response?.Close();
                    LogHelper.Error("HTTP GET请求失败 [" + url + "]: " + ex.Message);
                }
            }
            return result;
        }
        /// <summary>
        /// POST请求（文本内容）
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="text">POST内容</param>
        /// <param name="contentType">内容类型</param>
        /// <param name="headers">请求头</param>
        /// <param name="encoding">编码格式</param>
        /// <returns>响应结果；服务端返回400/500时为其响应内容，其他失败返回null</returns>
        public static string PostText(string url, string text, string contentType = null, Dictionary<string, string> headers = null, Encoding encoding = null)
        {
            // Unlike the Get methods, there is no blank-URL check here. A null or malformed url
            // fails in WebRequest.Create and is logged by the last catch.
            string result = null;
            try
            {
                // TLS 1.0/1.1/1.2 都开启（用于HTTPS请求）
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                // With no content type given, the body is labelled as a UTF-8 form post, even when
                // a different encoding is passed in.
                if (string.IsNullOrWhiteSpace(contentType))
                {
                    contentType = "application/x-www-form-urlencoded; charset=UTF-8";
                }
                request.ContentType = contentType;
                if (encoding == null)
                {
                    encoding = Encoding.UTF8;
                }
                // The encoding argument applies only to the request body. A null text throws here
                // and ends as a logged null result.
                byte[] bytes = encoding.GetBytes(text);
                // ContentLength comes from the encoded byte count, not the string length. For
                // example, three Chinese characters in UTF-8 make 9 bytes.
                request.ContentLength = bytes.Length;
                if (headers != null && headers.Count() > 0)
                {
                    foreach (var kvp in headers)
                    {
                        request.Headers.Add(kvp.Key, kvp.Value);
                    }
                }
                // The whole body is written before GetResponse is called, and the reply is read
                // while still inside the request stream's using block.
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(bytes, 0, bytes.Length);
                    // The reply is always decoded as UTF-8, whatever encoding was used for the
                    // body.
                    using (StreamReader reader = new StreamReader(((HttpWebResponse)request.GetResponse()).GetResponseStream(), Encoding.UTF8))
                    {
                        result = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException webEx)
            {
                // HTTP状态码非200的情况（如500、400），仍需读取响应体
                HttpWebResponse response = webEx.Response as HttpWebResponse;
                // A WebException with no response attached, such as a timeout or a refused
                // connection, leaves result null.
                if (response != null)
                {
                    try
                    {
                        string errorResult = null;
                        using (Stream errStream = response.GetResponseStream())
                        using (StreamReader errReader = new StreamReader(errStream, Encoding.UTF8))
                        {
                            errorResult = errReader.ReadToEnd();
                            LogHelper.Error(url + "返回: " + errorResult);
                        }
                        // Only 400 and 500 bodies are returned, so the caller can parse a server
                        // error message. A 404 or 403 body is logged, but result stays null.
                        if ((response != null && response.StatusCode == HttpStatusCode.InternalServerError) || (response != null && response.StatusCode == HttpStatusCode.BadRequest))
                        {
                            result = errorResult;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error(url + "响应读取失败: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("HTTP POST请求失败 [" + url + "]: " + ex.Message);
            }
            return result;
        }
        /// <summary>
        /// POST表单数据（文件从路径读取）
        /// </summary>
        /// <param name="url">请求URL</param>
        /// <param name="contents">表单文本字段</param>
        /// <param name="files">表单文件（字段名 => 文件路径）</param>
        /// <param name="header">请求头</param>
        /// <param name="encoding">编码格式</param>
        /// <param name="timeout">超时时间</param>
        /// <returns>响应结果，失败返回null</returns>
        public static string PostFormData(string url, Dictionary<string, string> contents, IEnumerable<KeyValuePair<string, string>> files, Dictionary<string, string> header = null, Encoding encoding = null, int timeout = 100000)
        {
            // Encoding is defaulted before the try because it also encodes every boundary and part
            // header written below.
            string result = null;
            if (encoding == null)
            {
                encoding = Encoding.UTF8;
            }
            HttpWebRequest webRequest;
            // 唯一分割线字符串（用于multipart/form-data）
            string stringKeyBoundary;
            List<string> stringList;
            Stream stream;
            try
            {
                // 生成唯一分割线："---------" + 时间刻度
                stringKeyBoundary = string.Format("---------{0}", DateTime.Now.Ticks);
                // Each part opens with "--" plus the boundary and CRLF, and the body ends with
                // "--", the boundary, "--" and CRLF. The Content-Type header carries the boundary
                // without the leading dashes.
                byte[] requestFileBoundary = encoding.GetBytes("--" + stringKeyBoundary + "\r\n");         // 文件开始分隔符
                byte[] endBoundary = encoding.GetBytes("--" + stringKeyBoundary + "--" + "\r\n");          // 表单结束分隔符
                string contentType = "Content-Disposition: form-data";                                      // 表单类型
                byte[] boundaryBytes = encoding.GetBytes("\r\n");                                           // 参数间换行符
                // TLS 1.0/1.1/1.2 都开启
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                webRequest = (HttpWebRequest)WebRequest.Create(url);
                webRequest.Method = "POST";
                webRequest.ContentType = "multipart/form-data; boundary=" + stringKeyBoundary;
                webRequest.Accept = "application/json";
                webRequest.KeepAlive = true;
                // With Expect100Continue off, the body is sent with the headers instead of waiting
                // for a 100 Continue reply.
                webRequest.ServicePoint.Expect100Continue = false;
                webRequest.UserAgent = "Eltetec API Http Client";
                if (header != null && header.Any())
                {
                    foreach (var kvp in header)
                    {
                        webRequest.Headers.Add(kvp.Key, kvp.Value);
                    }
                }
                // Unlike Get, the timeout is applied as given, defaulting to 100000 ms.
                webRequest.Timeout = timeout;

                // 文本字段内容
                stringList = new List<string>();

                // 写入请求体
                stream = webRequest.GetRequestStream();
                try
                {
                    // 1. 文本字段
                    if (contents != null && contents.Count > 0)
                    {
                        // Each field becomes a boundary line, a Content-Disposition line with its
                        // name, a blank line, and then the value with CRLF. All fields are joined
                        // and written in one call. Example with boundary B and {a="1"}:
                        // "--B\r\nContent-Disposition: form-data; name=\"a\"\r\n\r\n1\r\n".
                        foreach (KeyValuePair<string, string> keyValuePair in contents)
                        {
                            stringList.Add("--" + stringKeyBoundary + "\r\n");
                            stringList.Add(contentType + "; name=\"" + keyValuePair.Key + "\"\r\n\r\n");
                            stringList.Add(keyValuePair.Value + "\r\n");
                        }
                        string text = string.Join(string.Empty, stringList);
                        byte[] bytes = encoding.GetBytes(text);
                        stream.Write(bytes, 0, bytes.Length);
                    }
                    // 2. 文件字段
                    if (files != null && files.Count() > 0)
                    {
                        // A file whose bytes come back null or empty, such as an unreadable path,
                        // is skipped, and no part is written for it.
                        foreach (KeyValuePair<string, string> keyValuePair2 in files)
                        {
                            // 处理.webp格式：先解码为字节，再转为png格式
                            string fileName = Path.GetFileNameWithoutExtension(keyValuePair2.Value);
                            string extension = Path.GetExtension(keyValuePair2.Value);
                            // The type is taken from the path's extension. GetContentType gives
                            // image/png for .png, .jpg and .webp and application/octet-stream for
                            // anything else.
                            string str = GetContentType(Path.GetExtension(keyValuePair2.Value)) ?? "application/octet-stream";
                            byte[] array = LoadFileBytes(keyValuePair2.Value);
                            if (array != null && array.Length != 0)
                            {
                                stream.Write(requestFileBoundary, 0, requestFileBoundary.Length);
                                // The filename sent is the base name plus the converted extension.
                                // So "photo.webp" goes out as "photo.png", while "photo.jpg" keeps
                                // its name but is still typed image/png.
                                string partHeader = string.Concat(new string[]
                                {
                                    contentType,
                                    "; name=\"",
                                    keyValuePair2.Key,
                                    "\"; filename=\"",
                                    fileName,
                                    ConvertContentType(extension),
                                    "\"\r\n"
                                }) + "Content-Type: " + str + "\r\n\r\n";
                                byte[] bytes2 = encoding.GetBytes(partHeader);
                                stream.Write(bytes2, 0, bytes2.Length);
                                stream.Write(array, 0, array.Length);
                                // The CRLF after the data ends this part, so the next boundary or
                                // the closing boundary starts on its own line.
                                stream.Write(boundaryBytes, 0, boundaryBytes.Length);
                            }
                        }
                    }
                    // 3. 结束分隔符
                    stream.Write(endBoundary, 0, endBoundary.Length);

                    // 读取响应
                    using (StreamReader reader = new StreamReader(((HttpWebResponse)webRequest.GetResponse()).GetResponseStream(), Encoding.UTF8))
                    {
                        result = reader.ReadToEnd();
                    }
                }
                finally
                {
                    // The request stream is disposed whether writing or reading the response
                    // failed or not.
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("HTTP POST表单请求失败: " + ex.Message + " URL: " + url);
            }
            return result;
        }
        /// <summary>
        /// POST表单数据（带文件对象列表，支持从内存传入字节数据）
        /// </summary>
        public static string PostFormDataCore(string url, Dictionary<string, string> contents, IEnumerable<HttpHelper.FormDataFile> files, Dictionary<string, string> header = null, Encoding encoding = null, int timeout = 100000)
        {
            // Uses the same body layout as PostFormData, but file parts come from FormDataFile
            // objects instead of paths.
            bool flag = encoding == null;
            if (flag)
            {
                encoding = Encoding.UTF8;
            }
            List<byte> list = new List<byte>();
            string result = null;
            try
            {
                string boundary = string.Format("---------{0}", DateTime.Now.Ticks);
                byte[] fileBoundaryBytes = encoding.GetBytes("--" + boundary + "\r\n");
                byte[] endBoundaryBytes = encoding.GetBytes("--" + boundary + "--" + "\r\n");
                string keyValueBoundary = "Content-Disposition: form-data";
                byte[] lineBreakBytes = encoding.GetBytes("\r\n");
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "multipart/form-data; boundary=" + boundary;
                request.Accept = "application/json";
                request.KeepAlive = true;
                request.ServicePoint.Expect100Continue = false;
                request.UserAgent = "Eltetec API Http Client";
                if (header != null && header.Any<KeyValuePair<string, string>>())
                {
                    foreach (KeyValuePair<string, string> keyValuePair in header)
                    {
                        request.Headers.Add(keyValuePair.Key, keyValuePair.Value);
                    }
                }
                request.Timeout = timeout;
                List<string> sb = new List<string>();
                Stream stream = request.GetRequestStream();
                try
                {
                    if (contents != null && contents.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> keyValuePair2 in contents)
                        {
                            sb.Add("--" + boundary + "\r\n");
                            sb.Add(string.Concat(new string[]
                            {
                                keyValueBoundary,
                                "; name=\"",
                                keyValuePair2.Key,
                                "\"\r\n\r\n"
                            }));
                            sb.Add(keyValuePair2.Value + "\r\n");
                        }
                        string s = string.Join(string.Empty, sb);
                        byte[] bytes = encoding.GetBytes(s);
                        stream.Write(bytes, 0, bytes.Length);
                        list.AddRange(bytes);
                    }
                    if (files != null && files.Count<FormDataFile>() > 0)
                    {
                        foreach (FormDataFile keyValuePair3 in files)
                        {
                            // A null ContentType falls back to application/octet-stream; no type
                            // is inferred from FileName.
                            string text = keyValuePair3.ContentType ?? "application/octet-stream";
                            byte[] data = keyValuePair3.Data;
                            // An entry with null or empty Data produces no part at all, not even a
                            // boundary.
                            if (data != null && data.Length != 0)
                            {
                                stream.Write(fileBoundaryBytes, 0, fileBoundaryBytes.Length);
                                list.AddRange(fileBoundaryBytes);
                                string s2 = string.Concat(new string[]
                                {
                                    keyValueBoundary,
                                    "; name=\"",
                                    keyValuePair3.ParamName,
                                    "\"; filename=\"",
                                    keyValuePair3.FileName,
                                    "\"\r\n",
                                    "Content-Type: ",
                                    text,
                                    "\r\n\r\n"
                                });
                                byte[] bytes2 = encoding.GetBytes(s2);
                                stream.Write(bytes2, 0, bytes2.Length);
                                list.AddRange(bytes2);
                                stream.Write(data, 0, data.Length);
                                byte[] bytes3 = encoding.GetBytes(string.Format("(文件数据{0}字节)", data.Length));
                                list.AddRange(bytes3);
                                stream.Write(lineBreakBytes, 0, lineBreakBytes.Length);
                                list.AddRange(lineBreakBytes);
                            }
                        }
                    }
                    stream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
                    list.AddRange(endBoundaryBytes);
                    // The response is requested only after the closing boundary is written, so the
                    // server receives a complete body.
                    HttpWebResponse httpWebResponse = request.GetResponse() as HttpWebResponse;
                    using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                finally
                {
                    if (stream != null)
                    {
                        ((IDisposable)stream).Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("HTTP POST表单请求失败: " + ex.Message + " URL: " + url);
            }
            return result;
        }
        /// <summary>
        /// 转换图片格式（如.webp转.png）
        /// </summary>
        /// <param name="ext">文件扩展名</param>
        /// <returns>标准化的扩展名</returns>
        internal static string ConvertContentType(string ext)
        {
            // Only ".webp", in any letter case, changes, and it becomes ".png". Null, blank and
            // other extensions come back unchanged; for example ".WebP" gives ".png" and ".jpg"
            // gives ".jpg".
            string text = ext;
            bool flag = !string.IsNullOrWhiteSpace(ext);
            if (flag)
            {
                if (ext.ToLower() == ".webp")
                {
                    text = ".png";
                }
                else
                {
                    text = ext;
                }
            }
            return text;
        }
        /// <summary>
        /// 读取文件为字节数组
        /// 支持.webp格式自动转换为PNG格式
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <returns>字节数组，失败返回null</returns>
        internal static byte[] LoadFileBytes(string filePath)
        {
            // Returns null both for a blank path, which is not logged, and for any read or decode
            // failure, which is logged.
            byte[] result = null;
            try
            {
                bool flag = !string.IsNullOrWhiteSpace(filePath);
                if (flag)
                {
                    // .webp files, in any letter case, are handed to KDImage.DecodeToBytes instead
                    // of being read raw; all other files are read as stored on disk.
                    if (Path.GetExtension(filePath).ToLower() == ".webp")
                    {
                        result = KDImage.DecodeToBytes(filePath);
                    }
                    else
                    {
                        result = File.ReadAllBytes(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("文件'" + filePath + "'处理失败: " + ex.Message);
            }
            return result;
        }
        /// <summary>
        /// 根据文件扩展名返回MIME类型
        /// </summary>
        /// <param name="ext">文件扩展名</param>
        /// <returns>MIME类型字符串</returns>
        internal static string GetContentType(string ext)
        {
            // Starts at the fallback type, so blank and unrecognised extensions such as ".pdf"
            // return application/octet-stream.
            string result = "application/octet-stream";       // 默认二进制类型
            try
            {
                bool flag = !string.IsNullOrWhiteSpace(ext);
                if (flag)
                {
                    // Trimming and lowering let " .JPG " match the list below.
                    ext = ext.Trim().ToLower();
                    if (ext == ".png" || ext == ".jpg" || ext == ".webp")
                    {
                        result = "image/png";             // PNG/JPG/WebP 统一返回image/png
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// 表单文件数据包装类
        /// </summary>
        public class FormDataFile
        {
            /// <summary>表单字段名</summary>
            public string ParamName { get; set; }
            /// <summary>文件名</summary>
            public string FileName { get; set; }
            /// <summary>MIME类型</summary>
            public string ContentType { get; set; }
            /// <summary>文件字节数据</summary>
            public byte[] Data { get; set; }
        }
    }
}
