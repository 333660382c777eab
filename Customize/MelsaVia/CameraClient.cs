/*
 * Triggers an AI snapshot and recognition for a channel by sending one blocking HTTP PUT, built
 * from the shared MelsaVia settings, and then sorts the reply into success or failure. Trigger
 * builds the URL from the base URL, the path template with {channelId}, the triggerId and an
 * optional tagId query. It sends the request with the configured read timeout and hands the body
 * to IsAiCompleted. A call succeeds only when the status is 200 and the body does not report a
 * code other than 200. Any exception, including a timeout, is logged and returned as a Failure
 * instead of being thrown.
 */
using System;
using System.Globalization;
using System.Net.Http;
using Weighing;

namespace Customize.MelsaVia
{
    /// <summary>
    /// 调用 AI 服务的 HTTP 客户端。
    /// 每次触发发一次 PUT（请求头 Accept: application/json），在读取超时内等待 AI 返回。
    /// </summary>
    public class CameraClient
    {
        /// <summary>
        /// Settings are read from the shared MelsaVia instance on every call, so changes to it
        /// apply to the next trigger without rebuilding the client.
        /// </summary>
        private readonly MelsaVia _cfg = MelsaVia.Instance;

        public CameraClient() { }

        /// <summary>
        /// 触发 AI 抓拍 + 识别（blocking）。
        /// HTTP 200 且返回体中 code 缺失或为 200 时视为成功。
        /// </summary>
        public TriggerResult Trigger(string channelId, long triggerId, string tagId)
        {
            // A blank or whitespace channelId falls back to the configured CameraChannelId.
            var cid = string.IsNullOrWhiteSpace(channelId) ? _cfg.CameraChannelId : channelId;
            var path = _cfg.CameraManualSnapshotPath.Replace("{channelId}", cid);
            // Only one trailing slash is removed, which avoids a double slash when the path starts
            // with '/': base ".../" with path "/ch/{channelId}/snap", channel "3" and triggerId 42
            // ends in "/ch/3/snap/42".
            var url = StripTrailingSlash(_cfg.CameraBaseUrl) + path
                      + "/" + triggerId.ToString(CultureInfo.InvariantCulture);
            // A blank tagId leaves out the query entirely; a non-blank one is percent-escaped, so
            // characters such as '&' or spaces cannot break the query string.
            if (!string.IsNullOrWhiteSpace(tagId))
                url += "?tagId=" + Uri.EscapeDataString(tagId);

            try
            {
                // A new client is made for each call, so the timeout just read from settings
                // applies to this request alone.
                using (var http = new HttpClient())
                {
                    http.Timeout = TimeSpan.FromMilliseconds(_cfg.CameraReadTimeoutMs);
                    var req = new HttpRequestMessage(HttpMethod.Put, url);
                    req.Headers.Accept.ParseAdd("application/json");
                    // .Result blocks the calling thread; transport errors and timeouts come out as
                    // exceptions and end up in the catch below.
                    var res = http.SendAsync(req).Result;
                    var respBody = res.Content.ReadAsStringAsync().Result;
                    int status = (int)res.StatusCode;
                    // Any status other than 200 is a failure whatever the body says.
                    bool aiAccepted = status == 200 && IsAiCompleted(respBody);

                    LogHelper.Customize("触发 AI 抓拍 成功通道 " + cid + " triggerId " + triggerId + " tagId " + tagId
                        + " HTTP " + status + " body: " + respBody);

                    if (aiAccepted)
                        return TriggerResult.Success(status, respBody);
                    return TriggerResult.Failure(status, respBody, "AI 未返回 code:200 HTTP " + status);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("触发 AI 抓拍 异常通道 " + cid + " triggerId " + triggerId + " tagId " + tagId + ": " + ex.Message);
                // Status 0 and an empty body set exception failures apart from HTTP failures,
                // which carry the real status and body.
                return TriggerResult.Failure(0, string.Empty, ex.Message);
            }
        }

        /// <summary>
        /// Returns false only when the body is a JSON object whose code is present and not 200:
        /// {"code":500} gives false, while an empty body, a null root, a parse exception or
        /// {"msg":"ok"} all give true.
        /// </summary>
        private static bool IsAiCompleted(string responseBody)
        {
            if (string.IsNullOrWhiteSpace(responseBody))
                return true;
            try
            {
                var root = JsonHelper.ParseObject(responseBody);
                if (root == null)
                    return true;

                var code = JsonHelper.GetInt(root, "code");
                return !code.HasValue || code.Value == 200;
            }
            catch (Exception)
            {
                return true;
            }
        }

        private static string StripTrailingSlash(string s)
        {
            // A null base URL becomes an empty string, so the URL then starts directly with the
            // path.
            if (s == null) return string.Empty;
            return s.EndsWith("/", StringComparison.Ordinal) ? s.Substring(0, s.Length - 1) : s;
        }
    }
}
