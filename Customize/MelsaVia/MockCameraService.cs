/*
 * Fakes a camera callback. After a configured delay, a background task builds an event JSON and
 * posts it to the event reference URL, then logs the HTTP status and body. The trigger id is
 * reused as deviceId and checkCode, and the tag id travels in context_info.checkTime, so the
 * receiver can tie the event back to the trigger. The single image entry carries no base64 data.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Weighing;

namespace Customize.MelsaVia
{
    public class MockCameraService
    {
        private readonly MelsaVia _config = MelsaVia.Instance;

        public void Simulate(WeighingTransaction transaction, long triggerId, string tagId)
        {
            // The delay is read on the caller's thread, before the task starts.
            var delayMs = _config.CameraMockDelayMs;
            // Simulate returns at once, and the sleep and the post run on a thread-pool task.
            Task.Factory.StartNew(() =>
            {
                // A zero or negative delay posts without waiting.
                if (delayMs > 0)
                {
                    System.Threading.Thread.Sleep(delayMs);
                }

                PostMockEvent(transaction, triggerId, tagId);
            });
        }

        private void PostMockEvent(WeighingTransaction transaction, long triggerId, string tagId)
        {
            var payload = BuildMockPayload(transaction, triggerId, tagId);

            using (var client = new HttpClient())
            {
                // The fixed 10-second timeout here does not follow the LES timeout setting.
                client.Timeout = TimeSpan.FromSeconds(10);
                var content = new StringContent(payload, Encoding.UTF8, "application/json");
                // The same URL also goes into the payload as callbackURL.
                var response = client.PostAsync(_config.EventReferenceUrl, content).Result;
                var body = response.Content.ReadAsStringAsync().Result;
                LogHelper.Customize("[CAMERA-MOCK]posted event, triggerId=" + triggerId.ToString() + ", orderNum=" + transaction.OrderNum + ", weightFlag=" + transaction.WeightFlag.ToString() + ", http=" + ((int)response.StatusCode).ToString() + ", body=" + body);
            }
        }

        private string BuildMockPayload(WeighingTransaction transaction, long triggerId, string tagId)
        {
            var root = new Dictionary<string, object>();
            root["callbackURL"] = _config.EventReferenceUrl;
            root["callbackMethod"] = "POST";
            root["method"] = "POST";
            root["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            root["deviceId"] = triggerId;
            root["type"] = 1;
            root["danceGroupId"] = "mock-group";
            root["maxPassTimeOutM"] = 0;
            root["personPassPolicy"] = "mock-policy";
            root["rectCode"] = BuildRectCode(triggerId);
            root["checkCode"] = triggerId;

            var data = new Dictionary<string, object>();
            var passCount = new Dictionary<string, object>();
            passCount["type"] = 4;
            var count = new Dictionary<string, object>();
            count["rectType"] = 1;
            // Compact 17-digit local time, the form that TimeUtils.ResolveCheckTime splits into
            // seconds and milliseconds.
            count["passTime"] = TimeUtils.NowPassTime();
            count["countValue"] = _config.CameraMockPersonCount;
            count["confidenceLevel"] = _config.CameraMockConfidence;
            count["remark"] = 1;
            passCount["value"] = count;
            data["personPassCount"] = passCount;
            data["num"] = 1;

            var image = new Dictionary<string, object>();
            image["isCustomImage"] = 0;
            image["format"] = 1;
            image["ratio"] = 1;
            image["flag"] = 0;
            image["width"] = 1920;
            image["height"] = 1080;
            image["uploadFileTime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // Unlike passTime above, this is UTC in the output format.
            image["passTime"] = DateTimeOffset.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            image["type"] = 2;
            image["image"] = 0;
            // No image data is sent, and the remote URLs are empty.
            image["imageBase64"] = null;
            image["imageRemoteUrl"] = string.Empty;
            image["imageRemoteVideoUrl"] = string.Empty;
            image["bugImageHeight"] = 0;
            image["bugImageWidth"] = 0;
            image["bugImageSize"] = 0;
            data["image_info_list"] = new object[] { image };

            var contextInfo = new Dictionary<string, object>();
            contextInfo["checkCode"] = triggerId;
            // The tag id is carried in the checkTime slot.
            contextInfo["checkTime"] = tagId;
            data["context_info"] = contextInfo;

            root["data"] = data;
            return JsonHelper.Serialize(root);
        }

        /// <summary>
        /// Gives "id" plus the decimal id, cut or zero-padded to exactly 15 characters. For
        /// example, 12345 becomes "id12345" and then "id1234500000000".
        /// </summary>
        private static string BuildRectCode(long id)
        {
            var raw = "id" + id.ToString(CultureInfo.InvariantCulture);
            if (raw.Length >= 15)
            {
                // A 19-digit id would give 21 characters, so only the first 15 are kept.
                return raw.Substring(0, 15);
            }
            return raw + new string('0', 15 - raw.Length);
        }
    }
}
