/*
 * Pushes completed weighing records to a remote platform over two independently switched channels:
 * MQTT, gated by Enable, and HTTP, gated by HttpEnable. Records are pushed after save, on manual
 * upload and in the periodic ReUpload pass, which also returns stale failed rows to the pending
 * state and retries them. The MQTT side keeps one shared MqttHelper client, a heartbeat timer and
 * backoff fields; ConnectMqtt, the connect callbacks, the timer thread and ReUpload all read and
 * write these. The HTTP side also gates vehicle entry (AfterNewPlate) and exit (BeforeLeaving) on
 * the platform's answers. Per-record progress lives in status columns: uploadZcState for MQTT, and
 * weight/image/plate status columns for HTTP.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Timers;
using Weighing;
using System.Runtime.Caching;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.calbedor
{
    /// <summary>
    /// calbedor定制 - MQTT / HTTP 平台对接
    /// </summary>
    [CustomizeKey("A1B2C3D4-5E6F-7890-ABCD-EF1234567890", "calbedor")]
    public partial class LanteRix : Customizer
    {
        /// <summary>
        /// Shared MQTT client: null until ConnectMqtt gets past its configuration check, then kept
        /// and reused through Reconnect. It is read by uploads, heartbeats and ReUpload without any
        /// locking.
        /// </summary>
        MqttHelper mqtt;
        /// <summary>
        /// While true, ConnectMqtt returns at once. It is cleared by OnMqttConnected, by
        /// OnMqttClosed after a reconnect task ends, by the missing-configuration branch and by the
        /// exception path.
        /// </summary>
        bool isConnecting = false;
        /// <summary>
        /// Debounce stamp for BeforeLeaving, shared by every serial number. Because it starts at
        /// construction time, exit checks in the first 5 seconds after construction are refused.
        /// </summary>
        DateTime lastQueryTime = DateTime.Now;
        /// <summary>
        /// Created only when Enable is already true in the constructor, so it can be null; Dispose
        /// uses null-conditional calls for that reason.
        /// </summary>
        System.Timers.Timer heartbeatTimer;

        // 重连退避控制
        int mqttReconnectBackoffSeconds = 10; // 当前退避秒数，初始值10秒
        /// <summary>
        /// MinValue means no attempt has been made yet, and ConnectMqtt treats it as an infinite
        /// elapsed time, so the first attempt is never throttled.
        /// </summary>
        DateTime lastMqttConnectAttemptTime = DateTime.MinValue; // 上次尝试连接的时间

        // HTTP 失败状态重置的上次执行时间
        DateTime lastHttpReUploadTime = DateTime.Now.AddHours(-1);

        [Option("QZDX_MqttUrl")]
        public string MqttUrl { get; set; }

        /// <summary>
        /// 1883 is the standard unencrypted MQTT port.
        /// </summary>
        [Option("QZDX_MqttPort")]
        public int MqttPort { get; set; } = 1883;

        [Option("QZDX_MqttUser")]
        public string MqttUser { get; set; }

        [Option("QZDX_MqttPassword")]
        public string MqttPassword { get; set; }

        [Option("QZDX_UploadTopic")]
        public string UploadTopic { get; set; }

        [Option("QZDX_ReplyTopic")]
        public string ReplyTopic { get; set; }

        [Option("QZDX_HeartbeatTopic")]
        public string HeartbeatTopic { get; set; }

        /// <summary>
        /// Also used as the MQTT ClientId and as the heartbeat's truckScalesNo; when it is null the
        /// ClientId falls back to "LanteRix" and the payloads send an empty string.
        /// </summary>
        [Option("QZDX_TruckScalesNo")]
        public string TruckScalesNo { get; set; }

        [Option("QZDX_CameraNumber")]
        public string CameraNumber { get; set; }

        /// <summary>
        /// First part of the MQTT truckNo; BuildUploadModel falls back to this same literal when
        /// the property is null.
        /// </summary>
        [Option("QZDX_AgentCode")]
        public string AgentCode { get; set; } = "399990740000004";

        /// <summary>
        /// Middle part of the MQTT truckNo, placed between AgentCode and the serial number.
        /// </summary>
        [Option("QZDX_DistrictPinYin")]
        public string DistrictPinYin { get; set; } = "QUANZHOU";

        [Option("QZDX_ScalesValid")]
        public string ScalesValid { get; set; }

        /// <summary>
        /// Copied unchanged into each heartbeat together with ScalesValidETime; nothing here checks
        /// either value.
        /// </summary>
        [Option("QZDX_ScalesValidSTime")]
        public long ScalesValidSTime { get; set; }

        [Option("QZDX_ScalesValidETime")]
        public long ScalesValidETime { get; set; }

        /// <summary>
        /// Master switch for MQTT. It is read in the constructor (connect plus heartbeat), in
        /// AfterSaved, UploadByHand and ReUpload.
        /// </summary>
        [Option("QZDX_Enable")]
        public bool Enable { get; set; } = false;

        /// <summary>
        /// 设备类型（上报数据中的 deviceType）
        /// </summary>
        [Option("QZDX_DeviceType")]
        public int DeviceType { get; set; }

        /// <summary>
        /// 智采MQTT上传 - 重传/批量上传功能是否启用
        /// 关闭后重传管理器不执行 MQTT 补传
        /// </summary>
        [Option("QZDX_AutoUploadEnabled")]
        public bool AutoUploadEnabled { get; set; } = false;

        // ===================== HTTP 接口配置 =====================

        /// <summary>HTTP 方式开关（与 MQTT 方式并列开关，互不影响）</summary>
        [Option("QZDX_HTTP_Enable")]
        public bool HttpEnable { get; set; } = false;

        /// <summary>HTTP 基础地址</summary>
        [Option("QZDX_HTTP_BaseUrl")]
        public string HttpBaseUrl { get; set; } = "http://127.0.0.1/dmp-plat/v2/api";

        /// <summary>HTTP 设备编码（对应请求头 deviceCode）</summary>
        [Option("QZDX_HTTP_DeviceCode")]
        public string HttpDeviceCode { get; set; }

        /// <summary>HTTP 设备密钥（对应请求头 deviceSecret）</summary>
        [Option("QZDX_HTTP_DeviceSecret")]
        public string HttpDeviceSecret { get; set; }

        /// <summary>HTTP 填埋场编码（body dumpSiteCode）</summary>
        [Option("QZDX_HTTP_DumpSiteCode")]
        public string HttpDumpSiteCode { get; set; }

        /// <summary>HTTP 设备系统编码（body deviceSystemCode）</summary>
        [Option("QZDX_HTTP_DeviceSystemCode")]
        public string HttpDeviceSystemCode { get; set; }

        /// <summary>HTTP 进场道闸编码（body gateCode）</summary>
        [Option("QZDX_HTTP_GateCode")]
        public string HttpGateCode { get; set; }

        /// <summary>HTTP 摄像头编码（body cameraCode）</summary>
        [Option("QZDX_HTTP_CameraCode")]
        public string HttpCameraCode { get; set; }

        /// <summary>HTTP 地磅编码（body scaleCode）</summary>
        [Option("QZDX_HTTP_ScaleCode")]
        public string HttpScaleCode { get; set; }

        /// <summary>HTTP 车辆进出场授权密钥（用于 truckNo MD5）</summary>
        [Option("QZDX_HTTP_AuthorizeKey")]
        public string HttpAuthorizeKey { get; set; }

        /// <summary>HTTP 上报示重量接口路径</summary>
        [Option("QZDX_HTTP_PathApi2")]
        public string HttpPathApi2 { get; set; } = "/iot/gate/api/2";

        /// <summary>HTTP 推送车辆事件接口路径</summary>
        [Option("QZDX_HTTP_PathApi3")]
        public string HttpPathApi3 { get; set; } = "/iot/gate/api/3";

        /// <summary>HTTP 查询进出场结果接口路径</summary>
        [Option("QZDX_HTTP_PathApi4")]
        public string HttpPathApi4 { get; set; } = "/iot/gate/api/4";

        /// <summary>HTTP 查询控制码接口路径</summary>
        [Option("QZDX_HTTP_PathApi7")]
        public string HttpPathApi7 { get; set; } = "/iot/gate/api/7";

        /// <summary>HTTP 方式自动上传开关（独立于 MQTT 的 AutoUploadEnabled）</summary>
        [Option("QZDX_HTTP_AutoUploadEnabled")]
        public bool HttpAutoUploadEnabled { get; set; } = false;

        // ===================== 构造函数 =====================

        public LanteRix()
        {
            // These two flags are set whatever the channel switches say; ReUpload and UploadByHand
            // then check Enable and HttpEnable themselves.
            ReuploadEnable = true;
            CustomizeUpLoadByHandEnable = true;

            // Enable is read once at construction. If it only becomes true later, the heartbeat
            // timer never starts here, although ReUpload still calls ConnectMqtt when Enable and
            // AutoUploadEnabled are both true.
            if (Enable)
            {
                // 确保 MQTT 长连接已建立
                ConnectMqtt();

                // Starts even while the connection is still pending; SendHeartbeat simply skips
                // ticks while the client is disconnected.
                StartHeartbeatTimer();
            }
            else
            {
                LogHelper.Customize("[calbedor] 组件未启用，跳过 MQTT 连接");
            }
        }

        // 单例
        public static readonly LanteRix Instance = new LanteRix();

        /// <summary>重传管理器调用：检查未上传记录并补传</summary>
        public override void ReUpload()
        {
            // ---- MQTT 补传（依赖 MQTT 连接与 AutoUploadEnabled 开关）----
            if (Enable && AutoUploadEnabled)
            {
                // When the client is down, this pass only asks ConnectMqtt for a reconnect
                // (subject to backoff) and uploads nothing; pending rows wait for a later pass.
                try
                {
                    // ---- 连接已断线：尝试重连，跳过本次补传 ----
                    if (mqtt == null || !mqtt.IsConnected)
                    {
                        ConnectMqtt();
                    }
                    else
                    {
                        // 定时重置长时间处于补传失败状态（状态=2）的记录，避免永久卡住
                        if ((DateTime.Now - LastReUploadTime).TotalMinutes > 10)
                        {
                            // Runs only on connected passes, at most once per 10 minutes, because
                            // LastReUploadTime is advanced only here. The returned count is the
                            // number of rows reset.
                            int resetCount = weight_informationBLL.Instance.ResetErrorZcUploadState();
                            if (resetCount > 0)
                            {
                                LogHelper.Customize($"[calbedor] 重置 {resetCount} 条未上传/失败记录的上传状态");
                            }
                            LastReUploadTime = DateTime.Now;
                        }

                        // ---- MQTT：查询需要补传的数据 ----
                        var strings = weight_informationBLL.Instance
                            .GetList("uploadZcState=0")
                            .Select(e => e.serial_number);

                        // GetList runs once, but Select is lazy, so each Count() and the foreach
                        // re-project that same fetched list.
                        if (strings != null && strings.Count() > 0)
                        {
                            LogHelper.Customize($"[calbedor] 开始补传 {strings.Count()} 条未上传数据");

                            // Each serial has its own try, so one failing record does not stop the
                            // rest. UploadWeightToMqtt itself moves the record to state 3 (sent)
                            // or 2 (failed), or leaves it at 0 for non-complete records.
                            foreach (var sn in strings)
                            {
                                try
                                {
                                    UploadWeightToMqtt(sn);
                                }
                                catch (Exception ex)
                                {
                                    LogHelper.Error($"[calbedor] 补传单号 {sn} 异常: {ex.Message}");
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Error("[calbedor] 补传异常: " + e.Message);
                }
            }

            // ---- HTTP 补传（依赖 HttpEnable 与 HttpAutoUploadEnabled，与 MQTT 开关完全独立）----
            if (HttpEnable && HttpAutoUploadEnabled) // 🔥 重要：独立判断 HTTP 方式开启状态
            {
                try
                {
                    // 定时重置 HTTP 长时间处于补传失败状态（weight_uploadstatus=2）的记录
                    if ((DateTime.Now - lastHttpReUploadTime).TotalMinutes > 10)
                    {
                        // Each HTTP status column is reset on its own, from 2 back to 0, but only
                        // for rows modified in the last 24 hours. Older failures stay at 2 and are
                        // never retried. lastHttpReUploadTime starts an hour in the past, so the
                        // first HTTP pass runs this reset at once.
                        int resetCount = weight_informationBLL.Instance.Execute(
                            "UPDATE weight_information SET weight_uploadstatus=0 WHERE weight_uploadstatus=2 AND modifytime > DATE_SUB(NOW(), INTERVAL 24 HOUR)");
                        resetCount += weight_informationBLL.Instance.Execute(
                            "UPDATE weight_information SET image_uploadstatus=0 WHERE image_uploadstatus=2 AND modifytime > DATE_SUB(NOW(), INTERVAL 24 HOUR)");
                        resetCount += weight_informationBLL.Instance.Execute(
                            "UPDATE weight_information SET plate_uploadstatus=0 WHERE plate_uploadstatus=2 AND modifytime > DATE_SUB(NOW(), INTERVAL 24 HOUR)");
                        if (resetCount > 0)
                        {
                            LogHelper.Download($"[calbedor-HTTP] 重置 {resetCount} 条失败上传记录的状态");
                        }
                        // Advanced even when nothing was reset, so the three UPDATEs run at most
                        // once per 10 minutes.
                        lastHttpReUploadTime = DateTime.Now;
                    }

                    // HTTP：重传称重数据（weight_uploadstatus=0）
                    var weightSns = weight_informationBLL.Instance
                        .GetList("weight_uploadstatus=0")
                        .Select(e => e.serial_number);

                    // Retries weight rows at state 0. plate_uploadstatus is reset above, but this
                    // pass retries only weight and image rows.
                    if (weightSns != null && weightSns.Count() > 0)
                    {
                        LogHelper.Customize($"[calbedor-HTTP] 开始补传称重数据 {weightSns.Count()} 条");
                        foreach (var sn in weightSns)
                        {
                            try
                            {
                                UploadWeightByHttp(sn);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Error($"[calbedor-HTTP] 补传称重 {sn} 异常: {ex.Message}");
                            }
                        }
                    }

                    // HTTP：重传图片（image_uploadstatus=0）
                    var imageSns = weight_informationBLL.Instance
                        .GetList("image_uploadstatus=0")
                        .Select(e => e.serial_number);

                    // Image retries use their own status column, so a record can be pending for
                    // images after its weight upload has already succeeded.
                    if (imageSns != null && imageSns.Count() > 0)
                    {
                        LogHelper.Customize($"[calbedor-HTTP] 开始补传称重数据 {imageSns.Count()} 条");
                        foreach (var sn in imageSns)
                        {
                            try
                            {
                                UploadImagesByHttp(sn);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.Error($"[calbedor-HTTP] 补传图片 {sn} 异常: {ex.Message}");
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Error("[calbedor-HTTP] 补传异常: " + e.Message);
                }
            }
        }

        /// <summary>
        /// With only MQTT enabled, nothing is sent here; MQTT records go out through ReUpload or
        /// UploadByHand. Every path returns null.
        /// </summary>
        public override SavedResponse AfterSaved(string sn)
        {
            // 🔥 只有当 MQTT 和 HTTP 都未启用时才跳过
            if (!Enable && !HttpEnable)
                return null;

            // A single try covers both HTTP calls, so an exception from the weight upload also
            // skips the image upload for this record.
            try
            {
                // ==================== HTTP 上报：称重数据 + 图片数据 ====================
                if (HttpEnable)
                {
                    // 上报称重数据
                    UploadWeightByHttp(sn);

                    // 上报图片数据
                    weight_informationBLL.Instance.GetModelByNo(sn);
                    UploadImagesByHttp(sn);
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"[calbedor-HTTP] 保存后上报异常 {sn}: {e.Message}");
            }
            return null;
        }

        /// <summary>
        /// 人工上报：手动点击"上传"按钮时调用
        /// </summary>
        public override CustomizeResponse UploadByHand(string sn)
        {
            // Runs MQTT, then HTTP, then images in order; an exception in an earlier step skips
            // the later ones. Every path returns null, so the caller never gets a failure
            // response.
            try
            {
                // ==================== MQTT 方式 ====================
                if (Enable)
                {
                    // Goes through the same checks as ReUpload, so a record that is not complete
                    // is skipped here too.
                    UploadWeightToMqtt(sn);
                }

                // ==================== HTTP 方式 ====================
                if (HttpEnable)
                {
                    UploadWeightByHttp(sn);
                }

                // 图片上传（与模式无关，共用）
                UploadImagesByHttp(sn);

                return null;
            }
            catch (Exception e)
            {
                LogHelper.Error($"[calbedor] 人工上报异常 {sn}: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// 上牌模式：自动触发场内车辆事件推送
        /// </summary>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo pi)
        {
            // 仅 HTTP 模式启用
            if (!HttpEnable) return null;

            try
            {
                // A missing or blank plate returns null, so entry goes ahead without any platform
                // call.
                if (pi == null || string.IsNullOrWhiteSpace(pi.Plate)) return null;

                // 查询当前车辆是否有未完成的订单，仅对无未完成订单的车辆推送事件
                var entity = weight_informationBLL.Instance.GetIncompletedOrderByCarNumber(pi.Plate);
                // A vehicle that already has an incomplete order is taken to be inside the site
                // and passes with null; only vehicles with no open order are checked with the
                // platform.
                if (entity == null)
                {
                    // Inside this branch entity is null, so vehicleStatus is always "0".
                    string vehicleStatus = entity != null ? "1" : "0";

                    // A null result means the call or the parse failed; it is handled by the else
                    // branch below.
                    var data = SendVehicleEvent(pi.Plate, "iot-weighEvent", vehicleStatus, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), null, pi.PlateColor);
                    if (data != null)
                    {
                        // An explicit rejection cancels entry and shows the same text on LED,
                        // voice and notification.
                        if (!data.accepted)
                        {
                            LogHelper.Customize("[calbedor-HTTP] 上牌场内事件 " + pi.Plate + "不是经济区车辆，禁止通行");
                            return new CustomizePlateResponse
                            {
                                Cancel = true,
                                Led = $"{pi.Plate}不是经济区车辆，禁止通行",
                                Voice = $"{pi.Plate}不是经济区车辆，禁止通行",
                                Notify = $"{pi.Plate}不是经济区车辆，禁止通行"
                            };
                        }
                    }
                    else
                    {
                        // A failed call is treated like a rejection: entry is cancelled rather
                        // than allowed.
                        LogHelper.Customize("[calbedor-HTTP] 上牌场内事件 " + pi.Plate + "接口调用失败，不允许开放道闸");
                        return new CustomizePlateResponse
                        {
                            Cancel = true,
                            Led = $"{pi.Plate}不是经济区车辆，接口异常禁止通行",
                            Voice = $"{pi.Plate}不是经济区车辆，接口异常禁止通行",
                            Notify = $"{pi.Plate}不是经济区车辆，接口异常禁止通行"
                        };
                    }
                }
            }
            catch (Exception e)
            {
                // An exception only logs and then falls through to return null, so in that case
                // entry is not cancelled.
                LogHelper.Error($"[calbedor-HTTP] 上牌逻辑异常: {e.Message}");
            }

            return null;
        }

        /// <summary>出口放行前置检查</summary>
        public override CustomizeResponse BeforeLeaving(string sn)
        {
            // 仅 HTTP 模式启用
            if (!HttpEnable) return null;

            try
            {
                // Exit flow: validate the record, pass any record that is not complete, debounce,
                // query the platform by stored order number, then allow or cancel based on the
                // reply.
                var entity = weight_informationBLL.Instance.GetModelByNo(sn);
                // A missing record or blank plate cancels exit. With a null entity,
                // entity?.car_number yields null, so the message begins directly with the text.
                if (entity == null || string.IsNullOrWhiteSpace(entity.car_number))
                {
                    return new CustomizeResponse { Cancel = true, Led = entity?.car_number + "不是经济区车辆，禁止通行", Voice = entity?.car_number + "不是经济区车辆，禁止通行", Notify = entity?.car_number + "不是经济区车辆，禁止通行" };
                }

                // 只允许出站 (0x1)
                if (entity.data_status != weight_statusEnum.complete) return null;

                // 5 秒防重击
                if (lastQueryTime.AddSeconds(5) > DateTime.Now) return new CustomizeResponse { Cancel = true };
                // Only calls that reach this point restart the 5-second window. Records that are
                // not complete return earlier and do not touch it. A second exit check for any
                // vehicle within 5 s is cancelled with no message.
                lastQueryTime = DateTime.Now;

                // 使用持久化的 orderNo 查询平台进出场结果
                string memo28 = entity.memo28 ?? string.Empty;
                // memo28 holds the order number used for the query; a null value is sent as an
                // empty string. The scene is fixed to "gate".
                var res = QueryOrderStatusInternal(entity.car_number, memo28, "gate", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // A null result covers a missing base URL, a request exception, an empty body and
                // an unparseable body; all of them cancel exit.
                if (res == null)
                {
                    return new CustomizeResponse { Cancel = true, Led = entity.car_number + "查询出站允许异常，禁止通行", Voice = entity.car_number + "查询出站允许异常，禁止通行", Notify = entity.car_number + "查询出站允许异常，禁止通行" };
                }

                // Both 0 and 200 count as success. allowOpenGate then decides, and the platform's
                // reason text is displayed whether exit is allowed or refused.
                if (res.code == 0 || res.code == 200)
                {
                    string msg = res.data.reason;
                    if (!res.data.allowOpenGate)
                    {
                        return new CustomizeResponse { Led = msg, Voice = msg, Notify = msg, Cancel = true };
                    }
                    return new CustomizeResponse { Led = msg, Voice = msg, Notify = msg, Cancel = false };
                }
                else
                {
                    // Any other code cancels exit, with the platform's msg embedded in the
                    // displayed text.
                    string msg = res.msg;
                    return new CustomizeResponse { Cancel = true, Led = entity.car_number + "不是经济区车辆(" + msg + ")，禁止通行", Voice = entity.car_number + "不是经济区车辆(" + msg + ")，禁止通行", Notify = entity.car_number + "不是经济区车辆(" + msg + ")，禁止通行" };
                }
            }
            catch (Exception e)
            {
                // Unlike AfterNewPlate, an exception here cancels; the exception message is shown
                // on all three outputs.
                LogHelper.Error("[calbedor-HTTP] 出口运行逻辑异常: " + e.Message);
                return new CustomizeResponse { Led = e.Message, Voice = e.Message, Notify = e.Message, Cancel = true };
            }
        }

        /// <summary>
        /// 通过 MQTT 上报单个磅单的重量数据
        /// </summary>
        private void UploadWeightToMqtt(string sn)
        {
            // Flow: load the record, require complete status, build the payload, store truckNo in
            // memo27, publish, then record state 3 or 2.
            if (string.IsNullOrWhiteSpace(sn))
                return;

            var entity = weight_informationBLL.Instance.GetModelByNo(sn);
            if (entity == null)
            {
                LogHelper.Customize($"[calbedor] 未找到磅单记录: {sn}");
                return;
            }

            // Only outbound (complete) records are reported. Other statuses are skipped and
            // their upload state is left unchanged.
            if (entity.data_status != weight_statusEnum.complete)
            {
                // Such a record keeps uploadZcState 0, so each ReUpload pass fetches it and skips
                // it again until it becomes complete.
                LogHelper.Customize($"[calbedor] 磅单 {sn} 状态非出站，跳过上报");
                return;
            }

            var data = BuildUploadModel(entity);
            if (data == null)
            {
                // State 2 falls outside ReUpload's uploadZcState=0 query; the record is retried
                // only after ResetErrorZcUploadState resets it.
                SetZcUploadState(sn, 2); // 构建失败
                return;
            }

            // Written before publishing, so memo27 holds the truckNo even when the publish branch
            // below fails.
            weight_informationBLL.Instance.UpdateField(sn, "memo27", data.truckNo);

            var json = Json.ToJson(data, "yyyy-MM-dd HH:mm:ss");

            LogHelper.Customize($"[calbedor] 上传数据 - 单号:{sn}, 数据:{json}");

            // Publishing needs a connected client and a non-blank topic; otherwise the record is
            // marked failed instead of being left pending.
            if (mqtt != null && mqtt.IsConnected && !string.IsNullOrWhiteSpace(UploadTopic))
            {
                mqtt.Publish(UploadTopic, json);
                // State 3 is neither 0 nor 2, so neither the retry query nor the 10-minute reset
                // in ReUpload resends this record.
                SetZcUploadState(sn, 3); // MQTT 已发出，进入等待回复
                LogHelper.Customize($"[calbedor] MQTT发送成功 Topic:{UploadTopic}, 单号:{sn}, memo27:{data.truckNo}");
            }
            else
            {
                string reason = (mqtt == null || !mqtt.IsConnected) ? "MQTT未连接" : string.IsNullOrWhiteSpace(UploadTopic) ? "Topic空" : "未知原因";
                LogHelper.Error($"[calbedor] {reason}, 无法上传: {sn}");
                SetZcUploadState(sn, 2); // MQTT 连接失败
            }
        }

        /// <summary>
        /// 构造 MQTT 上传数据模型（只构造，不写 DB）
        /// </summary>
        private QuasaTiaUploadModel BuildUploadModel(weight_informationEntity entity)
        {
            // Returns null for any record that cannot be reported; UploadWeightToMqtt marks such
            // records with state 2.
            if (entity == null) return null;

            try
            {
                if (string.IsNullOrWhiteSpace(entity.car_number))
                {
                    LogHelper.Customize($"[calbedor] 车牌号为空，跳过上报: {entity.serial_number}");
                    return null;
                }

                // Gross and tare must both be present and non-zero. Net only has to be present, so
                // a net weight of 0 is accepted.
                if (!entity.gross_weight.HasValue || entity.gross_weight.Value == 0)
                {
                    LogHelper.Customize($"[calbedor] 毛重为0或无效，跳过上报: {entity.serial_number}");
                    return null;
                }

                if (!entity.tare_weight.HasValue || entity.tare_weight.Value == 0)
                {
                    LogHelper.Customize($"[calbedor] 射重为0或无效，跳过上报: {entity.serial_number}");
                    return null;
                }

                if (!entity.net_weight.HasValue)
                {
                    LogHelper.Customize($"[calbedor] 净重无效，跳过上报: {entity.serial_number}");
                    return null;
                }

                // Concatenation with no separators. For example, AgentCode "X1", DistrictPinYin
                // "CITY" and serial "0001" give "X1CITY0001".
                string truckNo = (AgentCode ?? "399990740000004") + (DistrictPinYin ?? "QUANZHOU") + entity.serial_number;

                // All three weights use unit1, so they are scaled together; see ConvertWeight.
                double grossWeight = ConvertWeight(entity.gross_weight.Value, entity.unit1);
                double tareWeight = ConvertWeight(entity.tare_weight.Value, entity.unit1);
                double netWeight = ConvertWeight(entity.net_weight.Value, entity.unit1);

                // A blank or unparseable time becomes 0 in the payload; it is not rejected.
                long grossDate = ConvertToUnixTimeMs(entity.gross_weight_time);
                long tareDate = ConvertToUnixTimeMs(entity.tare_weight_time);

                // Never null: missing or unreadable images give an empty list, so the record is
                // still uploaded.
                var fileArray = BuildFileArray(entity.serial_number);

                return new QuasaTiaUploadModel
                {
                    plateNumber = entity.car_number,
                    deviceType = DeviceType,
                    truckScalesNo = TruckScalesNo ?? string.Empty,
                    cameraNumber = CameraNumber ?? string.Empty,
                    truckNo = truckNo,
                    grossweight = grossWeight,
                    grossdate = grossDate,
                    tareweight = tareWeight,
                    taredate = tareDate,
                    netweight = netWeight,
                    fileArray = fileArray
                };
            }
            catch (Exception e)
            {
                LogHelper.Error($"[calbedor] 构建上传数据异常 {entity.serial_number}: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// 构建图片文件数组。
        /// 文件名含"进场"/"入场"的图片作为 truckPicType=2（二次图片）
        /// 文件名含"磅单"的图片作为 truckPicType=1（主图片）
        /// 每类最多取一张。
        /// </summary>
        private List<QuasaTiaFileItem> BuildFileArray(string serialNumber)
        {
            // Picks at most one type-2 file and one type-1 file, chosen by keywords in the file
            // name and taken in the order the list returns them.
            var files = new List<QuasaTiaFileItem>();

            try
            {
                var allFiles = PictureManager.GetFileListBySerial(serialNumber, opt.PicturePath);

                if (allFiles != null && allFiles.Any())
                {
                    bool secondAdded = false;
                    bool firstAdded = false;

                    foreach (var filePath in allFiles)
                    {
                        // Stops as soon as both slots are filled; later files are never read.
                        if (firstAdded && secondAdded)
                        {
                            break;
                        }

                        try
                        {
                            if (!File.Exists(filePath))
                                continue;

                            string fileName = Path.GetFileNameWithoutExtension(filePath);
                            // The reported name always ends in ".jpg", whatever the file's real
                            // extension.
                            string truckPic = fileName + ".jpg";

                            // 二次图片（进场/入场图片）：truckPicType=2
                            bool isSecondary = fileName.Contains("进场") ||
                                               fileName.Contains("入场");

                            // 一次图片（磅单图片）：truckPicType=1
                            bool isPrimary = fileName.Contains("磅单");

                            // A name that is both secondary and primary is skipped once the
                            // secondary slot is filled, even if the primary slot is still empty.
                            if (secondAdded && isSecondary)
                            {
                                continue;
                            }

                            if (firstAdded && isPrimary)
                            {
                                continue;
                            }

                            if (!isSecondary && !isPrimary)
                            {
                                continue;
                            }

                            // Secondary wins: a name containing both "进场" and "磅单" is sent as type
                            // 2.
                            int truckPicType = isSecondary ? 2 : 1;
                            // An empty result adds nothing and leaves both flags unset, so a later
                            // file can still fill that slot.
                            string truckPicData = KDImage.DecodeToBase64(filePath);

                            if (!string.IsNullOrWhiteSpace(truckPicData))
                            {
                                files.Add(new QuasaTiaFileItem
                                {
                                    truckPic = truckPic,
                                    truckPicType = truckPicType,
                                    truckPicData = truckPicData
                                });

                                // One file can set both flags. In the example above, a single
                                // type-2 entry fills both slots, and the loop ends with no type-1
                                // picture.
                                if (isSecondary)
                                {
                                    secondAdded = true;
                                }
                                if (isPrimary)
                                {
                                    firstAdded = true;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure on one file is logged and the loop moves on to the next
                            // file.
                            LogHelper.Customize($"[calbedor] 处理图片 {filePath} 异常: {ex.Message}");
                        }

                    }
                }
                else
                {
                    LogHelper.Customize($"[calbedor] 未找到图片文件，单号: {serialNumber}");
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"[calbedor] 构建图片数组异常 {serialNumber}: {e.Message}");
            }

            return files;
        }

        /// <summary>
        /// Only the unit "t" (trimmed, case-insensitive) is multiplied by 1000; for example, 12.345
        /// with unit " T " becomes 12345. Any other unit, or a blank one, passes through unchanged.
        /// </summary>
        private double ConvertWeight(decimal weight, string unit)
        {
            if (!string.IsNullOrWhiteSpace(unit) && unit.Trim().ToLower() == "t")
            {
                return (double)(weight * 1000);
            }
            return (double)weight;
        }

        private long ConvertToUnixTimeMs(string dateTimeStr)
        {
            if (string.IsNullOrWhiteSpace(dateTimeStr))
                return 0;

            // TryParse uses the current culture. A string without zone information parses with
            // Kind Unspecified, which this constructor accepts with any offset. For example, a
            // wall-clock time of 08:00 becomes 00:00 UTC in milliseconds.
            if (DateTime.TryParse(dateTimeStr, out DateTime dt))
            {
                // 按东八区 (+08:00) 解释时间
                return new DateTimeOffset(dt, TimeSpan.FromHours(8)).ToUnixTimeMilliseconds();
            }

            // Unparseable text returns 0, the same as blank input.
            return 0;
        }

        // ===================== HTTP 接口封装 =====================

        /// <summary>
        /// 构建 HTTP 请求头字典
        /// </summary>
        private Dictionary<string, string> BuildHttpHeaders(string requestId)
        {
            // Unset credentials are sent as empty header values rather than being left out.
            var headers = new Dictionary<string, string>
            {
                ["deviceCode"] = HttpDeviceCode ?? string.Empty,
                ["deviceSecret"] = HttpDeviceSecret ?? string.Empty
            };
            // requestId is added only when it is non-blank, so callers can omit it.
            if (!string.IsNullOrWhiteSpace(requestId))
            {
                headers["requestId"] = requestId;
            }
            return headers;
        }

        /// <summary>
        /// 基础 HTTP 请求（带请求头）
        /// </summary>
        private string PostJsonWithHeaders(string path, string jsonBody, string requestId)
        {
            // Returns null, which callers handle the same way as a failed request.
            if (string.IsNullOrWhiteSpace(HttpBaseUrl))
            {
                LogHelper.Error("[calbedor-HTTP] HttpBaseUrl 未配置");
                return null;
            }
            // Plain concatenation. The defaults pair a base without a trailing slash with paths
            // that start with "/", so changing either setting must keep exactly one slash between
            // them.
            string url = HttpBaseUrl + path;
            var headers = BuildHttpHeaders(requestId);
            LogHelper.Customize($"[calbedor-HTTP] POST {url}, 请求体: {jsonBody}");
            try
            {
                // Any body that comes back without an exception is returned, including bodies that
                // carry error codes; only exceptions turn into null.
                string responseText = HttpHelper.PostText(url, jsonBody, "application/json", headers, null);
                LogHelper.Customize($"[calbedor-HTTP] 响应体: {responseText}");
                return responseText;
            }
            catch (Exception e)
            {
                LogHelper.Error($"[calbedor-HTTP] 请求 {url} 失败: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// 解析 HTTP 响应为统一结构
        /// </summary>
        private QuasaTiaApiResponse<T> ParseHttpResponse<T>(string responseText) where T : class
        {
            // Blank text and invalid JSON both return null, so callers cannot tell a network
            // failure from a malformed reply.
            if (string.IsNullOrWhiteSpace(responseText))
                return null;
            try
            {
                return Json.ToObject<QuasaTiaApiResponse<T>>(responseText);
            }
            catch (Exception e)
            {
                LogHelper.Error($"[calbedor-HTTP] 解析响应失败: {responseText}, 异常: {e.Message}");
                return null;
            }
        }

        /// <summary>
        /// 生成 requestId 供 HTTP 接口使用（设备系统编码 + 时间戳）
        /// </summary>
        private string GenerateHttpRequestId()
        {
            // Builds the system code (or "QuasaTia" when unset) followed by a 17-digit local
            // timestamp down to milliseconds; two calls in the same millisecond give the same id.
            return string.Format("{0}{1:yyyyMMddHHmmssfff}", HttpDeviceSystemCode ?? "QuasaTia", DateTime.Now);
        }

        /// <summary>
        /// 生成 truckNo = MD5(站点编号 + 单号 + 净重 + 授权密钥)，32 位小写
        /// </summary>
        private string GenerateTruckNo(weight_informationEntity entity)
        {
            // Joins station id, serial, net weight and key with no separators. A decimal keeps its
            // scale when formatted, so net weights of 12.5 and 12.50 produce different hashes, and
            // a null net weight formats as an empty string.
            string raw = string.Format("{0}{1}{2}{3}",
                opt.stationid ?? string.Empty,
                entity.serial_number,
                entity.net_weight,
                HttpAuthorizeKey ?? string.Empty);

            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(raw));
                var sb = new StringBuilder();
                foreach (byte b in hash)
                {
                    // "x2" gives two lowercase hex digits per byte, so the 16-byte MD5 hash
                    // becomes 32 characters.
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 查询进出场结果（公开方法，供其他模块调用）
        /// </summary>
        public QuasaTiaOrderStatusResponseData QueryOrderStatus(string carNumber, string orderNo, string queryScene, string eventTime)
        {
            // Returns only the data part; null when the request or parse failed. The response code
            // is not exposed to the caller.
            var response = QueryOrderStatusInternal(carNumber, orderNo, queryScene, eventTime);
            return response?.data;
        }

        /// <summary>
        /// 按序号写入 QuasaTiaImageUploadModel 的毛重图片
        /// </summary>
        private static void Weight_FillGrossImg(ref QuasaTiaImageUploadModel model, int picIndex, string base64)
        {
            // Only indexes 1 to 8 map to a field; any other index is silently ignored.
            switch (picIndex)
            {
                case 1: model.grossImg1 = base64; break;
                case 2: model.grossImg2 = base64; break;
                case 3: model.grossImg3 = base64; break;
                case 4: model.grossImg4 = base64; break;
                case 5: model.grossImg5 = base64; break;
                case 6: model.grossImg6 = base64; break;
                case 7: model.grossImg7 = base64; break;
                case 8: model.grossImg8 = base64; break;
            }
        }

        private static void Image_FillTareImg(ref QuasaTiaImageUploadModel model, int picIndex, string base64)
        {
            switch (picIndex)
            {
                case 1: model.tareImg1 = base64; break;
                case 2: model.tareImg2 = base64; break;
                case 3: model.tareImg3 = base64; break;
                case 4: model.tareImg4 = base64; break;
                case 5: model.tareImg5 = base64; break;
                case 6: model.tareImg6 = base64; break;
                case 7: model.tareImg7 = base64; break;
                case 8: model.tareImg8 = base64; break;
            }
        }

        /// <summary>
        /// 测试 HTTP 连接（向上报示重量接口发送测试车辆事件）
        /// </summary>
        public string TestHttpConnection()
        {
            try
            {
                // Posts a fixed sample event to HttpPathApi2 and returns the raw response text, or
                // null on failure, so the caller can see exactly what the server answered.
                var model = new QuasaTiaVehicleEventModel
                {
                    requestId = GenerateHttpRequestId(),
                    eventType = "iot-weighEvent",
                    deviceSystemCode = HttpDeviceSystemCode ?? string.Empty,
                    dumpSiteCode = HttpDumpSiteCode ?? string.Empty,
                    // 测试用车辆数据
                    carNumber = "京B00001",
                    plateColor = "1",
                    direction = "1",
                    eventTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    imageUrl = string.Empty
                };
                string jsonBody = Json.ToJson(model, "yyyy-MM-dd HH:mm:ss");
                var responseText = PostJsonWithHeaders(HttpPathApi2, jsonBody, model.requestId);
                return responseText;
            }
            catch (Exception e)
            {
                LogHelper.Error("[calbedor-HTTP] 测试连接异常: " + e.Message);
                return null;
            }
        }

        #region 析构与基础事件处理

        /// <summary>
        /// 释放资源 - 模块卸载时由框架自动调用
        /// </summary>
        public override void Dispose()
        {
            // The timer is stopped before the client, so no heartbeat fires on a client that is
            // shutting down.
            try
            {
                // 停止心跳定时器
                heartbeatTimer?.Stop();
                heartbeatTimer?.Dispose();

                // 停止 MQTT 连接
                mqtt?.Stop();

                LogHelper.Customize("[calbedor] 模块已卸载，MQTT 已断开");
            }
            catch (Exception e)
            {
                LogHelper.Error("[calbedor] 卸载异常: " + e.Message);
            }

            // Runs after the try/catch, so the base cleanup still happens when stopping the timer
            // or the client throws.
            base.Dispose();
        }

        /// <summary>
        /// MQTT 重连任务结束后回调：清空连接状态标记（Connected 事件会负责后续订阅）
        /// </summary>
        private void OnMqttClosed(Task task)
        {
            // Runs as a continuation of the Reconnect task whether that task succeeded, faulted or
            // was cancelled, and frees ConnectMqtt for its next attempt. A failed reconnect leaves
            // the backoff unchanged; only thrown exceptions in ConnectMqtt double it.
            isConnecting = false;

            if (mqtt.IsConnected)
            {
                // 连接已恢复（Connected 事件已处理退避清零），此处只需确保状态干净
                mqttReconnectBackoffSeconds = 10;
            }
        }

        /// <summary>
        /// 心跳定时器回调：发送心跳
        /// </summary>
        private void OnHeartbeatTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // System.Timers raises Elapsed on a thread-pool thread, so this can run at the same
            // time as ReUpload and uses the same client.
            SendHeartbeat();
        }

        /// <summary>
        /// 发送心跳（定时器回调：每30秒执行，构建心跳消息并发布到心跳 Topic）
        /// </summary>
        private void SendHeartbeat()
        {
            try
            {
                // Heartbeats only check the connection and never reconnect; reconnects come from
                // ReUpload calling ConnectMqtt.
                if (mqtt == null || !mqtt.IsConnected)
                    return;

                if (string.IsNullOrWhiteSpace(HeartbeatTopic))
                    return;

                // uploadTime is the current UTC time in Unix milliseconds, unlike record times,
                // which are read as +08:00 local times.
                var heartbeat = new QuasaTiaHeartbeatModel
                {
                    truckScalesNo = TruckScalesNo ?? string.Empty,
                    uploadTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    scalesValid = ScalesValid ?? string.Empty,
                    scalesValidSTime = ScalesValidSTime,
                    scalesValidETime = ScalesValidETime
                };
                string json = Json.ToJson(heartbeat, "yyyy-MM-dd HH:mm:ss");
                mqtt.Publish(HeartbeatTopic, json);
            }
            catch (Exception e)
            {
                LogHelper.Error("[calbedor] 心跳发送异常: " + e.Message);
            }
        }
        #endregion

        #region MQTT 方式专属方法

        /// <summary>用于 MQTT：确保 MQTT 长连接已建立；已有连接断开时发起重连，连接恢复时由 Connected 事件重新订阅</summary>
        private void ConnectMqtt()
        {
            // Gates, in order: an attempt already in progress, an already connected client, the
            // backoff window; then either reconnect the existing client or create a new one.
            try
            {
                // 退避等待中：静默返回，不刷屏
                if (isConnecting)
                    return;

                // 已连接且空闲：直接返回
                if (mqtt != null && mqtt.IsConnected)
                {
                    // A healthy connection resets the backoff to 10 s, the same value
                    // OnMqttConnected sets.
                    isConnecting = false;
                    mqttReconnectBackoffSeconds = 10; // 连接稳定，清空退避计数
                    return;
                }

                // 距上次尝试不足退避间隔：直接返回
                var elapsedSinceLast = lastMqttConnectAttemptTime == DateTime.MinValue
                    ? double.MaxValue
                    : (DateTime.Now - lastMqttConnectAttemptTime).TotalSeconds;
                // Example: with a backoff of 20 s and the last attempt 15 s ago, the call returns;
                // after 21 s it goes ahead.
                if (elapsedSinceLast < mqttReconnectBackoffSeconds)
                    return;

                // 冲过退避门后才真正进入连接尝试状态
                lastMqttConnectAttemptTime = DateTime.Now;
                isConnecting = false;
                isConnecting = true;

                // Reconnecting the existing client keeps the handlers attached at creation, so
                // they are not added a second time.
                if (mqtt != null && !mqtt.IsConnected)
                {
                    LogHelper.Customize("[calbedor] MQTT 意外断线，尝试重新连接");
                    // Returns before the reconnect finishes; isConnecting stays true until
                    // OnMqttConnected or OnMqttClosed clears it.
                    mqtt.Reconnect().ContinueWith(OnMqttClosed);
                    return;
                }

                isConnecting = true;
                // The attempt time is already recorded, so missing configuration still waits out
                // the backoff; isConnecting is cleared, and the next try comes at the current
                // backoff, which is not doubled.
                if (string.IsNullOrWhiteSpace(MqttUrl) || string.IsNullOrWhiteSpace(UploadTopic))
                {
                    LogHelper.Customize("[calbedor] MQTT URL 或上传主题未配置，无法建立连接");
                    isConnecting = false;
                    return;
                }

                // A new client is created only when none exists yet; every later attempt goes
                // through Reconnect.
                mqtt = new MqttHelper
                {
                    Ip = MqttUrl,
                    Port = MqttPort,
                    UserName = MqttUser,
                    Password = MqttPassword,
                    ClientId = TruckScalesNo ?? "LanteRix"
                };

                // 监听连接成功事件（轮询式重连成功后通知）
                mqtt.Connected += OnMqttConnected;

                // 监听回复
                mqtt.Received += OnMqttReceived;

                // If Start throws, mqtt is already assigned, so the catch below doubles the
                // backoff and the next call takes the Reconnect branch.
                mqtt.Start();
                LogHelper.Customize($"[calbedor] MQTT 连接已发起 ({MqttUrl}:{MqttPort})");
            }
            catch (Exception e)
            {
                // Only exceptions thrown here grow the backoff; a reconnect task that fails
                // asynchronously goes through OnMqttClosed instead.
                isConnecting = false;
                // 退避倍增：10 → 20 → 40 → 60（封顶）
                mqttReconnectBackoffSeconds = Math.Min(mqttReconnectBackoffSeconds * 2, 60);
                LogHelper.Error($"[calbedor] MQTT 连接异常（退避 {mqttReconnectBackoffSeconds}s）: {e.Message}");
            }
        }

        /// <summary>启动心跳定时器：每30秒发送一次心跳</summary>
        private void StartHeartbeatTimer()
        {
            // 30000 ms is 30 s. With AutoReset true the timer keeps repeating, and a slow publish
            // can overlap the next tick.
            heartbeatTimer = new System.Timers.Timer(30000);
            heartbeatTimer.Elapsed += OnHeartbeatTimerElapsed;
            heartbeatTimer.AutoReset = true;
            heartbeatTimer.Start();
            LogHelper.Customize("[calbedor] MQTT 定时检测定时器已启动（每 30 秒）");
        }

        /// <summary>MQTT 连接成功回调</summary>
        private void OnMqttConnected(object sender, MessageArgs e)
        {
            // Called on the first connect and after every reconnect, so the backoff always returns
            // to 10 s once a connection succeeds.
            isConnecting = false;
            mqttReconnectBackoffSeconds = 10;
            LogHelper.Customize("[calbedor] MQTT 已成功连接，退避计数已重置为 10s");

            // 订阅平台回复 Topic
            if (!string.IsNullOrWhiteSpace(ReplyTopic))
            {
                // A blank ReplyTopic means no subscription is made.
                mqtt.Subscribe(ReplyTopic);
                LogHelper.Customize($"[calbedor] MQTT 已订阅平台回复 Topic: {ReplyTopic}");
            }
        }

        #endregion
    }
}
