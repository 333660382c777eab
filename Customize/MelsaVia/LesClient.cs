/*
 * Builds a JSON check record from selected fields plus an image and posts it synchronously to a
 * configured endpoint, turning the reply into a LesCheckResult. ResolveImageContent picks the
 * image source from the configured mode. When sending is disabled, the payload is only logged,
 * with MaskPayload putting a length marker in place of the image. Trim removes one trailing slash
 * from the base URL before the path is appended.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Weighing;

namespace Customize.MelsaVia
{
    public class LesClient
    {
        private readonly MelsaVia _config = MelsaVia.Instance;

        public LesCheckResult Submit(Dictionary<string, object> fields, object imageInfoList)
        {
            var body = new Dictionary<string, object>();
            // Only these seven keys are copied from fields, and each goes under the same name in
            // the body.
            body["checkCode"] = JsonHelper.Get(fields, "checkCode");
            body["checkTime"] = JsonHelper.Get(fields, "checkTime");
            body["churchId"] = JsonHelper.Get(fields, "churchId");
            body["orderNum"] = JsonHelper.Get(fields, "orderNum");
            body["pictureWeight"] = JsonHelper.Get(fields, "pictureWeight");
            body["receivingUnit"] = JsonHelper.Get(fields, "receivingUnit");
            body["type"] = JsonHelper.Get(fields, "type");
            // test mode uses this placeholder; real callback mode uses data.image_info_list json.
            var imageContent = ResolveImageContent(imageInfoList);
            body["imageInfo"] = imageContent;
            // The body is built before this check, so the disabled path can still log the full
            // payload.
            if (!_config.LesEnabled)
            {
                LogHelper.Customize("[LES]disabled, skip http submit. Payload=" + JsonHelper.Serialize(MaskPayload(body, imageContent)));
                return LesCheckResult.Skip("LES 接口未启用");
            }

            // Only the base URL is trimmed, so a base of "host/" with a path of "/r" gives
            // "host/r".
            var url = Trim(_config.LesBaseUrl) + _config.LesReceiveCheckPath;

            try
            {
                using (var client = new HttpClient())
                {
                    // The configured milliseconds bound the whole request, and a timeout lands in
                    // the catch below.
                    client.Timeout = TimeSpan.FromMilliseconds(_config.LesReadTimeoutMs);
                    var content = new StringContent(JsonHelper.Serialize(body), Encoding.UTF8, "application/json");
                    // Blocking on .Result holds the calling thread until the reply or the timeout.
                    var response = client.PostAsync(url, content).Result;
                    var responseText = response.Content.ReadAsStringAsync().Result;
                    var httpCode = (int)response.StatusCode;
                    LogHelper.Customize("[LES]response http=" + httpCode + ", body=" + responseText);

                    // Only an exact 200 is accepted, so a 201 or 204 is reported as a failure.
                    if (httpCode != 200)
                    {
                        return LesCheckResult.Fail("HTTP " + httpCode, responseText);
                    }

                    var parsed = JsonHelper.ParseObject(responseText);
                    var code = parsed == null ? null : JsonHelper.GetInt(parsed, "code");
                    var message = parsed == null ? null : JsonHelper.GetString(parsed, "message", null);

                    // Success needs business code 1. An unparsable body or a missing code leaves
                    // code null, which gives "业务code=null".
                    if (code.HasValue && code.Value == 1)
                    {
                        return LesCheckResult.Succeed(code, message, responseText);
                    }

                    return LesCheckResult.Fail("业务code=" + (code.HasValue ? code.ToString() : "null"), responseText);
                }
            }
            catch (Exception ex)
            {
                // Any exception becomes a failure carrying its message, with empty response text.
                return LesCheckResult.Fail(ex.Message, string.Empty);
            }
        }

        private string ResolveImageContent(object imageInfoList)
        {
            // A null mode counts as TEST_PLACEHOLDER. Mode values are trimmed and compared
            // case-insensitively.
            var imageMode = _config.LesImageMode == null ? "TEST_PLACEHOLDER" : _config.LesImageMode.Trim().ToUpperInvariant();
            if (imageMode == "TEST_PLACEHOLDER")
            {
                return EventParser.NormalizeBase64(_config.LesTestImageBase64);
            }

            if (imageMode == "IMAGE_INFO_LIST")
            {
                return EventParser.ExtractBase64Image(imageInfoList);
            }

            // An unrecognised mode sends imageInfo as null.
            return null;
        }

        private static Dictionary<string, object> MaskPayload(Dictionary<string, object> src, string imageContent)
        {
            // Works on a copy so the body that is actually posted keeps the real image.
            var masked = new Dictionary<string, object>(src);
            if (!string.IsNullOrEmpty(imageContent))
            {
                // A null or empty image is left as is, since there is nothing large to hide.
                masked["imageInfo"] = "<base64, len=" + imageContent.Length.ToString() + ">";
            }

            return masked;
        }

        private static string Trim(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            // Removes only one slash, so "a//" becomes "a/".
            return value.EndsWith("/", StringComparison.Ordinal) ? value.Substring(0, value.Length - 1) : value;
        }
    }
}
