/*
 * Syncs weighing data with a cloud platform over HTTP and drives the upload timer. Some methods
 * read status from the cloud (recharge order status, and check and loading status per serial
 * number) and write it into local weighing records. Others push data out: goods and spec security
 * flags, manual weigh records, alarms, order summaries and blacklist pushes. Two batch jobs guard
 * against overlapping runs with the ddt and ddo flags, each cleared in finally. SetUploadFlag
 * records per-type switches and starts the schedule timer, whose ticks call UploadData. Most
 * methods log exceptions rather than rethrow them.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ArxOne.MrAdvice.Annotation;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Weighing
{
    public partial class DownloadData : SyraLixBase
    {
        /// <summary>
        /// 获取充值金额
        /// </summary>
        /// <returns></returns>
        [ExecutionPoint]
        private PaymentModel GetRechargeAmount(string hisId)
        {
            try
            {
                CheckTokenV1();
                // The history id and station key are concatenated into the query string as they
                // are, with no URL encoding.
                string url = Options.DordadorPaymentURL + "/api/weigh/v2/paymentConfirm?paymentOrderHisId=" + hisId + "&stationKey=" + AuthorizeKey;
                string result = HttpHelper.HttpGet(url);
                LogHelper.Debug("获取钱包充值订单状态", url, result);
                if (!result.IsEmpty())
                {
                    var j = Json.ToJObject(result);
                    j["code"].ToString();
                    // Only a code of "SUCCESS" is read further; any other code is logged with the
                    // raw response and the method ends by returning null.
                    if (j["code"].ToString() == "SUCCESS")
                    {
                        var r = j["result"]["rechargeOrders"];
                        // An empty rechargeOrders array gives null here, so the method falls
                        // through to the final return null.
                        var entitys = r.Count() > 0 ? new List<PaymentModel>() : null;
                        if (entitys != null)
                        {
                            foreach (var x in r)
                            {
                                var entity = new PaymentModel();
                                // A missing field reaches the parser as null because of the
                                // null-conditional ToString, with 0 and 0.00m passed as fallbacks.
                                entity.OrderStatus = Utils.StrToInt(x["orderStatus"]?.ToString(), 0);
                                entity.Amount = Utils.StrToDecimal(x["amount"]?.ToString(), 0.00m);
                                entitys.Add(entity);
                            }
                            if (entitys.Count > 0)
                            {
                                // Prefers the first order with status 1 and otherwise takes the
                                // first order in response order; statuses [0, 1, 1] return the
                                // second order, [0, 2] return the first.
                                var finished = entitys.FirstOrDefault(e => e.OrderStatus == 1);
                                return finished ?? entitys[0];
                            }
                        }
                    }
                    else
                    {
                        LogHelper.Error("接口返回异常", result);
                    }
                }
            }
            catch (Exception e)
            {
                // Network and parse errors also end in null, so a caller cannot tell a failed call
                // from an empty or unsuccessful response.
                LogHelper.Error("充值接口调用异常", e);
            }
            return null;
        }
        /// <summary>
        /// 更新云平台称重检验状态
        /// </summary>
        [ExecutionPoint]
        private void UpdateServerCheckStatus()
        {
            // The ddt flag keeps a second run from starting while one is still in progress; it is
            // checked before the try block, so that call leaves it set, and the finally block
            // clears it after the run, even after an exception.
            if (ddt) return;
            try
            {
                ddt = true;
                var serials = new List<string>();
                if (Options.FirstWeighCheckNeeded)
                {
                    var check = weight_informationBLL.Instance.GetUncheckedSerialNumberList();
                    LogHelper.DebugLog($"未验证数量:{check?.Count()}");
                    // Union drops duplicates, so a serial that is both unchecked and not yet
                    // loaded is fetched and updated only once per run.
                    serials = serials.Union(check).ToList();
                }
                if (Options.UpdateLoadingStatusFromCloud)
                {
                    var st = weight_informationBLL.Instance.GetLoadingSerials();
                    LogHelper.DebugLog($"未装车数量:{st?.Count()}");
                    serials = serials.Union(st).ToList();
                }
                // Each serial has its own try block, so a failure is logged with that serial and
                // the loop moves on to the next one.
                foreach (var s in serials)
                {
                    try
                    {
                        LogHelper.DebugLog("准备更新流水状态:" + s);
                        var weighInfo = GetWeighInfo(s);
                        // A null cloud result skips the serial; otherwise the check status is
                        // applied before the loading status.
                        if (weighInfo != null)
                        {
                            UpdateCheckStatus(weighInfo);
                            UpdateLoadingStatus(weighInfo);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("云平台信息更新错误:" + s + "--" + ex.Message);
                    }
                }
            }
            catch (Exception exp)
            {
                LogHelper.Error("同步检斤状态异常:" + exp.Message);
            }
            finally
            {
                this.ddt = false;
            }
        }
        /// <summary>
        /// 及时上传钱包充值记录
        /// </summary>
        [ExecutionPoint]
        private void RechargeUploadRealTime()
        {
            // The ddo flag is only set after records are found, so a run that finds nothing
            // never blocks the next run. It is checked before the try block, so a call that finds
            // a run in progress leaves that run's flag set.
            if (this.ddo) return;
            try
            {
                // A new token is requested only when none is currently held.
                if (GetCurrentToken().IsEmpty())
                {
                    GetToken();
                }
                // The filter starts from an always-true predicate and narrows it to records with
                // F_UploadStatus 0 and RechargeType 0.
                var wherelambda = DynamicLinqHelper.True<RechangeInfoHisEntity>();
                wherelambda = wherelambda.And(d => d.F_UploadStatus == 0);
                wherelambda = wherelambda.And(d => d.RechargeType == 0);
                var entitys = RechangeInfoHisBLL.Instance.GetList(wherelambda);
                if (entitys.Count < 1) return;

                this.ddo = true;
                LogHelper.Download($"从断开连接中获取充值请求数据成功，共{entitys.Count}条");
                foreach (var en in entitys)
                {
                    // Records without F_HisId are logged with card number and amount and skipped;
                    // this loop leaves them unchanged, so later runs select them again.
                    if (en.F_HisId.IsEmpty())
                    {
                        LogHelper.Trace($"丢失充值记录数据F_HisId，客户卡{en.CustNumber}充值金额{en.RechangeValue}");
                        continue;
                    }
                    client_recharge(en);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("接口异常", ex);
            }
            finally
            {
                this.ddo = false;
            }
        }
        /// <summary>
        /// 接收其他进程的数据上传，添加到对应上传集合中
        /// </summary>
        [ExecutionPoint]
        private void SetUploadFlag(DownloadType key, bool status)
        {
            // Adds or overwrites the switch for this key; the dictionary holds at most one entry
            // per DownloadType.
            downloadSwitches[key] = status;
            var cn = downloadSwitches.Values.Where(d => d == true).Count();
            // The timer is started only when it is off and at least one switch is true; turning
            // every switch off here does not stop it.
            if (!scheduleTimer.Enabled && cn > 0)
            {
                Start();
            }
        }
        [ExecutionPoint]
        private void RunTimer()
        {
            // Sets Enabled directly, unlike SetUploadFlag, which goes through Start.
            scheduleTimer.Enabled = true;
        }
        [ExecutionPoint]
        private void StopTimer()
        {
            scheduleTimer.Enabled = false;
        }
        [ExecutionPoint]
        private void Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Exceptions from UploadData are caught and logged so that one failed tick does
                // not stop later ticks.
                UploadData();
            }
            catch (Exception exp)
            {
                LogHelper.Error("批量上传车辆识别信息失败:" + exp.Message);
            }
            finally
            {
                // tickCount is incremented in finally, so it counts every tick, including ticks where
                // the upload threw.
                tickCount++;
            }
        }
        [ExecutionPoint]
        private void ApplyCheckStatus(CloudWeighInfo c)
        {
            // A null record, or the FirstWeighCheckNeeded option being off, leaves the local
            // record untouched.
            if (c == null) return;
            if (Options.FirstWeighCheckNeeded)
            {
                int status = c.checkStatus;
                string serialnumber = c.serialNumber;
                // Only status 1 is written locally; every other check status is ignored.
                if (status == 1)
                {
                    // An update count of 0 is logged as the serial not existing in the local
                    // table.
                    if (weight_informationBLL.Instance.UpdateCheckStatus(serialnumber, status) > 0)
                    {
                        LogHelper.Download($"流水{serialnumber}检斤状态更新为{status}成功");
                    }
                    else
                    {
                        LogHelper.Download($"流水{serialnumber}检斤状态更新为{status}有误(本地不存在这条记录)");
                    }
                }
            }
        }
        [ExecutionPoint]
        private void UploadGoods(List<CloudGoodsModel> goods)
        {
            // A null or empty list sends nothing.
            if (goods == null || goods.Count < 1) return;
            // Each item becomes an id and security pair; Convert.ToInt64 throws on a non-numeric
            // id, and this method does not catch it.
            List<KeyValuePair<long, int>> salesSecuritySnList = goods.Select(d => new KeyValuePair<long, int>(Convert.ToInt64(d.id), d.security)).ToList();
            string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), "/api/client/batchUpdateCarData/");
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["stationId"] = this.dak;
            dic["Auth"] = AuthorizeKey;
            // Json.NET writes each KeyValuePair as an object with Key and Value properties, so
            // batchList goes out as an array of such objects.
            dic["batchList"] = salesSecuritySnList;
            LogHelper.Download(Json.ToJson(salesSecuritySnList, false));
            Post(url, this.GetCurrentToken(), JsonConvert.SerializeObject(dic), true);
        }
        [ExecutionPoint]
        private void UploadSpecs(List<CloudSpecModel> specs)
        {
            if (specs == null || specs.Count < 1) return;
            // The pairs are built lazily, so an id that fails to convert throws during
            // SerializeObject rather than here.
            var salesSecuritySnList = specs.Select(d => new KeyValuePair<int, int>(Convert.ToInt32(d.id), d.securityCheck));
            string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.dbq);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["stationId"] = this.dak;
            dic["Auth"] = AuthorizeKey;
            dic["batchList"] = salesSecuritySnList;
            Post(url, this.GetCurrentToken(), JsonConvert.SerializeObject(dic), true);
        }
        [ExecutionPoint]
        private void ApplyLoadingStatus(CloudWeighInfo c)
        {
            if (c == null) return;
            if (Options.UpdateLoadingStatusFromCloud)
            {
                // Pairs the serial number with the loading status converted to int; the key later
                // selects the local row to update.
                KeyValuePair<string, int> ss = new KeyValuePair<string, int>(c.serialNumber, c.loadingStatus.ToInt32());
                int status = ss.Value;
                // Only the 已装车 status is written; other loading statuses leave the local record
                // unchanged.
                if (status == (int)FlowStatusEnum.已装车)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    // The dictionary keys are the local column names to update: flag_id receives
                    // the status and real_weight2 the converted deduction weight.
                    dic["flag_id"] = status;
                    var info = weight_informationBLL.Instance.GetWeightInformationBySerialNumber(c.serialNumber);
                    // The cloud deduction weight is converted to the local record's unit: local kg
                    // with cloud t multiplies by 1000, local t with cloud kg divides by 1000, e.g.
                    // 2 becomes 2000 or 2000 becomes 2. A value that fails to parse becomes 0.
                    if (info.unit1.ToLower() == "kg" && c.unit1.ToLower() == "t")
                    {
                        float real;
                        float.TryParse(c.deductionWeight.ToString(), out real);
                        dic["real_weight2"] = real * 1000f;
                    }

                    else if (info.unit1.ToLower() == "t" && c.unit1.ToLower() == "kg")
                    {
                        float real;
                        float.TryParse(c.deductionWeight.ToString(), out real);
                        dic["real_weight2"] = real / 1000f;
                    }
                    else
                        dic["real_weight2"] = c.deductionWeight;
                    // Updates every local row whose serial_number matches; a count of 0 is logged
                    // as the record not existing locally.
                    if (weight_informationBLL.Instance.Update(dic, flow => flow.serial_number == ss.Key, string.Empty) > 0)
                    {
                        LogHelper.Download($"流水{ss.Key}装车状态更新为{status}成功");
                    }
                    else
                    {
                        LogHelper.Download($"流水{ss.Key}装车状态更新为{status}有误(本地不存在这条记录)");
                    }
                }
            }
        }
        /// <summary>
        /// 上传称重数据
        /// </summary>
        [ExecutionPoint]
        private void UploadWeightInfo(Weighing.Entity.PresetInfo10Entity c)
        {
            try
            {
                CheckTokenV1();
                // The path is appended after trimming a trailing slash from the configured base
                // URL.
                string url = Options.DordadorURL.TrimEnd('/') + "/api/weigh/v1/reportManualInput";

                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("carNumber", c.Field2);
                dic.Add("stationId", Options.DordadorStationId);
                dic.Add("handType", 1);
                dic.Add("netWeight", Utils.StrToDecimal(c.Field9, 0));//预置磅单默认就是磅单重量
                dic.Add("laneNum", 1);
                dic.Add("manualTime", c.Field19);
                // Only an uppercase "KG" suffix is removed before parsing, so "15000KG" gives
                // 15000, while a value the parser cannot read gets the fallback of 0.
                dic.Add("tare", Utils.StrToInt(c.Field10.Replace("KG", string.Empty), 0));
                dic.Add("tareTime", c.Field5);
                dic.Add("firstTime", c.Field4);
                dic.Add("lastTime", c.Field6);
                dic.Add("lastWeight", c.Field7);
                string result = HttpHelper.Post(url, this.GetCurrentToken(), dic, false, false);
                LogHelper.Debug("云平台上传车辆数据", Json.ToJson(dic, false), result);

                if (!result.IsEmpty())
                {
                    // A response containing "请稍后重试!" is handled like code 0: Field20 is set to
                    // "ok" and the preset is saved.
                    if (!result.Contains("请稍后重试!"))
                    {
                        var obj = Json.ToObject<ReturnMsg>(result);
                        if (obj.code == 0)
                        {
                            c.Field20 = "ok";
                            vehiclePresets.Save(c, c.ID);
                        }
                        else
                        {
                            // 有错也提示
                            LogHelper.Error(obj?.msg);
                        }
                    }
                    else
                    {
                        c.Field20 = "ok";
                        vehiclePresets.Save(c, c.ID);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged; this method does not retry.
                LogHelper.Error($"上传有误,正在重试", ex);
            }
        }
        [ExecutionPoint]
        private void UploadDataTickOld()
        {
            // Each preset matched by the field20 filter string is uploaded in turn.
            var client = vehiclePresets.GetList("field20!='' or field20=null");
            foreach (var c in client)
            {
                UploadCarInfo(c);
            }
        }
        /// <summary>
        /// 上传车辆信息
        /// </summary>
        [ExecutionPoint]
        private bool UploadCarInfo(Dictionary<string, object> dic)
        {
            try
            {
                string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), Options.DordadorApiUploadWeight);
                // A response that deserializes to null yields a null code, which takes the failure
                // branch.
                var result = Newtonsoft.Json.JsonConvert.DeserializeObject<ReturnMsg>(Post(url, this.GetCurrentToken(), dic, true, false));
                if (result?.code == 0)
                {
                    downloadLogger.Trace("地磅自动检索后：上传车牌模糊图片给云平台成功");
                    return true;
                }
                else
                {
                    errorLogger.Trace("地磅自动检索后：上传车牌模糊图片给云平台失败: " + result.msg);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception triggers a token refresh before false is returned, so the next
                // call uses a new token.
                GetToken();
                errorLogger.Trace("地磅自动检索后：上传车牌模糊图片给云平台失败: " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 推送消息
        /// </summary>
        [ExecutionPoint]
        private void SendMessage(weight_information_waring c)
        {
            if (c != null)
            {
                WaringBll.Instance.Execute("开始上传告警，流水:{0}", c.serial_number);
                LogHelper.Debug("开始上传告警流水:{0}", c.serial_number, c.remarks);
                var files = GetFirstWeightAlarmFiles(c.serial_number);
                // File names are joined with commas only for the debug log line.
                var filesSplit = string.Join(",", files.Select(d => d.FileName));
                LogHelper.Debug("找到{0}张告警图片", files.Count, filesSplit);
                var enums = EnumHelper.EnumToList<AlarmTypeEnum>();
                // The default alarm type is replaced only when variety is non-empty, not "无", and
                // exactly matches an AlarmTypeEnum member name.
                AlarmTypeEnum t = AlarmTypeEnum.检斤过程异常;
                if (!c.variety.IsEmpty() && c.variety != "无")
                {
                    var en = enums.FirstOrDefault(p => p.Name == c.variety);
                    if (en != null)
                    {
                        t = EnumHelper.GetEnumModel<AlarmTypeEnum>(en.Name);
                    }
                }
                // The completion entry is written only when AlarmMessageUpload returns true.
                if (AlarmMessageUpload(t, c.remarks, files))
                {
                    WaringBll.Instance.Execute("上传完成修库流水", c.serial_number);
                }
            }
        }
        /// <summary>
        /// 订货汇总
        /// </summary>
        [ExecutionPoint]
        private void up_order_summary(OrderSummaryDto dto)
        {
            if (string.IsNullOrEmpty(GetCurrentToken()))
            {
                GetToken();
            }
            string removeCarNumberList = string.Empty;
            // A null or empty list leaves the key out entirely; ["A1","B2"] gives
            // ,'CarNumberList':['A1','B2'].
            if (dto.carNumberList != null && dto.carNumberList.Any())
            {
                // The car numbers go out as a quoted array under their own key after Amount.
                removeCarNumberList = ",'CarNumberList':['" + string.Join("','", dto.carNumberList) + "']";
            }
            // The payload is built by hand with single-quoted names and values, and Amount is sent
            // as a quoted string.
            string param = $@"{{'Variety':'{dto.variety}','StationId':'{dto.stationId}',
'OrderType':'{dto.type.ToString()}','Amount':'{dto.amount}'{removeCarNumberList}}}";
            string url = this.platformUrl?.TrimEnd('/') + "/api/client/updateOrder";
            string json = PostData(url, param, GetCurrentToken());
            // JObject.Parse throws on a response that is not JSON, and this method has no catch,
            // so the exception reaches the caller.
            JObject jo = JObject.Parse(json);
            LogHelper.Trace($"推送订单{param}结果:{json}");
            // Any code other than "SUCCESS" is logged with the payload and triggers a token
            // refresh.
            if ((jo["code"] as JValue)?.ToString() != "SUCCESS")
            {
                LogHelper.Error($"推送订单错误:{param}结果:{json}");
                GetToken();
            }
        }
        /// <summary>
        /// 更新大屏订单方法
        /// </summary>
        [ExecutionPoint]
        private void UpdateScreenOrder()
        {
            try
            {
                var summary = weight_informationBLL.Instance.GetWeightSummaryData();
                // Each distinct F_Variety in the summary rows is processed once.
                foreach (var variety in summary.Select(d => d.F_Variety).Distinct())
                {
                    // The try block wraps the whole inner loop, so an exception skips the
                    // remaining t values for that variety but not the other varieties.
                    try
                    {
                        // Builds and pushes one summary for each t from 1 to 6, six pushes per
                        // variety.
                        for (int t = 1; t <= 6; t++)
                        {
                            OrderSummaryDto dto = GetOrderSummaryDto(variety, t, summary);
                            PushOrderSummary(dto);
                        }
                    }
                    catch (System.Exception e)
                    {
                        LogHelper.Error($"品种订单更新异常{e.ToString()}");
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.Error($"品种订单汇总异常{ex.ToString()}");
            }
        }
        /// <summary>
        /// 品种订单处理
        /// </summary>
        [ExecutionPoint]
        private void VarietyOrder()
        {
            try
            {
                // A background thread does not keep the process alive on exit, and each call
                // starts a new listener thread.
                Thread thread = new Thread(ListenVarietyOrder);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Error($"开启品种订单监听异常{ex.ToString()}");
            }
        }
        /// <summary>
        /// 品种订单检查
        /// </summary>
        [ExecutionPoint]
        private void Timer3_Tick()
        {
            string.Format(string.Format("品种订单系统保持自动连接：{0}", 0), DateTime.Now.ToString("HH:mm:ss"));
        }
        
        /// <summary>
        /// 发送黑名单推送
        /// </summary>
        [ExecutionPoint]
        private void sendPushFlag(string stationId, decimal weight, int status, int security, List<string> fileList)
        {
            try
            {
                // The URL joins DordadorURL, with any trailing slash trimmed, and the
                // DordadorReportPhoto path.
                var ups = Options.DordadorURL.TrimEnd('/') + Options.DordadorReportPhoto;
                var a = new Dictionary<string, object>();
                a.Add("stationId", Options.DordadorStationId);
                a.Add("laneNum", Options.LaneNum);
                // A negative weight sends handType 0; zero and positive weights send handType 1.
                if (weight < 0)
                {
                    a.Add("handType", 0);
                }
                else
                {
                    a.Add("handType", 1);
                }
                // The stationId argument goes out as carNumber, while the stationId field itself
                // comes from Options.
                a.Add("carNumber", stationId);
                a.Add("flowStatus", status);
                a.Add("securityCheck", security);
                a.Add("netWeight", weight);
                string fl = string.Empty;
                if (fileList != null)
                {
                    // Each file name is prefixed with a comma, so ["a.jpg","b.jpg"] gives
                    // ",a.jpg,b.jpg"; an empty list sends an empty string, and a null list omits
                    // imgUrl.
                    foreach (var s in fileList)
                    {
                        fl += $",{s}";
                    }
                    a.Add("imgUrl", fl);
                }
                // The request is sent with an empty token string.
                var re = HttpHelper.Post(ups, string.Empty, a, false, false);
                if (!re.IsEmpty())
                {
                    var j = Json.ToJObject(re);
                    if (j["code"].ToString() == "SUCCESS")
                    {
                        j["msg"].ToString();
                        // Success is logged only for a positive weight; zero and negative weights
                        // are posted but never logged here.
                        if (weight > 0)
                        {
                            LogHelper.Download($"下发黑名单信息，{Json.ToJson(a, false)}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a response without a code field, is logged and not
                // rethrown.
                LogHelper.Error("推送黑名单异常:{0}", ex);
            }
        }
    }
}
