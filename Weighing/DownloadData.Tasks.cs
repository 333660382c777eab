/*
 * Exchanges weighing-station data with the remote platform: it uploads alarms, escape records,
 * recharge deductions and trip-plan states, and it downloads trip plans and consignor records into
 * local tables. Each call builds its URL by trimming trailing slashes from platformUrl and
 * appending an endpoint field such as dbf, dbi or dax. It then posts either a parameter dictionary
 * or a ready-made JSON string through Post and reads a JSON reply in which a code of "0" means
 * success. Many failure paths call GetToken so that a later request uses a refreshed token. Shared
 * state includes lastAlarmUploadTimes, which throttles alarms, and the flags dci, ddp and dck,
 * which are set while a run is in progress and cleared when it ends. Acknowledgements and some
 * downloads run on background threads so the caller does not wait for them.
 */
using ArxOne.MrAdvice.Annotation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Weighing.BLL;
using Weighing.BLL.Weighing;
using Weighing.Comm;
using Weighing.Entity;
namespace Weighing
{
    public partial class DownloadData : SyraLixBase
    {
        /// <summary>
        /// 2.7 下载充值记录
        /// </summary>
        [ExecutionPoint]
        void DownLoadData()
        {
            // Delegates straight to DownLoadRechargeRecord with no logic of its own; the other
            // parameterless wrappers below follow the same pattern for their targets.
            DownLoadRechargeRecord();
        }
        /// <summary>
        /// 切换车牌
        /// </summary>
        [ExecutionPoint]
        void DownLoadSpecData() { DownLoadSpec(); }
        /// <summary>
        /// 下载最新的车牌号
        /// </summary>
        [ExecutionPoint]
        void DownloadNumberData()
        {
            DownloadCarNumberData();
        }

        /// <summary>
        /// 第3.2.5。下载发货人价格表（非标价价格数据）
        /// </summary>
        [ExecutionPoint]
        void DownConsignerPriceData()
        {
            DownloadConsignerPriceData();
        }
        /// <summary>
        /// 第3.2.6。下载客户物料最新报价表（标价价格数据）
        /// </summary>
        [ExecutionPoint]
        void DownloadCustGoodsPriceData()
        {
            DownloadCustGoodsPricesData();
        }
        /// <summary>
        /// 3.7。下载逸物订单汇总
        /// </summary>
        [ExecutionPoint]
        void DownLoadOrderSummaryDataa()
        {
            // Calls through this on the same instance, so the shared token and endpoint fields are
            // the ones this object holds.
            this.DownLoadOrderSummary();
        }
        /// <summary>
        /// 3.4.5 下载逸物订单严控车号
        /// </summary>
        [ExecutionPoint]
        void DownLoadOrderCarNumData()
        {
            this.OrderCarNumDownLoad();
        }
        /// <summary>
        /// 3.4.1 下载车次计划列表
        /// </summary>
        [ExecutionPoint]
        void CarPlanDown()
        {
            this.CarPlanDownload();
        }

        /// <summary>
        /// 2.2 下载逸物订单汇总数据
        /// </summary>
        [ExecutionPoint]
        void UploadOrderSummaryDataa()
        {
            UploadOrderSummaryData();
        }

        /// <summary>
        /// 【4.10】 接收查询充值减款记录
        /// </summary>
        [ExecutionPoint]
        void UploadDatas()
        {
            UploadDeductionRecords();
        }

