/*
 * Serves a POST endpoint through which a weighbridge client reports a weighing. The request JSON
 * is parsed and checked, the matching weighbridge setting is found, and the live stable reading is
 * read from the open main window. A first-weigh record is then written to weight_information, with
 * an optional camera photo. Two static per-weighbridge caches, shared by all requests, keep
 * repeated calls from producing repeated records: a time-based cache replays the last response,
 * and a cycle cache replays the response already produced for the same stable reading.
 * Configuration is reread from the ini file at the start of each request, and failures come back
 * as a code 500 body rather than being thrown.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Weighing.BLL.Weighing;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 地磅上传称重数据 API（POST /api/weigh/weight）
    /// </summary>
    [WebApi(className: "api")]
    public partial class WeightApiBLL
    {
        private WeightApiBLL() { }

        /// <summary>
        /// Guards serial-number generation and SaveDict so that concurrent requests in this process
        /// run them one at a time.
        /// </summary>
        private static readonly object SaveLock = new object();

        // 去重缓存
        private static readonly ConcurrentDictionary<string, CacheEntry> DedupCache =
            new ConcurrentDictionary<string, CacheEntry>(StringComparer.OrdinalIgnoreCase);

        // 稳定缓存
        private static readonly ConcurrentDictionary<string, BarrelCache> BarrelCacheDict =
            new ConcurrentDictionary<string, BarrelCache>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// 上传称重接口（POST /api/weigh/weight）
        /// </summary>
        [TextApi(command: "weigh/weight", binOutput: false, method: "POST")]
        public object weight(string reqJson)
        {
            // Any exception not caught inside a helper reaches the catch at the end, which logs it
            // and returns a code 500 body.
            try
            {
                // 1. 读取运行配置（实时）
                var cfg = WeighConfig.Load();

                // 2. 解析请求 JSON
                JObject body;
                try
                {
                    // A blank body is parsed as an empty object, which then fails the weighNo
                    // check. Text that is not a JSON object, such as an array, throws and gets the
                    // invalid-JSON error.
                    body = JObject.Parse(string.IsNullOrWhiteSpace(reqJson) ? "{}" : reqJson);
                }
                catch
                {
                    return ErrorResult("报文非法，不是合法的 JSON");
                }

                // 3. 参数校验
                string weighNo = GetReqString(body, "weighNo");
                // weighNo keys every later lookup: the weighbridge setting, both caches and the
                // repeat check.
                if (string.IsNullOrEmpty(weighNo))
                {
                    return ErrorResult("参数校验不通过：weighNo 不能为空");
                }

                // 鉴权
                if (cfg.NeedAuth && !CheckReqToken(body, cfg.AuthToken))
                {
                    LogHelper.Debug("鉴权失败，地磅：" + weighNo);
                    return ErrorResult("鉴权未通过，请检查 authToken 配置");
                }

                // 4. 查地磅配置
                WeighbridgeSettingEntity wb = GetWeighbridgeSetting(weighNo);
                if (wb == null)
                {
                    LogHelper.Debug("未找到地磅编号对应配置，地磅：" + weighNo + "，请先完成地磅配置");
                    return ErrorResult("地磅编号对应配置不存在");
                }

                // Settings number weighbridges from 1, while GetStableWeightInfo takes a
                // zero-based index, so weighbridge 1 reads index 0. The photo call below still
                // gets the 1-based number.
                int weighbridgeIndex = wb.WeighbridgeNum - 1;

                // 5. 查主窗体
                IMain mainForm = GetMainForm();
                if (mainForm == null)
                {
                    LogHelper.Debug("调度自助称重系统主窗体未加载，无法查询稳定数据");
                    return ErrorResult("获取稳定数据异常");
                }

                // 6. 获取稳定数据
                StableWeightInfo info = GetStableInfo(mainForm, weighbridgeIndex);
                // GetStableInfo turns any exception into null, so a main window that throws ends
                // here.
                if (info == null)
                {
                    LogHelper.Debug("地磅[" + weighNo + "] 获取稳定数据异常");
                    return ErrorResult("获取稳定数据异常");
                }

                // 司机下磅判断（在稳定判断之前）
                if (cfg.DropCheckEnabled && info.IsGoDown)
                {
                    LogHelper.Trace(string.Format("{0} 地磅[{1}]上传称重数据，司机下磅，不上传。ch:{2} sw:{3}",
                        "上传称重数据", weighNo, info.StableCode, info.CurrentWeight));
                    return ErrorResult("司机下磅，毛重无意义");
                }

                // 稳定判断
                bool isStable = info.IsStable
                                && !float.IsNaN(info.StableWeight)
                                && !float.IsInfinity(info.StableWeight);

                // Requires both the reading's IsStable flag and a finite StableWeight; a NaN or
                // infinite weight counts as unstable even when the flag is set.
                if (!isStable)
                {
                    LogHelper.Trace(string.Format("{0} 地磅[{1}]上传称重数据，数据未稳定，不上传。ch:{2} ch_state:{3} sw:{4}",
                        "上传称重数据", weighNo, info.StableCode, GetTrafficLightStr(info.StableCode), info.CurrentWeight));
                    return ErrorResult("数据未稳定，禁止上传");
                }

                // 后续解析
                string plateNumber = GetReqString(body, "plateNumber");
                // Example: a StableWeight of 1520.2567 becomes 1520.257. This value is what gets
                // saved, compared by CheckRepeat and returned.
                double grosWeight = Math.Round(info.StableWeight, 3);
                DateTime now = DateTime.Now;
                // nowSec is the single timestamp used for fstime, for the record times and for
                // weighTime in the response.
                string nowSec = now.ToString("yyyyMMddHHmmss");


                // 0 毛重去重
                CacheEntry cachedEntry;
                // Within DedupCacheTtlSec seconds of the last response for this weighbridge, that
                // response is replayed unchanged, even if plateNumber differs. With a TTL of 10, a
                // call at 12:00:05 after one at 12:00:00 is answered from cache. A TTL of 0 skips
                // this check.
                if (cfg.DedupCacheTtlSec > 0 && DedupCache.TryGetValue(weighNo, out cachedEntry))
                {
                    if ((now - cachedEntry.CacheTime).TotalSeconds < cfg.DedupCacheTtlSec)
                    {
                        LogHelper.Debug(string.Format("{0} 地磅[{1}] 缓存命中，{2}s 内返回相同结果",
                            "上传称重数据", weighNo, cfg.DedupCacheTtlSec));
                        return JObject.Parse(cachedEntry.Body);
                    }
                }

                // 过滤空磅
                if (grosWeight <= 0 && !cfg.ZeroWeightAllowUpload)
                {
                    // An empty scale gets a success body with no photo and no record written.
                    // Caching it lets repeated polls of an empty scale hit the TTL cache.
                    JObject zeroResult = BuildSuccessBody(weighNo, plateNumber, nowSec, string.Empty, grosWeight);
                    RefreshCache(weighNo, now, zeroResult, cfg.DedupCacheTtlSec);
                    return zeroResult;
                }


                // 俩层去重
                string cycleId = string.Format("{0}_{1}", info.CycleId, info.StableTimes);
                BarrelCache cachedBarrel;
                // Only a saved response is stored in this cache, so after a failed write the same
                // reading is processed again on the next call.
                if (BarrelCacheDict.TryGetValue(weighNo, out cachedBarrel)
                    && cachedBarrel != null
                    && cachedBarrel.CycleId == cycleId
                    && !string.IsNullOrEmpty(cachedBarrel.Body))
                {
                    LogHelper.Trace("地磅[" + weighNo + "] 本轮已处理过(cycleId=" + cycleId + ")，跳过拍照与落库");
                    return JObject.Parse(cachedBarrel.Body);
                }

                // 构造入库字段
                var dict = BuildWeightDict(weighNo, plateNumber, grosWeight, nowSec, cfg.DeviceClass);
                // The serial number is made before the photo because the camera call takes it; it
                // is also written into dict as serial_number.
                string serialNo = GenerateSerialNumber(dict);


                // 拍照
                string imgBase64 = string.Empty;
                string captureTimeStr = string.Empty;
                // A photo failure stops the weighing only when CaptureFailOnFail is set. In that
                // case the same message as a stability failure is returned, and nothing is saved
                // or cached.
                if (cfg.AutoCapture)
                {
                    string captureErrMsg;
                    byte[] imgBytes = TryCaptureImage(mainForm, wb.WeighbridgeNum, serialNo, plateNumber, out captureErrMsg);
                    if (imgBytes != null && imgBytes.Length > 0)
                    {
                        // The recorded capture time is the request time and is set only when bytes
                        // came back. TrySaveWeight writes grossPicUploadTime only when this value
                        // is not empty.
                        captureTimeStr = now.ToString("yyyy-MM-dd HH:mm:ss");
                        if (cfg.ReturnImgBase64)
                        {
                            // Prefixed as a JPEG data URI so a client can display it directly;
                            // without ReturnImgBase64 the field stays empty.
                            imgBase64 = "data:image/jpeg;base64," + Convert.ToBase64String(imgBytes);
                        }
                        LogHelper.Trace(string.Format("{0} 地磅[{1}] 已拍照，{2} 字节",
                            "上传称重数据", weighNo, imgBytes.Length));
                    }
                    else
                    {
                        LogHelper.Error("地磅[" + weighNo + "] 拍照失败：" + captureErrMsg);
                        if (cfg.CaptureFailOnFail)
                        {
                            return ErrorResult("获取稳定数据异常");
                        }
                    }
                }

                bool saveOk = true;
                // The database repeat check runs only when the reading has no cycle id (0 or
                // less); when it has one, only the cycle cache guards against repeats. A
                // suppressed save still returns a success body.
                if (info.CycleId <= 0 && cfg.DedupWindowSec > 0 && CheckRepeat(weighNo, grosWeight, cfg.DedupWindowSec))
                {
                    saveOk = false;
                    LogHelper.Trace(string.Format("{0} 地磅[{1}] 重量 {2} 近 {3}s 内已存在，禁止再次写入",
                        "上传称重数据", weighNo, grosWeight, cfg.DedupWindowSec));
                }

                // The same success body is returned whether or not the record was written.
                JObject resultObj = BuildSuccessBody(weighNo, plateNumber, nowSec, imgBase64, grosWeight);

                // 写入数据库
                bool writeOk = true;
                if (saveOk)
                {
                    writeOk = TrySaveWeight(dict, captureTimeStr);
                    LogHelper.Trace(string.Format("{0} 地磅[{1}] 重量 {2} 序号 {3} 写入 weight_information {4}",
                        "上传称重数据", weighNo, grosWeight, serialNo, writeOk ? "success" : "fail"));
                    // The saved record is shown in the main window's records.
                    if (writeOk)
                    {
                        mainForm.RefreshGridData();
                    }
                }

                // 俩层去重的缓存
                if (writeOk)
                {
                    // writeOk stays true when CheckRepeat suppressed the save, so that reading is
                    // cached too, and later calls for it return this body without a new check.
                    BarrelCacheDict[weighNo] = new BarrelCache
                    {
                        CycleId = cycleId,
                        Body = ((JToken)resultObj).ToString(Newtonsoft.Json.Formatting.None)
                    };
                }

                // Refreshed even when the write failed, so a retry within the TTL receives this
                // success body.
                RefreshCache(weighNo, now, resultObj, cfg.DedupCacheTtlSec);

                return resultObj;
            }
            catch (Exception ex)
            {
                LogHelper.Error(string.Format("{0} 异常：{1}", "上传称重数据", ex));
                return ErrorResult("系统内部异常");
            }
        }

        /// 辅助方法

        private static IMain GetMainForm()
        {
            try
            {
                // Returns the first open form that implements IMain, or null when none is open.
                // Any exception while enumerating is logged and treated as no form.
                return System.Windows.Forms.Application.OpenForms
                    .Cast<Form>()
                    .FirstOrDefault(f => f is IMain) as IMain;
            }
            catch (Exception e)
            {
                LogHelper.Error("遍历 OpenForms 异常：" + e.Message);
                return null;
            }
        }

        private static StableWeightInfo GetStableInfo(IMain mf, int wbIndex)
        {
            try
            {
                return mf.GetStableWeightInfo(wbIndex);
            }
            catch (Exception e)
            {
                LogHelper.Error(string.Format("{0} 获取地磅[{1}]稳定数据异常：{2}", "上传称重数据", wbIndex, e.Message));
                return null;
            }
        }

        private static bool CheckRepeat(string weighNo, double grosWeight, int windowSec)
        {
            try
            {
                // Passed as decimal, the same type BuildWeightDict stores for gross_weight.
                decimal dec = (decimal)grosWeight;
                var list = weight_informationBLL.Instance.GetList(
                    "where gross_pound_number = @p0 and gross_weight = @p1 order by fstime desc",
                    weighNo, dec);

                if (list == null || list.Count == 0)
                {
                    return false;
                }

                // yyyyMMddHHmmss strings sort in time order, so an ordinal compare finds records
                // at or after the cutoff. For example, a 30 s window at 10:00:30 gives a cutoff
                // ending 100000, and a record whose fstime ends 100010 counts as a repeat.
                string cutoffTime = DateTime.Now.AddSeconds(-windowSec).ToString("yyyyMMddHHmmss");
                return list.Any(w => string.CompareOrdinal(w.fstime, cutoffTime) >= 0);
            }
            catch (Exception e)
            {
                LogHelper.Error("查询重复记录异常：" + e.Message);
                // A failed query counts as no repeat, so the record is saved.
                return false;
            }
        }

        private static byte[] TryCaptureImage(IMain mf, int wbNum, string serialNumber, string plateNumber, out string errMsg)
        {
            errMsg = string.Empty;
            try
            {
                // A null or empty result is reported through errMsg and returned as null, the same
                // as a thrown exception.
                byte[] bytes = mf.CaptureByWeighbridge(wbNum, serialNumber, plateNumber);
                if (bytes == null || bytes.Length == 0)
                {
                    errMsg = string.Format("地磅[{0}]拍照返回空内容", wbNum);
                    return null;
                }
                return bytes;
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                LogHelper.Error(string.Format("{0} 地磅[{1}]拍照抛出异常：{2}", "上传称重数据", wbNum, e));
                return null;
            }
        }

        // 读取JSON数据
        private static string GetReqString(JObject obj, string key)
        {
            if (obj == null || string.IsNullOrWhiteSpace(key))
                return string.Empty;

            JToken tk = obj[key];
            // 关键：null 和 JSON null 必须视为空串
            if (tk == null || tk.Type == JTokenType.Null)
                return string.Empty;

            // Non-string values come back as their text (a numeric 123 gives "123"), and
            // whitespace is trimmed, so " WB1 " becomes "WB1".
            return (tk.ToString() ?? string.Empty).Trim();
        }

        private static WeighbridgeSettingEntity GetWeighbridgeSetting(string weighNo)
        {
            try
            {
                var all = WeighbridgeSettingBLL.Instance.GetList();
                // A weighbridge matches when weighNo equals its Name or its CameraIp, ignoring
                // case; the first match in list order wins.
                return all.FirstOrDefault(w =>
                    string.Equals(w.Name, weighNo, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(w.CameraIp, weighNo, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception e)
            {
                LogHelper.Error("查询地磅配置异常：" + e.Message);
                return null;
            }
        }

        private static bool CheckReqToken(JObject obj, string expected)
        {
            // With auth on and no token configured, every request is refused.
            if (string.IsNullOrWhiteSpace(expected))
            {
                return false;
            }
            string token = GetReqString(obj, "authToken");
            if (string.IsNullOrEmpty(token))
            {
                return false;
            }
            // The configured token is trimmed, and the comparison ignores case.
            return string.Equals(token, expected.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        private static Dictionary<string, object> BuildWeightDict(string weighNo, string plateNumber, double grosWeight, string nowSec, string deviceClass)
        {
            SysOptions s = SysOptions.Instance;
            decimal dec = (decimal)grosWeight;
            // The record's times are in this program's format; fstime keeps yyyyMMddHHmmss for CheckRepeat.
            string time = DateTime.ParseExact(nowSec, "yyyyMMddHHmmss", null).ToString(Consts.DateTimeFormat);

            // Keys are case-insensitive so later writes such as serial_number or car_number replace
            // rather than duplicate an entry. The weighing is the record's first weigh.
            var d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                { "id", Guid.NewGuid().ToString() },
                { "stationid", s == null ? string.Empty : s.stationid },
                { "stationName", s == null ? string.Empty : s.StationName },
                { "gross_pound_number", weighNo },
                { "gross_weight", dec },
                { "first_weight_value", dec },
                { "fstime", nowSec },
                { "weighing_time", time },
                { "gross_weight_time", time },
                { "first_weighing_time", time },
                { "create_time", time },
                { "weighing_mode", (string.IsNullOrWhiteSpace(deviceClass) ? "地磅" : deviceClass.Trim()) },
                { "data_status", weight_statusEnum.unfinished }
            };

            // car_number is set only when a plate was sent.
            if (!string.IsNullOrWhiteSpace(plateNumber))
            {
                d["car_number"] = plateNumber.Trim();
            }

            return d;
        }

        private static string GenerateSerialNumber(Dictionary<string, object> dict)
        {
            string result;
            lock (SaveLock)
            {
                // A blank result from GenSerialNumber falls back to the current time as
                // yyyyMMddHHmmss.
                string serialNo = weight_informationBLL.Instance.GenSerialNumber(dict);
                if (string.IsNullOrWhiteSpace(serialNo))
                {
                    serialNo = DateTime.Now.ToString("yyyyMMddHHmmss");
                }
                dict["serial_number"] = serialNo;
                result = serialNo;
            }
            return result;
        }

        private static bool TrySaveWeight(Dictionary<string, object> dict, string captureTime)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(captureTime))
                {
                    dict["grossPicUploadTime"] = captureTime;
                }

                SysOptions s = SysOptions.Instance;
                // yearSerialNumber is added only when SysOptions enables it, and it is generated
                // just before the save.
                if (s != null && s.YearSerialEnabled)
                {
                    dict["yearSerialNumber"] = weight_informationBLL.Instance.GenYearSerial(string.Empty);
                }

                int rows;
                lock (SaveLock)
                {
                    // Success means at least one affected row; any exception is logged and
                    // reported as false.
                    rows = weight_informationBLL.Instance.SaveDict(dict);
                }
                return rows > 0;
            }
            catch (Exception e)
            {
                LogHelper.Error(string.Format("{0} 写入 weight_information 异常：{1}", "上传称重数据", e));
                return false;
            }
        }

        private static JObject BuildSuccessBody(string weighNo, string plateNumber, string nowSec, string imgBase64, double grosWeight)
        {
            // weighTime uses the compact yyyyMMddHHmmss form, and plateNumber is added only when
            // one was sent.
            JObject data = new JObject
            {
                { "weighNo", weighNo },
                { "weighTime", nowSec },
                { "imgBase64", imgBase64 ?? string.Empty },
                { "weightKg", FormatWeight(grosWeight) }
            };

            if (!string.IsNullOrEmpty(plateNumber))
            {
                data["plateNumber"] = plateNumber;
            }

            return new JObject
            {
                { "code", 200 },
                { "message", "success" },
                { "data", data }
            };
        }

        private static JObject ErrorResult(string msg)
        {
            // data is JSON null on errors, alongside code 500 and the message.
            return new JObject
            {
                { "code", 500 },
                { "message", msg },
                { "data", JValue.CreateNull() }
            };
        }

        private static JToken FormatWeight(double kg)
        {
            double rounded = Math.Round(kg, 3);
            // Whole numbers are emitted as integers: 1520.0002 rounds to 1520.0 and is emitted as
            // 1520, while 1520.25 stays 1520.25.
            if (Math.Abs(rounded - Math.Truncate(rounded)) < 0.0005)
            {
                return new JValue((long)Math.Truncate(rounded));
            }
            return new JValue(rounded);
        }

        private static string GetTrafficLightStr(int code)
        {
            // Maps a stable code to the label written in trace logs; any code not listed gets the
            // default label.
            switch (code)
            {
                case -1: return "绿灯";
                case 0: return "红灯";
                case 2: return "全红灯";
                case 3: return "称重不稳定";
                case 4: return "司机下磅";
                case 5: return "无重量数据";
                case 6: return "无磅道状态数据";
                default: return "待注脚";
            }
        }

        private static void RefreshCache(string key, DateTime time, JObject body, int ttlSec)
        {
            // A TTL of 0 or less disables the reply cache, matching the check in weight.
            if (ttlSec <= 0) return;

            // Stored as compact JSON text and parsed again on each hit, so each reply is a
            // separate JObject.
            DedupCache[key] = new CacheEntry
            {
                CacheTime = time,
                Body = ((JToken)body).ToString(Newtonsoft.Json.Formatting.None)
            };
        }

        /// <summary>
        /// 运行时配置只读结果
        /// </summary>
        private sealed partial class WeighConfig
        {
            /// <summary>
            /// These fields are set only through Load's object initializer and are exposed
            /// read-only.
            /// </summary>
            private bool needAuth;
            private string authToken;
            private bool returnImgBase64;
            private bool autoCapture;
            private bool captureFailOnFail;
            private bool zeroWeightAllowUpload;
            private int dedupCacheTtlSec;
            private string deviceClass;
            private bool dropCheckEnabled;
            private int dedupWindowSec;

            public bool NeedAuth { get { return needAuth; } }
            public string AuthToken { get { return authToken; } }
            public bool ReturnImgBase64 { get { return returnImgBase64; } }
            public bool AutoCapture { get { return autoCapture; } }
            public bool CaptureFailOnFail { get { return captureFailOnFail; } }
            public bool ZeroWeightAllowUpload { get { return zeroWeightAllowUpload; } }
            public int DedupCacheTtlSec { get { return dedupCacheTtlSec; } }
            public string DeviceClass { get { return deviceClass; } }
            public bool DropCheckEnabled { get { return dropCheckEnabled; } }
            public int DedupWindowSec { get { return dedupWindowSec; } }

            /// <summary>Reads section [WeighApi] of Weighing.ini on each call; missing keys leave a feature off.</summary>
            public static WeighConfig Load()
            {
                var ini = new IniFile(GlobalVar.IniPath);
                const string s = "WeighApi";
                return new WeighConfig
                {
                    needAuth = ini.Read(s, "NeedAuth", false),
                    authToken = ini.Read(s, "AuthToken", string.Empty),
                    returnImgBase64 = ini.Read(s, "ReturnImgBase64", false),
                    autoCapture = ini.Read(s, "AutoCapture", false),
                    captureFailOnFail = ini.Read(s, "CaptureFailOnFail", false),
                    zeroWeightAllowUpload = ini.Read(s, "ZeroWeightAllowUpload", false),
                    dedupCacheTtlSec = ini.Read(s, "DedupCacheTtlSec", 0),
                    deviceClass = ini.Read(s, "DeviceClass", string.Empty),
                    dropCheckEnabled = ini.Read(s, "DropCheckEnabled", false),
                    dedupWindowSec = ini.Read(s, "DedupWindowSec", 0),
                };
            }
        }

        /// <summary>
        /// 缓存的去重结果实体类
        /// </summary>
        private sealed class CacheEntry
        {
            /// <summary>
            /// CacheTime is the request time of the cached reply, and the TTL is measured from it.
            /// </summary>
            private DateTime cacheTime;
            private string body;

            public DateTime CacheTime { get { return cacheTime; } set { cacheTime = value; } }
            public string Body { get { return body; } set { body = value; } }
        }

        /// <summary>
        /// 每磅稳定缓存实体：记录本轮已处理本轮稳定数据的身份
        /// </summary>
        private sealed class BarrelCache
        {
            /// <summary>
            /// CycleId holds the "CycleId_StableTimes" string built in weight, and Body holds the
            /// serialized response for it.
            /// </summary>
            private string cycleId;
            private string body;

            public string CycleId { get { return cycleId; } set { cycleId = value; } }
            public string Body { get { return body; } set { body = value; } }
        }
    }
}
