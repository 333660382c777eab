/*
 * Sends weighing records, their pictures, vehicle events and entry/exit status queries to the
 * platform over HTTP, and handles the platform's MQTT replies. Each upload loads the record by
 * serial number, builds a request model, posts it through PostJsonWithHeaders with a fresh request
 * id, parses the reply with ParseHttpResponse, and writes 1 or 2 to that upload's status column.
 * SendVehicleEvent and QueryOrderStatusInternal write no status and return the parsed data to
 * their caller instead. OnMqttReceived finds the record whose memo27 equals the reply's truckNo
 * and records the outcome through SetZcUploadState.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.calbedor
{
    /// <summary>
    /// LanteRix 的 HTTP 上报（称重、图片、车辆事件、进出场结果查询）与 MQTT 回复处理。
    /// 上报状态写入 weight_information 的 weight_uploadstatus / image_uploadstatus / plate_uploadstatus：
    /// 0 待传，1 成功，2 失败（ReUpload 定时把 24 小时内的 2 置回 0）。
    /// </summary>
    public partial class LanteRix
    {
        /// <summary>
        /// HTTP 上报称重数据（称重接口 HttpPathApi2）
        /// </summary>
        private void UploadWeightByHttp(string sn)
        {
            var entity = weight_informationBLL.Instance.GetModelByNo(sn);
            // A missing record is logged and nothing is written, so weight_uploadstatus keeps its
            // previous value.
            if (entity == null)
            {
                LogHelper.Customize($"[calbedor-HTTP] 未找到磅单记录: {sn}");
                return;
            }
            var requestId = GenerateHttpRequestId();
            // poundType is "FULL" when both tare and gross are present and "TARE" when only tare
            // is present. Without tare it is "GROSS" even if gross is also empty. A null net
            // weight is sent as 0.
            var model = new QuasaTiaWeightUploadModel
            {
                stationId = opt.stationid,
                stationName = opt.StationName,
                serialNumber = entity.serial_number,
                carNumber = entity.car_number,
                poundType = entity.tare_weight.HasValue ? (entity.gross_weight.HasValue ? "FULL" : "TARE") : "GROSS",
                grossWeight = entity.gross_weight,
                tareWeight = entity.tare_weight,
                netWeight = entity.net_weight ?? 0,
                grossWeightTime = entity.gross_weight_time,
                tareWeightTime = entity.tare_weight_time,
                weighingTime = entity.weighing_time,
                dataStatus = "有效",
                orderSerial = entity.order_serial,
                authorizeKey = GenerateTruckNo(entity)
            };
            // Dates are serialized as "yyyy-MM-dd HH:mm:ss". The request id is passed separately
            // from the body, together with the JSON.
            var responseText = PostJsonWithHeaders(HttpPathApi2, Json.ToJson(model, "yyyy-MM-dd HH:mm:ss"), requestId);
            var response = ParseHttpResponse<QuasaTiaWeightUploadResponseData>(responseText);
            // 0 与 200 都算成功；重复上报（duplicate）也视为平台已收到。
            var ok = response != null && (response.code == 0 || response.code == 200) && (response.data == null || response.data.accepted || response.data.duplicate);
            // A null reply, from a failed post or a failed parse, also stores 2. A reply without
            // data counts as success, but when data is present either accepted or duplicate must
            // be set.
            weight_informationBLL.Instance.UpdateField(sn, "weight_uploadstatus", ok ? 1 : 2);
            LogHelper.Customize($"[calbedor-HTTP] 称重上报 {sn}: {(ok ? "成功" : "失败")} {response?.msg}");
        }

        /// <summary>
        /// HTTP 上报过磅图片（称重接口 HttpPathApi2）。文件名含“皮”或“tare”的图片放皮重位，其余放毛重位，各最多 8 张。
        /// </summary>
        private void UploadImagesByHttp(string sn)
        {
            var entity = weight_informationBLL.Instance.GetModelByNo(sn);
            if (entity == null)
                return;
            var model = new QuasaTiaImageUploadModel { carNumber = entity.car_number };
            int grossIndex = 0, tareIndex = 0;
            // Only files that still exist on disk are read. A picture whose base64 comes back
            // empty is skipped and does not advance either counter.
            foreach (var file in PictureManager.GetFileListBySerial(sn, opt.PicturePath).Where(File.Exists))
            {
                var name = Path.GetFileNameWithoutExtension(file);
                var base64 = KDImage.DecodeToBase64(file);
                if (string.IsNullOrWhiteSpace(base64))
                    continue;
                // imagePath takes the first usable file, whether it lands in a tare slot or a
                // gross slot.
                if (model.imagePath == null)
                    model.imagePath = file;
                // The counters are pre-incremented, so slots start at 1. For example, files "皮1",
                // "TARE2" and "front" fill tare slots 1 and 2 and gross slot 1.
                if (name.Contains("皮") || name.IndexOf("tare", StringComparison.OrdinalIgnoreCase) >= 0)
                    Image_FillTareImg(ref model, ++tareIndex, base64);
                else
                    Weight_FillGrossImg(ref model, ++grossIndex, base64);
            }
            // When no usable picture is found, nothing is posted and image_uploadstatus is left
            // unchanged.
            if (grossIndex == 0 && tareIndex == 0)
            {
                LogHelper.Customize($"[calbedor-HTTP] 未找到图片文件，单号: {sn}");
                return;
            }
            var responseText = PostJsonWithHeaders(HttpPathApi2, Json.ToJson(model, "yyyy-MM-dd HH:mm:ss"), GenerateHttpRequestId());
            var response = ParseHttpResponse<QuasaTiaImageUploadResponseData>(responseText);
            // Unlike the weight upload, success here depends only on the reply code. The data
            // flags are not checked.
            var ok = response != null && (response.code == 0 || response.code == 200);
            weight_informationBLL.Instance.UpdateField(sn, "image_uploadstatus", ok ? 1 : 2);
            LogHelper.Customize($"[calbedor-HTTP] 图片上报 {sn}: {(ok ? "成功" : "失败")} {response?.data?.imagePath}");
        }

        /// <summary>
        /// 推送车辆事件（HttpPathApi3）。平台受理并匹配到订单时返回订单号。请求或解析失败返回 null。
        /// </summary>
        private QuasaTiaVehicleEventResponseData SendVehicleEvent(string carNumber, string eventType, string direction, string eventTime, string imageUrl, string plateColor)
        {
            // Unset configuration codes are sent as empty strings rather than omitted.
            var model = new QuasaTiaVehicleEventModel
            {
                requestId = GenerateHttpRequestId(),
                eventType = eventType,
                deviceSystemCode = HttpDeviceSystemCode ?? string.Empty,
                dumpSiteCode = HttpDumpSiteCode ?? string.Empty,
                carNumber = carNumber,
                plateColor = plateColor,
                direction = direction,
                eventTime = eventTime,
                imageUrl = imageUrl ?? string.Empty,
                gateCode = HttpGateCode ?? string.Empty,
                cameraCode = HttpCameraCode ?? string.Empty,
                scaleCode = HttpScaleCode ?? string.Empty
            };
            var responseText = PostJsonWithHeaders(HttpPathApi3, Json.ToJson(model, "yyyy-MM-dd HH:mm:ss"), model.requestId);
            var response = ParseHttpResponse<QuasaTiaVehicleEventResponseData>(responseText);
            // A failed request or a non-success code gives null. A success without data gives an
            // empty object, so null alone marks failure for the caller.
            if (response == null || !(response.code == 0 || response.code == 200))
                return null;
            return response.data ?? new QuasaTiaVehicleEventResponseData();
        }

        /// <summary>
        /// 查询进出场结果（HttpPathApi4）。请求或解析失败返回 null。
        /// </summary>
        private QuasaTiaApiResponse<QuasaTiaOrderStatusResponseData> QueryOrderStatusInternal(string carNumber, string orderNo, string queryScene, string eventTime)
        {
            var model = new QuasaTiaOrderStatusQueryModel
            {
                requestId = GenerateHttpRequestId(),
                deviceSystemCode = HttpDeviceSystemCode ?? string.Empty,
                dumpSiteCode = HttpDumpSiteCode ?? string.Empty,
                carNumber = carNumber,
                orderNo = orderNo,
                queryScene = queryScene,
                eventTime = eventTime,
                gateCode = HttpGateCode ?? string.Empty
            };
            var responseText = PostJsonWithHeaders(HttpPathApi4, Json.ToJson(model, "yyyy-MM-dd HH:mm:ss"), model.requestId);
            var response = ParseHttpResponse<QuasaTiaOrderStatusResponseData>(responseText);
            // When a reply has no data, its msg is copied into a new data object as reason, so
            // callers can read data.reason without a null check. A null response is still returned
            // as null.
            if (response != null && response.data == null)
                response.data = new QuasaTiaOrderStatusResponseData { reason = response.msg };
            return response;
        }

        /// <summary>
        /// 平台在回复主题上的回执：按 truckNo（上报时存入 memo27）找到磅单，状态 "2" 记为上传成功，其它记为失败。
        /// </summary>
        private void OnMqttReceived(object sender, MessageArgs e)
        {
            try
            {
                var message = e?.Object as MqttMessage;
                // Only messages on the configured ReplyTopic are handled. While ReplyTopic is
                // empty, every message is ignored.
                if (message == null || string.IsNullOrWhiteSpace(ReplyTopic) || message.Topic != ReplyTopic)
                    return;
                LogHelper.Customize($"[calbedor] 收到平台回复: {message.Payload}");
                var reply = Json.ToObject<QuasaTiaReplyModel>(message.Payload);
                if (reply == null || string.IsNullOrWhiteSpace(reply.truckNo))
                    return;
                // The reply is matched by memo27, which must equal the truck number carried in the
                // reply.
                var entity = weight_informationBLL.Instance.Get(m => m.memo27 == reply.truckNo);
                if (entity == null)
                {
                    LogHelper.Customize($"[calbedor] 回复对应的磅单不存在: {reply.truckNo}");
                    return;
                }
                // Status is compared as the string "2". Any other value, including null, is
                // recorded as a rejection with state 2.
                var accepted = reply.status == "2";
                SetZcUploadState(entity.serial_number, accepted ? 1 : 2);
                LogHelper.Customize($"[calbedor] 单号 {entity.serial_number} 平台{(accepted ? "已接收" : "拒绝")}: {reply.msg}");
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed here, so a bad payload does not propagate
                // out of the event handler.
                LogHelper.Error("[calbedor] 处理平台回复异常: " + ex.Message);
            }
        }
    }
}