        /// <summary>
        /// 上传预警信息
        /// </summary>
        [ExecutionPoint]
        bool UploadAlarmData(AlarmTypeEnum alarmTypeEnum, string wiNo, List<AlarmFileModel> fileModels)
        {
            // Throttle per weighing number: a second alarm for the same wiNo is dropped while less
            // than Options.BrivenexSeconds have passed since its last accepted upload, e.g. with
            // 60 seconds an alarm at 10:00:30 after one at 10:00:00 returns false. AntiWaterLevel
            // alarms skip this check and are always sent.
            if (alarmTypeEnum != AlarmTypeEnum.AntiWaterLevel && this.lastAlarmUploadTimes.TryGetValue(wiNo, out DateTime preDate) && preDate.AddSeconds(Options.BrivenexSeconds) > DateTime.Now)
            {
                return false;
            }
            // warningTime is local time formatted to the second, for example 2024-05-01 08:30:00.
            // storeId comes from dak through ConvertHelper.GetInt, and handleState is always the
            // NoHandle value because every new alarm starts unhandled.
            Dictionary<string, object> dicParams = new Dictionary<string, object>
            {
                ["spoldId"] = wiNo,
                ["warningTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ["handleState"] = EnumHelper.GetValue<AlarmStatus>(AlarmStatus.NoHandle),
                ["storeId"] = ConvertHelper.GetInt(this.dak),
                ["happenType"] = EnumHelper.GetValue<AlarmTypeEnum>(alarmTypeEnum),
            };

            try
            {
                // A token is requested up front only when the held one is the empty string, so the
                // first upload of a session can authenticate.
                if (this.Token == string.Empty)
                {
                    this.GetToken();
                }
                string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.dbf);
                string result = string.Empty;
                // When attachments are present, PostBase.Post sends them together with the fields.
                // Otherwise the instance Post sends only the fields, using its false flag for
                // dictionary data.
                if (fileModels != null && fileModels.Count() > 0)
                {
                    result = PostBase.Post(url, this.Token, fileModels, dicParams);
                }
                else
                {
                    result = this.Post(url, this.Token, dicParams, false);
                }
                if (string.IsNullOrEmpty(result))
                {
                    return false;
                }
                var objController = JObject.Parse(result);
                // A reply without a code field throws on the indexer here and is handled by the
                // catch below, which refreshes the token and returns false.
                string result2 = objController["code"].ToString();
                if (result2 == "0")
                {
                    // The time is recorded only on code "0", so failed uploads start no throttle
                    // window and can be retried at once.
                    lastAlarmUploadTimes[wiNo] = DateTime.Now;

                    downloadLogger.Trace("上传预警信息成功" + wiNo);
                    return true;
                }
                else if (result2 == "200")
                {
                    // Code 200 is logged as a missing order and reported as true, but no time is
                    // stored, so the throttle does not apply to it.
                    downloadLogger.Trace("此车的逸物订单不存在，单号：" + result);
                    return true;
                }
                else
                {
                    // Any other code refreshes the token and logs the server message, then falls
                    // through to the final return false.
                    this.GetToken();
                    errorLogger.Trace("【calvavo】返回异常: " + objController["msg"]?.ToString());
                }
            }
            catch (Exception ex)
            {
                // Network, parsing and other exceptions take the same path as a rejected reply:
                // the token is refreshed, the message is logged and false is returned.
                this.GetToken();
                errorLogger.Trace("【calvavo】返回异常: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// A reduced form of UploadAlarmData with no attachments and no result. It posts only the
        /// fields, does not fetch a token beforehand, and uses Utils.StrToInt so that a dak value
        /// that cannot be parsed becomes a storeId of 0.
        /// </summary>
        [ExecutionPoint]
        void UploadAlarmData1(AlarmTypeEnum alarmTypeEnum, string wiNo)
        {
            if (alarmTypeEnum != AlarmTypeEnum.AntiWaterLevel && this.lastAlarmUploadTimes.TryGetValue(wiNo, out DateTime preDate) && preDate.AddSeconds(Options.BrivenexSeconds) > DateTime.Now)
            {
                return;
            }
            Dictionary<string, object> dicParams = new Dictionary<string, object>
            {
                ["spoldId"] = wiNo,
                ["warningTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                ["handleState"] = EnumHelper.GetValue<AlarmStatus>(AlarmStatus.NoHandle),
                ["storeId"] = Utils.StrToInt(dak, 0),
                ["happenType"] = EnumHelper.GetValue<AlarmTypeEnum>(alarmTypeEnum),
            };

            try
            {
                string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.dbf);
                string result = this.Post(url, this.Token, dicParams, false);
                if (string.IsNullOrEmpty(result))
                {
                    return;
                }
                var objController = JObject.Parse(result);
                // The code check is null-conditional, so a reply without a code is treated as a
                // failure instead of throwing.
                if (objController["code"]?.ToString() == "0")
                {
                    lastAlarmUploadTimes[wiNo] = DateTime.Now;
                    LogHelper.Trace("上传预警信息成功" + wiNo);
                }
                else
                {
                    this.GetToken();
                    LogHelper.Trace("【calvavo】返回异常: " + objController["msg"]?.ToString());
                }
            }
            catch (Exception ex)
            {
                this.GetToken();
                LogHelper.Trace("【calvavo】返回异常: " + ex.Message);
            }
        }

        [ExecutionPoint]
        void DownloadWightInfo()
        {
            // The records to send come from WaringBll.GetUploadList. A null or empty list makes
            // the method do nothing.
            List<weight_information_waring> lstModels = WaringBll.Instance.GetUploadList();
            if (lstModels?.Count > 0)
            {
                foreach (var model in lstModels)
                {
                    try
                    {
                        // Each record is uploaded inside its own try block, so one failing record
                        // is logged with its JSON and the loop goes on to the next.
                        UploadEscapingRecord(model);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("【calvavo】上传逃逸单异常: " + ex.Message + Environment.NewLine + model?.ToJson());
                    }
                }
            }
        }


        /// <summary>
        /// 3.4.2  根据车次计划编号下载车次计划
        /// </summary>
        [ExecutionPoint]
        void DownCarPlan(string sid)
        {
            // Builds a one-entry download-sign list for the given sid, marked isDownload = 1, with
            // the station id taken from Options.DordadorStationId.
            CarPlanDownSignList downSignList = new CarPlanDownSignList();
            downSignList.authorizeKey = AuthorizeKey;
            downSignList.stationId = Options.DordadorStationId;
            downSignList.downSign.Add(new DownSignModel { sid = sid, isDownload = 1 });

            // Serialization and the post happen on a background thread, so DownCarPlan returns at
            // once and gets no result back.
            var th = new Thread(() =>
            {
                DownCarPlanList(JsonConvert.SerializeObject(downSignList));
            })
            { IsBackground = true };
            th.Start();
        }


        /// <summary>
        /// The body is empty, so calling this method has no effect.
        /// </summary>
        [ExecutionPoint]
        void DownWaringHead()
        {
        }

        [ExecutionPoint]
        void CarPlanDownloadMethod()
        {
            // dci stays true for the length of the request. The finally block clears it on every
            // path, including the early returns and exceptions.
            dci = true;
            try
            {
                string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.CarPlanUrl);
                LogHelper.Trace($@"在请求车次计划接口 {url}");
                Dictionary<string, object> dicParams = new Dictionary<string, object>();
                dicParams["authorizeKey"] = this.AuthorizeKey;
                // CheckTokenV1 runs before the post so that Post receives the token it needs.
                this.CheckTokenV1();
                downloadLogger.Trace("请求车次计划参数 " + url);
                string result = this.Post(url, this.Token, dicParams, false);
                if (result.IsEmpty())
                {
                    LogHelper.Trace("下载车次计划接口返回空");
                    return;
                }
                downloadLogger.Trace("请求车次计划结果 " + url + "; 返回：" + result);
                // A reply that cannot be mapped gives a null carPlan. The null-conditional check
                // then sends it to the error branch, which logs a null msg.
                CarPlanDownLoad carPlan = result.ToObject<CarPlanDownLoad>();
                if (carPlan?.code == 0)
                {
                    if (carPlan.data == null)
                    {
                        errorLogger.Trace("没有车次计划");
                        return;
                    }
                    if (Options.SaveDebugLog)
                    {
                        // The list count is read here and again below, so the code expects
                        // data.list to be present whenever data is not null.
                        LogHelper.Trace($"下载到{carPlan.data.list.Count}个车次计划 UploadOrderSummaryData URL:{url}");
                    }
                    if (carPlan.data.list.Count > 0)
                    {
                        // SaveTrans stores the whole list and returns the number of plans saved.
                        // The message is logged only when that number is positive, for example 3
                        // plans give "下载并保存3个车次计划".
                        int iRes = Weighing.BLL.car_planBLL.Instance.SaveTrans(carPlan.data.list);
                        if (iRes > 0)
                        {
                            LogHelper.Download($@"下载并保存{iRes}个车次计划");
                        }
                    }
                    dci = false;
                }
                else
                {
                    errorLogger.Trace("【calvavo】 返回车次计划下载异常 msg=" + carPlan?.msg);
                }
                return;
            }
            catch (Exception ex)
            {
                errorLogger.Trace("【calvavo】 返回异常: " + ex.Message);
                return;
            }
            finally
            {
                dci = false;
            }
        }
        [ExecutionPoint]
        void DownCarPlanList(string sendData)
        {
            try
            {
                // The sign-list JSON built by DownCarPlan is posted as it is, with the true flag
                // for string data, to the dax endpoint.
                string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.dax);
                string result = this.Post(url, this.Token, sendData, true);
                // Only the request and the reply are logged; the reply code is not checked and
                // nothing is saved locally.
                LogHelper.Download("请求车次单单据=" + sendData + "; 返回=" + result);
            }
            catch (Exception ex)
            {
                errorLogger.Trace("【calvavo】 返回异常: " + ex.Message);
            }
        }

        [ExecutionPoint]
        void DownloadWeighData()
        {
            // DownloadWeighing runs on a new background thread, so this method returns at once and
            // that thread does not keep the process alive at shutdown.
            new Thread(DownloadWeighing) { IsBackground = true }.Start();
        }

        /// <summary>
        /// isFinish maps to status "1" for finished and "0" otherwise, and type is passed through
        /// unchanged.
        /// </summary>
        [ExecutionPoint]
        void UploadCarPlanState(string sid, int type, bool isFinish)
        {
            try
            {
                LogHelper.Trace(string.Format("上传车次计划状态 isFinish={0}（{1}）", isFinish, isFinish));
                Dictionary<string, object> dicParams = new Dictionary<string, object>();
                dicParams["authorizeKey"] = this.AuthorizeKey;
                dicParams["id"] = sid;
                dicParams["status"] = isFinish ? "1" : "0";
                dicParams["type"] = type;
                LogHelper.Trace("上传车次计划状态 sid=" + sid + "; 类型=" + type);
                string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.day);
                string result = this.Post(url, this.Token, dicParams, false);
                LogHelper.Trace("上传车次计划状态 sid=" + sid + "; 返回=" + result);
                if (!result.IsEmpty())
                {
                    JObject objResult = Json.ToJObject(result);
                    // Code "0" marks the local plan as uploaded with IsUpload = 1.
                    if (objResult["code"].ToString() == "0")
                    {
                        int iRes = Weighing.BLL.car_planBLL.Instance.Execute("update car_plan set IsUpload=1 where sid=@0", new object[] { sid });
                        LogHelper.Trace(string.Format("更新车次计划上传状态：{0}", iRes > 0));
                    }
                    else if (objResult["code"].ToString() == "200")
                    {
                        // Code 200 with a message containing "不存在" marks the plan with IsUpload =
                        // -1, setting it apart from both uploaded and pending plans. Code 200 with
                        // any other message changes nothing.
                        if (objResult["msg"].ToString().Contains("不存在"))
                        {
                            int iRes = Weighing.BLL.car_planBLL.Instance.Execute("update car_plan set IsUpload=-1 where sid=@0", new object[] { sid });
                            LogHelper.Trace(string.Format("更新不存在的车次计划状态：{0}", iRes > 0));
                        }
                    }
                    else if (objResult.ContainsKey("msg"))
                    {
                        // Replies with other codes only log their msg; the token is not refreshed
                        // here.
                        LogHelper.Error(objResult["msg"]?.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                errorLogger.Trace("【calvavo】 上传车次计划状态异常: " + ex.Message);
            }
        }

        [ExecutionPoint]
        void DownRecord()
        {
            // ddp guards against overlapping runs; a call that arrives while a previous run is
            // still looping returns without doing anything, before the try block, so the flag
            // stays set.
            if (ddp)
            {
                return;
            }
            try
            {
                // Reads the deduction records to send. An empty list returns before ddp is set, so
                // the flag is raised only when there is work to do.
                var dtCust = T_ConsigneeDeductionRecordBLL.Instance.GetCustAmountList(string.Empty);
                if (dtCust.Count < 1)
                {
                    return;
                }
                if (this.Token.IsEmpty())
                {
                    this.GetToken();
                }
                ddp = true;
                LogHelper.Download($@"太易接口  DownRecord获取所有信息数量：{dtCust.Count}");
                foreach (var item in dtCust)
                {
                    string ID = item.F_HisId;
                    decimal? changeAmount = item.ChangeAmount;
                    string moneyFlow = item.SerialNumber;
                    // Records without an F_HisId get a new GUID only if a weight_information row
                    // has the same serial number. That id is written back to
                    // T_ConsigneeDeductionRecord so a later retry sends the same sid. Records
                    // without such a row are skipped.
                    if (ID.IsEmpty())
                    {
                        var hasWeightInformation = weight_informationBLL.Instance.Get(it => it.serial_number == item.SerialNumber);
                        if (hasWeightInformation != null)
                        {
                            ID = Guid.NewGuid().ToString();
                            var resId = T_ConsigneeDeductionRecordBLL.Instance.Execute("update T_ConsigneeDeductionRecord set F_HisId=@0 where ID=@1", new object[] { ID, item.Id });
                            if (resId > 0)
                                LogHelper.Trace("更新减款记录表表成功，客户名：" + item.CustName + "  ID：" + ID);
                            else
                                LogHelper.Trace("更新减款记录表表失败，客户名：" + item.CustName + "  ID：" + ID);
                        }
                        else
                        {
                            LogHelper.Trace($@"减款记录表无此充值款记录，无法上传,流水号：{moneyFlow}　充值款：{changeAmount}， 客户名：{item.CustName}, ID：{ID}");
                            continue;
                        }
                    }
                    // The consignee is matched on its name in Field2. Its platform id comes from
                    // Field9, or from Field1 when Field9 is empty.
                    var dtmp = consigneeBll.Get(it => it.Field2 == item.CustName);
                    if (dtmp == null)
                    {
                        LogHelper.Trace("减款金额记录查看是否有客户名信息，客户名：" + item.CustName + "  ID：" + ID);
                        continue;
                    }
                    string custId = dtmp.Field9;
                    if (custId.IsEmpty())
                    {
                        custId = dtmp.Field1;
                    }
                    // balance is CurrentAmount minus ChangeAmount, for example 500 and 200 give
                    // 300. Because both values are nullable decimals, a missing ChangeAmount makes
                    // both changeAmount and balance null.
                    Dictionary<string, object> dicParams = new Dictionary<string, object>
                    {
                        ["authorizeKey"] = custId,//客户ID,
                        ["changeAmount"] = changeAmount,//充值金额
                        ["moneyFlow"] = moneyFlow,//流水号
                        ["sid"] = ID,//每次充值单的唯一标识
                        ["handleState"] = 0,
                        ["balance"] = (item.CurrentAmount - changeAmount),//充值后的余额
                        ["tradeTime"] = item.CreateDate.ToDate().ToString("yyyy-MM-dd HH:mm:ss")//充值时间
                    };
                    try
                    {
                        string dtUrl = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.dbm);
                        // This post passes a null token and an extra false flag, unlike the
                        // token-based calls elsewhere in this class.
                        string response = this.Post(dtUrl, null, dicParams, false, false);
                        if (string.IsNullOrEmpty(response))
                        {
                            // An empty reply returns from the whole method, so the remaining
                            // records wait for the next run, and the finally block still clears
                            // ddp.
                            return;
                        }
                        var m = JObject.Parse(response);
                        if (m["code"].ToString() == "0")
                        {
                            downloadLogger.Trace("客户ID：" + custId + "　此充值款上传成功");
                            // The uploaded flag is set by matching both the serial number and
                            // F_HisId. An update that touches no rows is logged as an error, but
                            // the loop goes on.
                            if (T_ConsigneeDeductionRecordBLL.Instance.Execute("update T_ConsigneeDeductionRecord set IsUploaded=1 where SerialNumber=@0 and F_HisId=@1", new object[] { moneyFlow, ID }) == 0)
                            {
                                errorLogger.Error(string.Format("更新T_ConsigneeDeductionRecord上传成功状态失败，流水号：{0}，充值款：{1}", moneyFlow, changeAmount));
                            }
                        }
                        else
                        {
                            this.GetToken();
                            errorLogger.Trace("客户ID：" + custId + "减款金额记录返回异常: " + m["msg"]?.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        this.GetToken();
                        errorLogger.Trace("客户ID：" + custId + "减款金额记录返回异常: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("DownRecord 异常", ex);
            }
            finally
            {
                ddp = false;
            }
        }

        [ExecutionPoint]
        void DownloadPresetInfoData()
        {
            // dck is raised for the run and is cleared on each exit path, including the final line
            // after the catch.
            dck = true;
            try
            {
                string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.dbi);
                Dictionary<string, object> dicParams = new Dictionary<string, object>();
                dicParams["authorizeKey"] = this.AuthorizeKey;
                dicParams["stationId"] = dak;
                // startTime sends the stored ConsignerDownlaodStartTime, which DownPresetInfoLog
                // moves forward after each acknowledgement.
                dicParams["startTime"] = Options.ConsignerDownlaodStartTime;
                // The logged copy of the parameters leaves out authorizeKey.
                string logParam = JsonConvert.SerializeObject(dicParams.Where(p => p.Key != "authorizeKey").ToDictionary(p => p.Key, p => p.Value));
                LogHelper.Download("请求发货人接口 URL：" + url + ".请求参数" + logParam);

                string result = this.Post(url, this.Token, dicParams, false, false);
                LogHelper.Download("请求发货人接口返回结果=" + result);
                if (string.IsNullOrEmpty(result))
                {
                    dck = false;
                    return;
                }
                // A JSON null reply gives a null info and throws on the next line. The catch then
                // refreshes the token and logs the error.
                var info = JsonConvert.DeserializeObject<PresetInfo2DownLoad>(result);

                if (info.code == 0)
                {
                    if (info.data != null)
                    {
                        if (info.data.Count == 0)
                        {
                            errorLogger.Trace("【Preset】暂无发货人信息返回");
                            dck = false;
                            return;
                        }
                        DownSignList downSignList = new DownSignList();
                        foreach (var item in info.data)
                        {
                            bool isNew = true;
                            // Local consignee rows are found by name in Field2. When none matches,
                            // a new entity is created and inserted below instead of saved.
                            var signItem = consigneeBll.Get(it => it.Field2 == item.consignee);
                            if (signItem == null)
                            {
                                signItem = new Entity.PresetInfo2Entity();
                                isNew = true;
                                signItem.Field1 = item.ID.ToString();
                            }
                            else
                            {
                                isNew = false;
                            }
                            if (item.isDelete != 0)
                            {
                                // Deletion matches Field9 against the platform id. The entry is
                                // acknowledged even when no row is removed, but the delete log is
                                // written only when rows were removed.
                                int icount = consigneeBll.Delete(it => it.Field9 == item.ID.ToString());
                                downSignList.downSign.Add(new DownSignModel { id = item.ID, isDownload = 1 });
                                if (icount > 0)
                                {
                                    PresetInfoLogBLL.Instance.Write(signItem, PresetType.Delete);
                                }
                            }
                            else
                            {
                                // Field1 and Field9 both hold the platform id. Field9 is the key
                                // used by Save and by the delete above.
                                signItem.Field1 = item.ID.ToString();
                                signItem.Field2 = item.consignee;
                                signItem.Field4 = item.creditLimit;
                                signItem.Field5 = item.payWayStr;
                                signItem.Field6 = item.remindAmount;
                                signItem.Field7 = item.updateTime;
                                signItem.Field9 = item.ID.ToString();
                                signItem.Field10 = item.balance.ToString();
                                int i = 0;
                                if (isNew)
                                {
                                    i = consigneeBll.Insert(signItem, true);
                                }
                                else
                                {
                                    // Existing rows are saved with Field9 as the key column.
                                    i = consigneeBll.Save(signItem, "Field9", signItem.Field9);
                                }
                                if (i > 0)
                                {
                                    // Updates are acknowledged only when the insert or save
                                    // affected at least one row, so a failed write leaves the
                                    // record unacknowledged.
                                    downSignList.downSign.Add(new DownSignModel { id = item.ID, isDownload = 1 });
                                }
                            }
                        }
                        if (downSignList.downSign.Count > 0)
                        {
                            downSignList.authorizeKey = this.AuthorizeKey;
                            downSignList.stationId = dak;
                            string sendData = JsonConvert.SerializeObject(downSignList);
                            // The acknowledgement list is sent on a background thread. The
                            // serialized string is captured here, so later changes to downSignList
                            // do not affect it.
                            var th = new Thread(() =>
                            {
                                this.DownPresetInfoLog(sendData);
                            })
                            {
                                IsBackground = true
                            };
                            th.Start();
                        }
                        dck = false;
                    }
                }
                else
                {
                    // A non-zero code refreshes the token and logs the server message without
                    // touching local data.
                    this.GetToken();
                    errorLogger.Trace("【Preset】" + info.msg);
                }
            }
            catch (Exception ex)
            {
                this.GetToken();
                errorLogger.Trace("【Preset】" + ex.Message);
            }

            dck = false;
        }

        [ExecutionPoint]
        void DownPresetInfoLog(string sendData)
        {
            try
            {
                // Posts the acknowledgement JSON to the dbj endpoint as string data.
                string url = string.Format("{0}/{1}", this.platformUrl.TrimEnd('/'), this.dbj);
                string result = this.Post(url, this.Token, sendData, true);
                // Once Post returns without throwing, the start time moves to the current local
                // time and the options are saved, whatever the reply contains. The next consignor
                // download then sends this new time.
                Options.ConsignerDownlaodStartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                OptionsHelper.Save(this.Options);
                LogHelper.Download("返回发货人接口请求结果 上传参数=" + sendData + "; 返回=" + result);
            }
            catch (Exception ex)
            {
                this.GetToken();
                errorLogger.Trace("【Preset】" + ex.Message);
            }
        }
    }
}
