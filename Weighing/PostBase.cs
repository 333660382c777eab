/*
 * Provides a base class of blocking HTTP helpers built on HttpWebRequest, which derived classes
 * call to reach remote services. Each helper creates one request and, for https addresses, first
 * changes process-wide TLS settings. It then writes the body in one of three shapes: hand-built
 * multipart form data, key=value pairs, or JSON text. Finally it reads the whole response as UTF-8
 * and returns it as a string. Errors are caught and logged through LogHelper rather than thrown,
 * so callers always get a string or null back. Calls do not depend on each other, apart from the
 * ServicePointManager settings and the SysOptions singleton they share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Text;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// The value returned on failure differs per helper. The static multipart Post and PostData
    /// return null. Get, both PostHeaders, the byte-array Post, the public dictionary Post and the
    /// bodiless Post return an empty string. The JSON-string helpers return the exception message.
    /// Callers must therefore check for the value their overload uses.
    /// </summary>
    [Aop]
    public class PostBase : BaseResult
    {
        /// <summary>
        /// Shared configuration singleton; in this class it is read only by the string-dictionary
        /// Post, to decide whether to log the request parameters.
        /// </summary>
        protected readonly SysOptions Options = SysOptions.Instance;
        /// <summary>原始请求头（子类设定）</summary>
        protected string PostH { get; set; }
        public PostBase()
        {
        }
        /// <summary> 
        /// HTTP POST方式请求数据 支持带文件数据
        /// </summary>
        /// <param name="url">URL.</param>
        /// <param name="token">token</param>
        /// <param name="fileList">附件文件</param>
        /// <param name="dic">POST的数据</param>
        /// <returns></returns>
        protected static string Post(string url, string token, List<AlarmFileModel> fileList, Dictionary<string, object> dic)
        {
            // Builds a multipart/form-data body by hand: each dictionary entry becomes a text
            // part, each AlarmFileModel a file part, and a closing delimiter follows the last
            // part.
            string result = string.Empty;
            try
            {
                // The boundary is ten dashes followed by the current tick count in lowercase hex,
                // e.g. ticks 255 give "----------ff"; it only has to be unlikely to appear inside
                // the file bytes.
                string boundary = "----------" + DateTime.Now.Ticks.ToString("x");//分割符
                // Every part opens with "--" plus the boundary and a CRLF.
                byte[] boundarybytes = Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                // Despite its name, this holds the closing delimiter "--boundary--", written once
                // after the last part.
                byte[] beginboundarybytes = Encoding.GetEncoding("UTF-8").GetBytes("--" + boundary + "--");
                // Despite its name, this is only the CRLF that ends each file's bytes so the next
                // delimiter starts on its own line.
                byte[] endboundarybytes = Encoding.GetEncoding("UTF-8").GetBytes("\r\n");
                //创建request对象
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                if (!string.IsNullOrEmpty(token))
                {
                    // Addresses containing this path get the token in an Auth-Token header; any
                    // other address gets it in a header named token. Get and the token-taking Post
                    // overloads use the same rule.
                    if (url.Contains("Personnel/WeighingHuNan"))
                    {
                        httpWebRequest.Headers.Add("Auth-Token", token);
                    }
                    else
                    {
                        httpWebRequest.Headers.Add("token", token);
                    }
                }
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
                // KeepAlive lets the underlying connection be reused for later requests to the
                // same host.
                httpWebRequest.KeepAlive = true;
                // Supplies the current security context's default credentials if the server
                // challenges for authentication.
                httpWebRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
                Encoding encoding = Encoding.UTF8;
                // Each text part is its Content-Disposition line, a Content-Type line, a blank
                // line, the value's string form and a trailing CRLF.
                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\";\r\nContent-Type:multipart/form-data; charset=\"UTF-8\"\r\n\r\n{1}\r\n";
                // Opening the request stream starts the upload, so every header has to be set
                // before this call; setting one afterwards throws.
                using (var stream = httpWebRequest.GetRequestStream())
                {
                    if (dic != null)
                    {
                        // Parts follow the dictionary's enumeration order; a null value formats as
                        // an empty string.
                        foreach (string key in dic.Keys)
                        {
                            stream.Write(boundarybytes, 0, boundarybytes.Length);
                            string formitem = string.Format(formdataTemplate, key, dic[key]);
                            byte[] formitembytes = encoding.GetBytes(formitem);
                            stream.Write(formitembytes, 0, formitembytes.Length);
                        }
                    }
                    //form表单headertemplate
                    string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";
                    //循环写入附件文件
                    foreach (var file in fileList)
                    {
                        // fileList is enumerated without a null check, so a null list throws and
                        // the method returns null. Each file part is a delimiter, a header with
                        // field name, file name and content type, the raw bytes, then CRLF.
                        stream.Write(boundarybytes, 0, boundarybytes.Length);
                        string header = string.Format(headerTemplate, file.Name, file.FileName, file.ContentType);
                        byte[] headerbytes = encoding.GetBytes(header);
                        stream.Write(headerbytes, 0, headerbytes.Length);
                        // FileBytes is written whole; a null array throws and ends in the catch.
                        stream.Write(file.FileBytes, 0, file.FileBytes.Length);
                        stream.Write(endboundarybytes, 0, endboundarybytes.Length);
                    }
                    // The closing delimiter marks the end of the multipart body for the server.
                    stream.Write(beginboundarybytes, 0, beginboundarybytes.Length);
                }
                //请求服务器
                var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                //读取服务器返回值
                using (StreamReader httpStreamReader = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.UTF8))
                {
                    // The response is decoded as UTF-8 rather than by the charset in the response
                    // headers, though a byte order mark at the start of the body can still switch
                    // the decoder.
                    result = httpStreamReader.ReadToEnd();//如果有返回值可以进行读取
                }
                return result;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as null. This includes a non-success HTTP
                // status, which GetResponse raises as a WebException.
                LogHelper.Error("请求接口发生错误！", ex);
                return null;
            }
        }

        /// <summary>
        /// Uploads one file under the form field "file", after the dictionary fields. The file name
        /// sent is the value of the last key that contains "tradetype" in any letter case, or empty
        /// when no key matches. Returns the response text, or empty on failure.
        /// </summary>
        protected string Post(string url, byte[] file, Dictionary<string, object> dic)
        {
            string result = string.Empty;
            try
            {
                // For https addresses this changes the process-wide ServicePointManager. It sets
                // the allowed protocol set and a validation callback that accepts a certificate
                // only when there are no policy errors. These settings stay in force for every
                // later request in the process, not just this one.
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                //分割符
                string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
                //分割符
                byte[] boundarybytes = Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                // 结束符
                byte[] beginboundarybytes = Encoding.ASCII.GetBytes("--" + boundary + "--");
                //创建request对象
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
                httpWebRequest.KeepAlive = true;
                httpWebRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
                Encoding encoding = Encoding.UTF8;
                //form表单template
                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\";\r\nContent-Type:multipart/form-data; charset=\"UTF-8\"\r\n\r\n{1}\r\n";
                using (Stream stream = httpWebRequest.GetRequestStream())
                {
                    // Filled while the dictionary fields are written and used afterwards as the
                    // file part's filename.
                    string tradeType = string.Empty;
                    if (dic != null)
                    {
                        foreach (string key in dic.Keys)
                        {
                            stream.Write(boundarybytes, 0, boundarybytes.Length);
                            string formitem = string.Format(formdataTemplate, key, dic[key]);
                            byte[] formitembytes = encoding.GetBytes(formitem);
                            stream.Write(formitembytes, 0, formitembytes.Length);
                            // The match is case-insensitive and by substring, so "TradeType" and
                            // "tradeTypeCode" both match and a later match overwrites an earlier
                            // one. A null value here throws, and the method then returns empty.
                            if (key.ToLower().Contains("tradetype"))
                            {
                                tradeType = dic[key].ToString();
                            }
                        }
                    }
                    //form表单headertemplate
                    string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n\r\n";

                    // Unlike the static overload, the file part carries no Content-Type line.
                    stream.Write(boundarybytes, 0, boundarybytes.Length);
                    string header = string.Format(headerTemplate, "file", tradeType);
                    byte[] headerbytes = encoding.GetBytes(header);
                    stream.Write(headerbytes, 0, headerbytes.Length);
                    // file must be non-null; its bytes go out unchanged, followed by CRLF and the
                    // closing delimiter.
                    stream.Write(file, 0, file.Length);
                    byte[] lineBreakBytes = encoding.GetBytes("\r\n");
                    stream.Write(lineBreakBytes, 0, lineBreakBytes.Length);
                    // The closing delimiter is written without a trailing CRLF, as in the static
                    // overload.
                    stream.Write(beginboundarybytes, 0, beginboundarybytes.Length);
                    stream.Flush();
                }
                //请求服务器
                using (var httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    //读取服务器返回值
                    using (Stream stream = httpWebResponse.GetResponseStream())
                    {
                        using (StreamReader httpStreamReader = new StreamReader(stream, Encoding.UTF8))
                        {
                            result = httpStreamReader.ReadToEnd();//如果有返回值可以进行读取
                        }
                    }
                }
            }
            catch (WebException wex)
            {
                // Both catch blocks log the same message and leave result as the empty string.
                LogHelper.Error("請求遠程接口發生錯誤！", wex);
            }
            catch (Exception ex)
            {
                LogHelper.Error("請求遠程接口發生錯誤！", ex);
            }
            return result;
        }

        /// <summary>
        /// Post提交数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="token"></param>
        /// <param name="dic"></param>
        /// <param name="WithJson">是否为json</param>
        /// <param name="jsonList"></param>
        /// <returns></returns>
        public string Post(string url, string token, Dictionary<string, object> dic, bool WithJson, bool jsonList)
        {
            string result = string.Empty;
            // Holds the JSON body text so the catch blocks can log it. It stays null if failure
            // comes before the body is built, and is empty for form bodies.
            string sUrlAppend = null;
            try
            {
                // Same process-wide TLS setup as in the byte-array Post.
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                if (!string.IsNullOrEmpty(token))
                {
                    // Unlike the other token-taking helpers, this one always uses the header name
                    // token, whatever the URL.
                    httpWebRequest.Headers.Add("token", token);
                }
                httpWebRequest.Method = "POST";
                if (WithJson == true)
                {
                    httpWebRequest.ContentType = "application/json";
                }
                else
                {
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";//配置请参数参数类型
                }

                // Builds either a flat JSON object's members or key=value pairs; num tells whether
                // a separator is needed before the next entry.
                StringBuilder stringBuilder = new StringBuilder();
                int num = 0;
                if (dic != null)
                {
                    foreach (KeyValuePair<string, object> item in dic)
                    {
                        if (num > 0)
                        {
                            if (WithJson == true)
                            {
                                stringBuilder.Append(",");
                            }
                            else
                            {
                                stringBuilder.Append("&");
                            }
                        }
                        if (WithJson == true)
                        {
                            // Every value is written as its ToString text between double quotes,
                            // so {id: 5, name: a} becomes "id":"5","name":"a" and numbers arrive
                            // as strings.
                            stringBuilder.AppendFormat("\"{0}\":\"{1}\"", item.Key, item.Value);
                        }
                        else
                        {
                            // Keys and values are appended in their plain string form, joined by
                            // '&', e.g. a=1&b=2.
                            stringBuilder.AppendFormat("{0}={1}", item.Key, item.Value);
                        }
                        num++;
                    }
                }

                byte[] bytes;
                if (WithJson == true)
                {
                    // An empty dictionary sends an empty body rather than {}. With jsonList the
                    // object is wrapped in an array, e.g. [{"id":"5"}].
                    if (!string.IsNullOrEmpty(stringBuilder.ToString()))
                    {
                        sUrlAppend = "{" + stringBuilder.ToString() + "}";
                        if (jsonList == true)
                        {
                            sUrlAppend = "[" + sUrlAppend + "]";
                        }
                    }
                    else
                    {
                        sUrlAppend = string.Empty;
                    }
                    bytes = Encoding.UTF8.GetBytes(sUrlAppend);
                }
                else
                {
                    // For form bodies sUrlAppend stays empty, so failure logs show only the
                    // message and URL.
                    sUrlAppend = string.Empty;
                    bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                }
                // ContentLength must be set before the request stream is opened and must be the
                // UTF-8 byte count, not the character count: one CJK character counts as three
                // bytes.
                httpWebRequest.ContentLength = bytes.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                // Closing the stream completes the upload before the response is requested.
                requestStream.Close();

                using (Stream responseStream = ((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
            }
            catch (WebException ex)
            {
                // Logs the message, URL and JSON body on one line; both catches behave the same
                // and return empty.
                LogHelper.Error("请求遠程接口发生错误notifyUrl:" + ex.Message + "|" + url + "|" + sUrlAppend);
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求遠程接口发生错误notifyUrl:" + ex.Message + "|" + url + "|" + sUrlAppend);
            }
            return result;
        }

        /// <summary>
        /// Sends a GET with the dictionary turned into a query string appended to the URL. It logs
        /// the final URL and the response at debug level and returns the response text, or empty on
        /// failure.
        /// </summary>
        protected string Get(string url, string token, Dictionary<string, object> dic)
        {
            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }

                StringBuilder stringBuilder = new StringBuilder();
                int num = 0;
                if (dic != null)
                {
                    foreach (KeyValuePair<string, object> item in dic)
                    {
                        if (num > 0)
                        {
                            stringBuilder.Append('&');
                        }
                        // Keys and values are inserted in their plain string form, so they have to
                        // arrive already escaped for use in a URL.
                        stringBuilder.AppendFormat("{0}={1}", item.Key, item.Value);
                        num++;
                    }
                }
                string separator = "?";
                if (url.Contains("?"))
                {
                    separator = "&";
                }
                url = string.Format("{0}{1}{2}", url, separator, stringBuilder.ToString());

                LogHelper.Debug($"请求地址:{url}");

                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                if (!string.IsNullOrEmpty(token))
                {
                    // The header is chosen from the URL after the query has been appended, so a
                    // parameter value containing this path also selects Auth-Token.
                    if (url.Contains("Personnel/WeighingHuNan"))
                    {
                        httpWebRequest.Headers.Add("Auth-Token", token);
                    }
                    else
                    {
                        httpWebRequest.Headers.Add("token", token);
                    }
                }
                httpWebRequest.Method = "GET";
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = httpWebResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            result = streamReader.ReadToEnd();
                            LogHelper.Debug("返回信息：" + result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求GET接口发生错误！", ex);
            }
            return result;
        }

        /// <summary>
        /// 带请求头的Post提交数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dicHeaders"></param>
        /// <param name="dic"></param>
        /// <param name="WithJson">是否为json</param>
        /// <param name="jsonList"></param>
        /// <param name="timeOutMin"></param>
        /// <returns></returns>
        protected string PostHeaders(string url, Dictionary<string, string> dicHeaders, Dictionary<string, object> dic, bool WithJson, bool jsonList, int timeOutMin = 2)
        {
            // Builds the body the same way as the public dictionary Post. Differences: every
            // header comes from dicHeaders, the connection is neither proxied nor kept alive, and
            // a timeout applies.
            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                // dicHeaders is enumerated without a null check. A null dictionary, or a header
                // that WebHeaderCollection refuses to add directly, throws, and the method returns
                // empty.
                foreach (var item in dicHeaders)
                {
                    httpWebRequest.Headers.Add(item.Key, item.Value);
                }
                httpWebRequest.Method = "POST";
                // A null Proxy connects directly without proxy detection. KeepAlive false closes
                // the connection after the response. Turning off Expect100Continue sends the body
                // at once instead of waiting for a 100 Continue reply.
                httpWebRequest.Proxy = null;
                httpWebRequest.KeepAlive = false;
                httpWebRequest.ServicePoint.Expect100Continue = false;
                if (WithJson == true)
                {
                    httpWebRequest.ContentType = "application/json";
                }
                else
                {
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";//配置请参数参数类型
                }
                // The timeout is in milliseconds: the default of 2 minutes gives 1000*60*2 =
                // 120000. A negative timeOutMin makes the setter throw, which ends in the catch.
                httpWebRequest.Timeout = 1000 * 60 * timeOutMin;

                StringBuilder stringBuilder = new StringBuilder();
                int num = 0;
                if (dic != null)
                {
                    foreach (KeyValuePair<string, object> item in dic)
                    {
                        if (num > 0)
                        {
                            if (WithJson == true)
                            {
                                stringBuilder.Append(",");
                            }
                            else
                            {
                                stringBuilder.Append("&");
                            }
                        }
                        if (WithJson == true)
                        {
                            stringBuilder.AppendFormat("\"{0}\":\"{1}\"", item.Key, item.Value);
                        }
                        else
                        {
                            stringBuilder.AppendFormat("{0}={1}", item.Key, item.Value);
                        }
                        num++;
                    }
                }

                string sUrlAppend = "";
                byte[] bytes;
                // Same JSON or form choice as the public overload: with WithJson an empty
                // dictionary yields an empty body, and jsonList wraps the object in square
                // brackets.
                if (WithJson == true)
                {
                    if (!string.IsNullOrEmpty(stringBuilder.ToString()))
                    {
                        sUrlAppend = "{" + stringBuilder.ToString() + "}";
                        if (jsonList == true)
                        {
                            sUrlAppend = "[" + sUrlAppend + "]";
                        }
                    }
                    else
                    {
                        sUrlAppend = string.Empty;
                    }
                    bytes = Encoding.UTF8.GetBytes(sUrlAppend);
                }
                else
                {
                    sUrlAppend = string.Empty;
                    bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                }
                // The byte count, not the string length, goes into ContentLength, set before the
                // stream is opened.
                httpWebRequest.ContentLength = bytes.Length;
                Stream requestStream = httpWebRequest.GetRequestStream();
                requestStream.Write(bytes, 0, bytes.Length);
                requestStream.Close();
                using (Stream responseStream = ((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求遠程接口发生错误！", ex);
                return result;
            }
        }
        /// <summary>
        /// 带请求头的Post提交json数据
        /// </summary>
        /// <param name="url"></param>
        /// <param name="header"></param>
        /// <param name="strJson"></param>
        /// <param name="timeOutMin"></param>
        /// <returns></returns>
        protected string PostHeaders(string url, Dictionary<string, string> header, string strJson, int timeOutMin = 2)
        {
            // Sends caller-supplied JSON text as it is, with custom headers, no proxy, no
            // keep-alive and a timeout in minutes. Returns the response or empty on failure.
            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                foreach (var kv in header)
                {
                    httpWebRequest.Headers.Add(kv.Key, kv.Value);
                }

                httpWebRequest.Method = "POST";
                httpWebRequest.Proxy = null;
                httpWebRequest.KeepAlive = false;
                httpWebRequest.ServicePoint.Expect100Continue = false;

                // Unlike the dictionary overload, this Content-Type names the UTF-8 charset
                // explicitly.
                httpWebRequest.ContentType = "application/json; charset=utf-8";
                httpWebRequest.Timeout = 1000 * 60 * timeOutMin;

                // The text is not parsed or checked as JSON; a null strJson throws here and the
                // method returns empty.
                byte[] bytes = Encoding.UTF8.GetBytes(strJson);
                httpWebRequest.ContentLength = bytes.Length;
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
                using (Stream responseStream = ((HttpWebResponse)httpWebRequest.GetResponse()).GetResponseStream())
                {
                    using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求遠程接口发生错误！", ex);
                return result;
            }
        }

        /// <summary>
        /// url地址无参数访问
        /// </summary>
        /// <param name="url">请求的url</param>
        /// <param name="token">请求的token</param>
        /// <param name="WithJson">请求的数据格式是否是json</param>
        /// <param name="isPost">true=post false=get</param>
        /// <returns></returns>
        protected string Post(string url, string token, bool WithJson, bool isPost = true)
        {
            // Sends a request without a body: WithJson only sets the Content-Type header, and
            // isPost picks POST or GET.
            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                if (isPost == true)
                {
                    httpWebRequest.Method = "POST";
                }
                else
                {
                    httpWebRequest.Method = "GET";
                }
                if (!string.IsNullOrEmpty(token))
                {
                    // Same token-header rule as in the static multipart Post.
                    if (url.Contains("Personnel/WeighingHuNan"))
                    {
                        httpWebRequest.Headers.Add("Auth-Token", token);
                    }
                    else
                    {
                        httpWebRequest.Headers.Add("token", token);
                    }
                }
                if (WithJson == true)
                {
                    httpWebRequest.ContentType = "application/json";
                }
                else
                {
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";//配置请参数参数类型
                }
                // No request stream is opened before GetResponse, so nothing is written as a body.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = httpWebResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            result = streamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求远程接口发生错误！", ex);
            }
            return result;
        }

        /// <summary>
        /// Post提交数据
        /// </summary>
        /// <param name="url">提交的地址</param>
        /// <param name="token">token</param>
        /// <param name="jsonData">内容类型为json格式</param>
        /// <param name="isPost">true=post false=get</param>
        /// <returns></returns>
        protected string Post(string url, string token, string jsonData, bool isPost = true)
        {
            // Sends jsonData as the body for POST only; for GET the bytes are computed but never
            // written. On failure the log includes the URL and the exception message is returned
            // instead of a response.
            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                if (isPost == true)
                {
                    httpWebRequest.Method = "POST";
                }
                else
                {
                    httpWebRequest.Method = "GET";
                }
                if (!string.IsNullOrEmpty(token))
                {
                    if (url.Contains("Personnel/WeighingHuNan"))
                    {
                        httpWebRequest.Headers.Add("Auth-Token", token);
                    }
                    else
                    {
                        httpWebRequest.Headers.Add("token", token);
                    }
                }
                httpWebRequest.ContentType = "application/json";
                // Encoding runs for GET as well, so a null jsonData fails for either method and
                // the exception message is returned.
                byte[] bytes = Encoding.UTF8.GetBytes(jsonData);
                if (isPost == true)
                {
                    // ContentLength is set only on the POST path, just before the request stream
                    // is opened.
                    httpWebRequest.ContentLength = bytes.Length;
                    using (Stream requestStream = httpWebRequest.GetRequestStream())
                    {
                        requestStream.Write(bytes, 0, bytes.Length);
                        requestStream.Flush();
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求远程接口发生错误！" + url + "|" + ex.Message, ex);
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Post提交数据
        /// </summary>
        /// <param name="url">请求的法人</param>
        /// <param name="jsonData">请求数据json格式</param>
        /// <param name="isPost">true=post false=get</param>
        /// <param name="WithJson">请求的数据格式是否为json</param>
        /// <returns></returns>
        protected string PostJson(string url, string jsonData, bool isPost = true, bool WithJson = true, int timeOutMin = 2)
        {
            // Like the token overload but without any auth header and with a timeout in minutes.
            // WithJson only switches the Content-Type; the body is always jsonData encoded as
            // UTF-8.
            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                if (isPost == true)
                {
                    httpWebRequest.Method = "POST";
                }
                else
                {
                    httpWebRequest.Method = "GET";
                }
                if (WithJson == true)
                {
                    httpWebRequest.ContentType = "application/json";
                }
                else
                {
                    httpWebRequest.ContentType = "application/x-www-form-urlencoded";//配置请参数参数类型
                }
                // Same minute-to-millisecond conversion as PostHeaders: the default of 2 gives
                // 120000 ms.
                httpWebRequest.Timeout = 1000 * 60 * timeOutMin;
                if (isPost == true)
                {
                    // Encoding happens only on the POST path here, so a GET call accepts a null
                    // jsonData.
                    byte[] bytes = Encoding.UTF8.GetBytes(jsonData);
                    httpWebRequest.ContentLength = bytes.Length;
                    using (Stream requestStream = httpWebRequest.GetRequestStream())
                    {
                        requestStream.Write(bytes, 0, bytes.Length);
                    }
                }

                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求远程接口发生错误！", ex);
                // Returns the exception message in place of a response, as the other JSON-string
                // helpers do.
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Post提交数据
        /// </summary>
        /// <param name="url">提交的地址</param>
        /// <param name="jsonData">内容类型为json格式</param>
        /// <param name="isPost">true=post false=get</param>
        /// <returns></returns>
        protected string Post(string url, string jsonData, bool isPost = true)
        {
            // result starts as null, but every path assigns it: either the response text or the
            // exception message.
            string result = null;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                if (isPost == true)
                {
                    httpWebRequest.Method = "POST";
                }
                else
                {
                    httpWebRequest.Method = "GET";
                }
                httpWebRequest.ContentType = "application/json";
                // As in the token overload, the bytes are built for GET too but written only for
                // POST.
                byte[] bytes = Encoding.UTF8.GetBytes(jsonData);
                if (isPost == true)
                {
                    httpWebRequest.ContentLength = bytes.Length;
                    using (Stream requestStream = httpWebRequest.GetRequestStream())
                    {
                        requestStream.Write(bytes, 0, bytes.Length);
                    }
                }
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求远程接口发生错误！", ex);
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// WEBPOST传输
        /// </summary>
        /// <param name="url">请求的地址</param>
        /// <param name="dic">请求数据</param>
        /// <param name="WithJson">是否是JOSON数据提交</param>
        /// <param name="timeOutMin">返回的时间</param>
        /// <param name="contentType">请求的类型</param>
        /// <returns></returns>
        protected string Post(string url, Dictionary<string, string> dic, bool WithJson, int timeOutMin = 2, string contentType = "application/x-www-form-urlencoded")
        {
            // Always posts the dictionary as key=value pairs joined by '&', whatever the
            // Content-Type. With WithJson the header says application/json, yet the body is still
            // pairs, not a JSON object.
            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                httpWebRequest.Proxy = null;
                httpWebRequest.Timeout = 1000 * 60 * timeOutMin;
                httpWebRequest.KeepAlive = false;
                httpWebRequest.ServicePoint.Expect100Continue = false;
                if (WithJson == true)
                {
                    httpWebRequest.ContentType = "application/json";
                }
                else
                {
                    httpWebRequest.ContentType = contentType;
                }

                StringBuilder stringBuilder = new StringBuilder();
                int num = 0;
                // dic is enumerated without a null check; a null dictionary ends in the general
                // catch, which returns the exception message.
                foreach (KeyValuePair<string, string> item in dic)
                {
                    if (num > 0)
                    {
                        stringBuilder.Append('&');
                    }
                    stringBuilder.AppendFormat("{0}={1}", item.Key, item.Value);
                    num++;
                }
                // The full parameter string is logged only when the IsWritePriberaBase64Log option
                // is set; the response below is always logged at debug level.
                if (Options.IsWritePriberaBase64Log)
                {
                    LogHelper.Debug("URL地址:" + url + "    参数" + stringBuilder.ToString());
                }
                byte[] bytes = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                httpWebRequest.ContentLength = bytes.Length;
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = httpWebResponse.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            result = streamReader.ReadToEnd();
                            LogHelper.Debug("URL地址:" + url + "    返回参数" + result);
                        }
                    }
                }
            }
            catch (WebException ex)
            {
                // The format string has a single placeholder, so only url appears in the message;
                // the exception goes in as the second argument.
                LogHelper.Error(string.Format("請求遠程服務器{0}發生錯誤！", url, ex), ex);
                // For HTTP error statuses, the server's error body is read and returned as the
                // result instead of an empty string. When there is no response, as with a timeout
                // or name-resolution failure, ex.Response is null. The inner catch then logs the
                // resulting exception and result stays empty.
                try
                {
                    using (Stream responseStream = ex.Response.GetResponseStream())
                    {
                        if (responseStream != null)
                        {
                            using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                            {
                                result = streamReader.ReadToEnd();
                                LogHelper.Error("响应结果:" + result);
                            }
                        }
                    }
                }
                catch (Exception exception1)
                {
                    LogHelper.Error("请求远程接口发生错误！", exception1);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("請求遠程服務器{0}發生錯誤！", url, ex), ex);
                // Failures that are not web errors, such as a null url or dic, return the
                // exception message.
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Post提交数据
        /// </summary>
        /// <param name="url">提交的地址</param>
        /// <param name="authorization">请求认证</param>
        /// <param name="jsonData">内容类型为json格式</param>
        /// <param name="userName">验证的用户名</param>
        /// <param name="passWord">验证的密码</param>
        /// <returns></returns>
        protected string Post(string url, string authorization, string jsonData, string userName, string passWord)
        {
            // Sends JSON carrying two kinds of credentials: an Authorization header sent with the
            // first request, and a NetworkCredential the framework answers a 401 challenge with.
            string result = string.Empty;
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                httpWebRequest.Method = "POST";
                if (!string.IsNullOrEmpty(authorization))
                {
                    // authorization is appended to "Basic " as given, so it has to be the Base64
                    // form of user:password already.
                    httpWebRequest.Headers.Add("Authorization", "Basic " + authorization);
                }
                httpWebRequest.ContentType = "application/json";
                byte[] bytes = Encoding.UTF8.GetBytes(jsonData);
                httpWebRequest.ContentLength = bytes.Length;
                // The NetworkCredential is built from userName and passWord as given and used only
                // if the server challenges.
                System.Net.NetworkCredential myNetworkCredential = new System.Net.NetworkCredential(userName, passWord);
                httpWebRequest.Credentials = myNetworkCredential;
                using (Stream requestStream = httpWebRequest.GetRequestStream())
                {
                    requestStream.Write(bytes, 0, bytes.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    using (Stream responseStream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(responseStream, Encoding.UTF8))
                        {
                            result = reader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求远程接口发生错误！", ex);
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Post提交数据
        /// </summary>
        /// <param name="url">提交的地址</param>
        /// <param name="body">提交的内容</param>
        /// <param name="token">token</param>
        /// <returns></returns>
        protected string PostData(string url, string body, string token = "")
        {
            // Posts body as JSON and returns the response text, or null on failure. The token
            // header and the charset in the Content-Type are both added only when a token is
            // given.
            try
            {
                if (url?.ToLower().StartsWith("https") == true)
                {
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Ssl3 | SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback((sender, certificate, chain, errors) => errors == SslPolicyErrors.None);
                }
                // A null body throws here, before any request is created, and the method returns
                // null.
                byte[] requestData = Encoding.UTF8.GetBytes(body);
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "POST";
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.Add("token", token);
                    request.ContentType = "application/json;charset=utf-8";
                }
                else
                {
                    request.ContentType = "application/json";
                }
                request.ContentLength = requestData.Length;

                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(requestData, 0, requestData.Length);
                }
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8))
                        {
                            // Returning from inside the using blocks still disposes the reader and
                            // both streams before the value reaches the caller.
                            return streamReader.ReadToEnd();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("请求远程接口发生错误！", ex);
                return null;
            }
        }
    }
}
