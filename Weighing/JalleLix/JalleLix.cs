/*
 * Client for a remote weighing platform's open API over HTTP POST: it queries a device, fetches an
 * upload token, and sends weight records, images and videos. Requests go through two private
 * JSON/form POST helpers, or through a hand-built multipart Post for raw file bytes. Responses are
 * parsed into JsonToObject.Result, where code 0 means success. DataSet methods report a table
 * named "result" (status, result, message, token) or an error table named "data", while
 * ResultModel methods go through Success and Error. The V1 methods read TokenV1 from the base
 * class and call GetTokenV1 when the platform reports an invalid token.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Weighing;
using Weighing.Comm;

namespace JalleLix
{
    /// <summary>
    /// Holds two per-instance counters that the upload methods increment and reset; token state
    /// lives in the base class.
    /// </summary>
    public class JalleLix : SyraLixBase
    {
        /// <summary>
        /// 递归次数
        /// </summary>
        public int Recursive_data = 0;
        /// <summary>
        /// 图片递归次数
        /// </summary>
        public int Recursive_image = 0;
        public JalleLix()
        {

        }

        /// <summary>
        /// Posts the form-encoded dictionary to the query-device endpoint and maps the outcome to a
        /// DataSet. A failed send, a failed parse or a nonzero platform code gives an error table
        /// "data"; otherwise a "result" table is returned whose result and token columns both hold
        /// the returned data.
        /// </summary>
        public DataSet Login(string url, Dictionary<string, object> dic)
        {
            LogHelper.Trace($"远程平台：查询租户接口");
            DataSet dataSet = new DataSet();
            // The four-argument overload with isJson false sends key=value pairs, and req receives
            // an empty string in form mode.
            string result = HttpPost(url.TrimEnd('/') + "/open-api/weighing/query-device", dic, false, out string req);
            if (result == null)
            {

                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, "数据发送失败，请检查服务路径是否正确");
                LogHelper.Download("数据发送失败，请检查服务路径是否正确");
                return dataSet;
            }
            // Both keys are read only so that a missing one throws KeyNotFoundException here;
            // callers must always pass account and password.
            _ = dic["account"];
            _ = dic["password"];
            // The raw response is logged before parsing, so a body that fails to parse is still in
            // the download log.
            LogHelper.Download(url + "  " + result);
            var data = Decryption(result);
            if (data == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, $"解密返回数据失败");
                LogHelper.Download("解密返回数据失败");
                return dataSet;
            }
            // Any nonzero platform code counts as a failure, and its code and msg go into the
            // error row.
            if (data.code != 0)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", data.code.ToString(), data.msg);
                LogHelper.Download($"远程平台：租户接口错误：code: {data.code}，message: {data.msg}");
                return dataSet;
            }

            dataSet.Tables.Add("result");
            dataSet.Tables["result"].Columns.Add("status");
            dataSet.Tables["result"].Columns.Add("result");
            dataSet.Tables["result"].Columns.Add("message");
            dataSet.Tables["result"].Columns.Add("token");
            // Status is the code as text, "0" on this path; data.data must be non-null because
            // ToString is called on it outside any try.
            dataSet.Tables["result"].Rows.Add($"{data.code}", data.data.ToString(), data.msg, data.data.ToString());
            return dataSet;
        }

        /// <summary>
        /// 获取Oss的Token
        /// </summary>
        /// <param name="url"></param>
        /// <param name="authorizeKey"></param>
        /// <returns></returns>
        public ResultModel GetOssToken(string url, string authorizeKey)
        {
            // Any exception, including one thrown while parsing, is logged and falls through to
            // the generic failure result.
            try
            {
                // The key travels only in the query string, and no parameter dictionary is passed.
                string result = HttpPost(url.TrimEnd('/') + "/open-api/weighing/getOssToken?authorizeKey=" + authorizeKey, null, true);
                if (!result.IsEmpty())
                {
                    var d = Weighing.Json.ToObject<JsonToObject.Result>(result);
                    LogHelper.Debug("获取上传文件token接口返回：", result);
                    if (d != null)
                    {
                        // Code 0 hands data to Success unchanged; any other code returns Error
                        // with the platform message.
                        if (d.code == 0)
                        {
                            return Success("成功", d.data);
                        }
                        LogHelper.Download(d.msg);
                        return Error(d.msg, null);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取上传文件token异常", ex);
            }
            // Reached when the response is empty or unparsable, or when the call threw.
            return Error("获取上传文件token失败", null);

        }

        /// <summary>
        /// 上传Image到云
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="dic"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public ResultModel UploadImage(string domain, Dictionary<string, object> dic, string token)
        {
            try
            {
                string url = domain.Trim('/') + Options.DordadorApiUploadImage;
                LogHelper.Debug($"远程平台：Post上传图片接口，参数个数：{dic.Count}");
                // Debug records only the parameter count, while DebugLog also records the full
                // JSON of the parameters.
                LogHelper.DebugLog($"远程平台：Post上传图片接口，参数个数：{dic.Count};参数：{Weighing.Json.ToJson(dic)}");
                // The token goes in the sign query parameter, and the body is the dictionary as
                // JSON.
                string result = HttpPost($"{url}?sign={token}", dic, true);
                if (!result.IsEmpty())
                {
                    LogHelper.Debug("远程平台：Post上传图片接口返回：", result);
                    var d = Weighing.Json.ToObject<JsonToObject.Result>(result);
                    if (d != null)
                    {
                        if (d.code != 0)
                        {
                            return Error(d.msg, null);
                        }
                        else
                        {
                            return Success("成功", d.data);
                        }
                    }
                    else
                    {
                        // A response that does not parse as Result falls through to the generic
                        // failure below.
                        LogHelper.Error("远程平台：Post上传图片接口返回数据转换失败");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("远程平台：Post上传图片异常", ex);
            }
            return Error("远程平台：Post上传图片失败", null);

        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <param name="url"></param>
        /// <param name="file"></param>
        /// <param name="dic"></param>
        /// <param name="token"></param>
        /// <returns></returns>
        public ResultModel UploadVideo(string url, byte[] file, Dictionary<string, string> dic, string token)
        {
            try
            {
                // Multipart upload through Post, which returns null on any exception.
                string result = Post(url.TrimEnd('/') + "?sign=" + token, file, dic);
                if (!result.IsEmpty())
                {
                    var d = Weighing.Json.ToObject<JsonToObject.Result>(result);
                    if (d != null)
                    {
                        if (d.code != 0)
                        {
                            return Error(d.msg, null);
                        }
                        return Success("成功", d.data);
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("远程平台：上传视频异常异常", ex);
            }
            // Covers an empty or null response, an unparsable body, a parse that yields null, and
            // any exception.
            return Error("失败", null);

        }

        /// <summary>
        /// 发送POST请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dic"></param>
        /// <param name="isJson">是否用Json格式请求</param>
        /// <returns></returns>
        private static string HttpPost(string url, Dictionary<string, object> dic, bool isJson)
        {
            string result = string.Empty;
            // Builds a POST with a JSON or form content type. Any exception while sending or
            // awaiting the response is logged and returns null; otherwise the result is the UTF-8
            // response body.
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            req.Method = "POST";
            if (isJson)
            {
                req.ContentType = "application/json";
            }
            else
            {
                req.ContentType = "application/x-www-form-urlencoded";
            }
            #region 添加Post 参数
            StringBuilder builder = new StringBuilder();
            int i = 0;
            // The ?. makes this false for both null and empty dictionaries, which leaves the form
            // body empty.
            if (dic?.Count > 0)
            {
                foreach (var item in dic)
                {
                    // In JSON mode the loop only counts; the builder stays empty and the body
                    // comes from ToJson below.
                    if (!isJson)
                    {
                        if (i > 0)
                            builder.Append('&');
                        // Example: {a=1, b=x} becomes "a=1&b=x", with each key and value written
                        // in its default string form as is.
                        builder.AppendFormat("{0}={1}", item.Key, item.Value);
                    }
                    i++;
                }
            }
            byte[] data;
            if (isJson)
            {
                string _body = Weighing.Json.ToJson(dic);
                data = Encoding.UTF8.GetBytes(_body);
            }
            else
            {
                data = Encoding.UTF8.GetBytes(builder.ToString());
            }
            // ContentLength must be set before the request stream is opened, and it must equal the
            // number of bytes written.
            req.ContentLength = data.Length;
            #endregion

            HttpWebResponse Resq;
            try
            {
                using (Stream stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }
                // GetResponse throws WebException for HTTP error statuses, so those also return
                // null here.
                Resq = (HttpWebResponse)req.GetResponse();
            }
            catch (Exception ex)
            {
                LogHelper.Error("发送HttpPost请求异常:" + ex.Message);
                return null;
            }

            // The body is read outside the try, so an exception while reading it propagates to the
            // caller.
            using (StreamReader reader = new StreamReader(Resq.GetResponseStream(), Encoding.UTF8))
            {
                result = reader.ReadToEnd();
            }

            return result;
        }

        public DataSet UploadData(string url, Dictionary<string, object> dic, string[] UserParams)
        {
            // Counted before the token check, so calls that return null early are counted too.
            Recursive_data++;
            // Returns null rather than a DataSet when CheckTokenV1 returns false, so callers must
            // handle both.
            if (!CheckTokenV1())
            {
                return null;
            }
            DataSet dataSet = new DataSet();
            string token = TokenV1.Code;

            // req receives the exact JSON body that was sent; it is reused below in the error row
            // and the log.
            string result = HttpPost(url.TrimEnd('/') + Options.DordadorApiUploadWeight + "?sign=" + token, dic, true, out string req);
            LogHelper.Download($"远程平台：上传公斤接口 {url} 发送：{result}");
            if (result == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, "数据发送失败");
                LogHelper.Download("数据发送失败");
                return dataSet;
            }

            LogHelper.Trace($"远程平台：请求上传数据接口 返回：{result}");
            var res = Decryption(result);
            if (res == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, $"远程平台：上传数据接口错误：返回数据:{url}?sign={token},{result}");
                LogHelper.Download($"远程平台：上传数据接口错误：返回数据:{url}:{result}");
                return dataSet;
            }

            if (res.code != 0)
            {
                // An invalid-token message triggers GetTokenV1 and returns a DataSet with no
                // tables; the data is not resent during this call.
                if (res.msg == "令牌无效")
                {
                    LogHelper.Trace($"远程平台：传数据接口,Token失效,重新获取Token");
                    GetTokenV1();
                }
                else
                {
                    dataSet.Tables.Add("data");
                    dataSet.Tables["data"].Columns.Add("data");
                    dataSet.Tables["data"].Columns.Add("message");
                    dataSet.Tables["data"].Columns.Add("code");
                    // sendToken holds the URL followed by ?sign= and the sent JSON body (req), not
                    // the token itself.
                    dataSet.Tables["data"].Columns.Add("sendToken");
                    dataSet.Tables["data"].Rows.Add("-1", res.code.ToString(), res.msg, $"{url}?sign={req}");
                    LogHelper.Download(string.Format("远程平台：上传数据接口错误:code:{0}, message:{1}, URL:{2}, Token:{3}", res.code, res.msg, url, req));
                }
                // The reset happens on every nonzero code, whether or not the token was refreshed.
                Recursive_data = 0;
                return dataSet;
            }

            dataSet.Tables.Add("result");
            dataSet.Tables["result"].Columns.Add("status");
            dataSet.Tables["result"].Columns.Add("result");
            dataSet.Tables["result"].Columns.Add("message");
            dataSet.Tables["result"].Columns.Add("token");
            // Success row: status "0", the platform data, the platform message, and the TokenV1
            // code used for this request.
            dataSet.Tables["result"].Rows.Add(res.code.ToString(), res.data, res.msg, token);
            return dataSet;
        }

        /// <summary>
        /// 发送数据到远程平台
        /// </summary>
        /// <param name="domain">url</param>
        /// <param name="token">oss forever token</param>
        /// <param name="dic">参数</param>
        /// <returns></returns>
        public ResultModel UploadDataV2(string domain, string token, Dictionary<string, object> dic)
        {
            // Unlike UploadData, the caller supplies the token, and no TokenV1 state or counters
            // are touched; on an exception HttpPost returns an empty string.
            string result = HttpPost(
                string.Concat(domain.TrimEnd('/') + Options.DordadorApiUploadWeight, "?sign=", token),
                dic, true, out string req);
            LogHelper.Download($"远程平台：上传公斤接口 {domain} 发送：{result}");
            if (result.IsEmpty())
            {
                LogHelper.Download("数据发送失败");
                return Error("数据发送失败", null);
            }

            LogHelper.Download($"远程平台：请求上传数据接口 返回：{result}");
            var res = Weighing.Json.ToObject<JsonToObject.Result>(result);
            if (res == null)
            {
                // On a parse failure the raw response becomes the message, and the sent JSON body
                // is passed as the second argument to Error.
                return Error(result, req);
            }
            if (res.code != 0)
            {
                return Error(res.msg, null);
            }
            else
            {
                // Success carries no data even when the platform returned some.
                return Success("成功", null);
            }

        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="domain"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataSet UploadImageV1(string domain, Dictionary<string, object> dic, string[] UserParams)
        {
            // Counted before sending and reset only in the nonzero-code branch.
            Recursive_image++;
            DataSet dataSet = new DataSet();
            // TokenV1 must already hold a token, because this method does not call CheckTokenV1.
            string token = TokenV1.Code;

            string domain2 = domain.Trim('/') + Options.DordadorApiUploadImage;
            // sendparam receives the posted JSON and is not used afterwards.
            var result = HttpPost($"{domain2}?sign={token}", dic, true, out string sendparam);
            LogHelper.Download($"远程平台：上传图片接口:POST发送返回：URL:{domain2}，参数个数:{dic.Count},返回:{result}");
            LogHelper.DebugLog($"远程平台：上传图片接口:POST发送参数返回：URL:{domain2}，{Weighing.Json.ToJson(dic)},{result}");
            if (result == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, "数据发送失败");
                return dataSet;
            }
            var res = Decryption(result);
            if (res == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, "返回数据解析失败");
                return dataSet;
            }
            if (res.code != 0)
            {
                // An invalid token calls GetTokenV1 and returns a DataSet with no tables; any
                // other code produces the error table.
                if (res.msg == "令牌无效")
                {
                    GetTokenV1();
                }
                else
                {
                    dataSet.Tables.Add("data");
                    dataSet.Tables["data"].Columns.Add("data");
                    dataSet.Tables["data"].Columns.Add("message");
                    dataSet.Tables["data"].Columns.Add("code");
                    dataSet.Tables["data"].Rows.Add("-1", res.code.ToString(), res.msg);
                }
                Recursive_image = 0;
                return dataSet;
            }

            dataSet.Tables.Add("result");
            dataSet.Tables["result"].Columns.Add("status");
            dataSet.Tables["result"].Columns.Add("result");
            dataSet.Tables["result"].Columns.Add("message");
            dataSet.Tables["result"].Columns.Add("token");
            // A null data becomes an empty string, so the result column never holds null.
            dataSet.Tables["result"].Rows.Add(res.code.ToString(), res.data == null ? string.Empty : res.data.ToString(), res.msg, token);
            return dataSet;
        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dic"></param>
        /// <param name="UserParams"></param>
        /// <returns></returns>
        public DataSet UploadVideoV1(string url, Dictionary<string, object> dic, string[] UserParams)
        {
            // Shares the Recursive_image counter with the image upload.
            Recursive_image++;
            DataSet dataSet = new DataSet();
            string token = TokenV1.Code;

            // url is the full upload endpoint; only the sign parameter is appended, and the
            // dictionary is posted as JSON.
            var result = HttpPost(url.TrimEnd('/') + "?sign=" + token, dic, true, out string sendparam);
            if (result == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, "数据发送失败");
                return dataSet;
            }
            var d = Decryption(result);
            if (d == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, "返回数据解析失败");
                return dataSet;
            }
            if (d.code != 0)
            {
                // Same token handling as UploadImageV1: refresh and return an empty DataSet, or
                // build the error table for other codes.
                if (d.msg == "令牌无效")
                {
                    GetTokenV1();
                }
                else
                {
                    dataSet.Tables.Add("data");
                    dataSet.Tables["data"].Columns.Add("data");
                    dataSet.Tables["data"].Columns.Add("message");
                    dataSet.Tables["data"].Columns.Add("code");
                    dataSet.Tables["data"].Rows.Add("-1", d.code.ToString(), d.msg);
                }
                Recursive_image = 0;
                return dataSet;
            }
            dataSet.Tables.Add("result");
            dataSet.Tables["result"].Columns.Add("status");
            dataSet.Tables["result"].Columns.Add("result");
            dataSet.Tables["result"].Columns.Add("message");
            dataSet.Tables["result"].Columns.Add("token");
            // A null data is stored as an empty string, and the token column echoes the TokenV1
            // code that was sent.
            dataSet.Tables["result"].Rows.Add(d.code.ToString(), d.data == null ? string.Empty : d.data.ToString(), d.msg, token);
            return dataSet;
        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <param name="url"></param>
        /// <param name="file"></param>
        /// <param name="dic"></param>
        /// <param name="UserParams"></param>
        /// <returns></returns>
        public DataSet UploadVideoV1(string url, byte[] file, Dictionary<string, string> dic, string[] UserParams)
        {
            Recursive_image++;
            DataSet dataSet = new DataSet();
            // UserParams must have at least three entries because index 2 is the sign token; a
            // shorter array throws IndexOutOfRangeException here, outside any try.
            string token = UserParams[2];



            // Post returns null on any exception, and the next check turns that into the
            // send-failure table.
            var result = Post(url.TrimEnd('/') + "?sign=" + token, file, dic);
            if (result == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, "数据发送失败");
                return dataSet;
            }
            var d = Decryption(result);
            if (d == null)
            {
                dataSet.Tables.Add("data");
                dataSet.Tables["data"].Columns.Add("data");
                dataSet.Tables["data"].Columns.Add("message");
                dataSet.Tables["data"].Columns.Add("code");
                dataSet.Tables["data"].Rows.Add("-1", string.Empty, "返回数据解析失败");
                return dataSet;
            }
            // There is no code check here, so a nonzero code still produces the result table with
            // that code in status and no token refresh.
            dataSet.Tables.Add("result");
            dataSet.Tables["result"].Columns.Add("status");
            dataSet.Tables["result"].Columns.Add("result");
            dataSet.Tables["result"].Columns.Add("message");
            dataSet.Tables["result"].Columns.Add("token");
            dataSet.Tables["result"].Rows.Add(d.code.ToString(), d.data == null ? string.Empty : d.data.ToString(), d.msg, token);
            return dataSet;
        }

        /// <summary>
        /// 发送POST请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dic"></param>
        /// <param name="isJson">是否用Json格式请求</param>
        /// <returns></returns>
        private static string HttpPost(string url, Dictionary<string, object> dic, bool isJson, out string param)
        {
            string result = string.Empty;
            // Works like the three-argument version, but returns string.Empty instead of null on
            // failure and reports the sent body through param.
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            req.Method = "POST";
            if (isJson)
            {
                req.ContentType = "application/json";
            }
            else
            {
                req.ContentType = "application/x-www-form-urlencoded";
            }

            #region 添加Post 参数

            byte[] data = null;
            if (isJson)
            {
                // param is the exact JSON text posted, so callers can log it or return it.
                param = Weighing.Json.ToJson(dic);
                data = Encoding.UTF8.GetBytes(param);
            }
            else
            {
                // Form mode reports an empty param, and a null dic leaves data null.
                param = string.Empty;
                if (dic != null)
                {
                    // Example: {account=a, password=b} gives "account=a&password=b".
                    string _body = string.Join("&", dic.Select(m => $"{m.Key}={m.Value}"));
                    data = Encoding.UTF8.GetBytes(_body);
                }
            }

            // ContentLength is 0 when there is no body.
            req.ContentLength = data == null ? 0 : data.Length;
            #endregion

            try
            {
                // The request stream is opened only when there are bytes to write; otherwise the
                // POST goes out with an empty body.
                if (data != null && data.Length > 0)
                {
                    using (Stream stream = req.GetRequestStream())
                    {
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                    }
                }
                using (var reader = new StreamReader(req.GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so result stays string.Empty.
                LogHelper.Error("发送HttpPost请求异常:" + ex.Message);
            }

            return result;
        }



        /// <summary>
        /// 发送POST请求(form表单格式)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="file"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        protected static string Post(string url, byte[] file, Dictionary<string, string> dic)
        {
            // Builds a multipart/form-data body by hand: one part per dictionary entry, then a
            // single file part, then the closing boundary. Any exception makes the method return
            // null.
            string result = string.Empty;
            try
            {
                // The boundary is the current tick count in hex, so it differs between calls.
                string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
                // Every part, the first included, is preceded by CRLF and then "--" and the
                // boundary.
                byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "\r\n");
                byte[] endbytes = System.Text.Encoding.ASCII.GetBytes("\r\n--" + boundary + "--\r\n");
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);

                req.Method = "POST";
                req.ContentType = "multipart/form-data; boundary=" + boundary;
                req.KeepAlive = true;
                req.Credentials = System.Net.CredentialCache.DefaultCredentials;
                var encoding = Encoding.UTF8;
                string formdataTemplate = "Content-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";
                using (Stream reqStream = req.GetRequestStream())
                {
                    string title = string.Empty;
                    // A null dic skips the form fields and sends only the file part.
                    if (dic != null)
                    {
                        foreach (string key in dic.Keys)
                        {
                            reqStream.Write(boundarybytes, 0, boundarybytes.Length);
                            string formitem = string.Format(formdataTemplate, key, dic[key]);
                            byte[] formitembytes = encoding.GetBytes(formitem);
                            reqStream.Write(formitembytes, 0, formitembytes.Length);
                            // Any key containing "title", compared in lower case, supplies the
                            // file name; if several keys match, the last one enumerated wins, and
                            // with none the file name is empty.
                            if (key.ToLower().Contains("title"))
                            {
                                title = dic[key].ToString();
                            }
                        }
                    }
                    // The file part is always named "file" and declared as video/mp4, whatever the
                    // bytes contain.
                    string headerTemplate = "Content-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\n Content-Type: video/mp4\r\n\r\n";
                    reqStream.Write(boundarybytes, 0, boundarybytes.Length);
                    string header = string.Format(headerTemplate, "file", title);
                    byte[] headerbytes = encoding.GetBytes(header);
                    reqStream.Write(headerbytes, 0, headerbytes.Length);
                    // file must not be null; a null array throws here, is caught below, and makes
                    // Post return null.
                    reqStream.Write(file, 0, file.Length);
                    // The closing boundary ends with "--", which marks the end of the multipart
                    // body.
                    reqStream.Write(endbytes, 0, endbytes.Length);
                }
                using (var reader = new StreamReader(((HttpWebResponse)req.GetResponse()).GetResponseStream(), Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
                return null;
            }
            return result;
        }

        #region 
        /// <summary>
        /// Deserializes the response JSON into Result with Newtonsoft.Json; parse exceptions are
        /// logged and yield null.
        /// </summary>
        private JsonToObject.Result Decryption(string result)
        {
            try
            {
                return JsonConvert.DeserializeObject<JsonToObject.Result>(result);
            }
            catch (Exception ex)
            {
                LogHelper.Error($"远程平台：进制数据解析异常" + ex.Message);
                return null;
            }
        }
        #endregion
    }
}
