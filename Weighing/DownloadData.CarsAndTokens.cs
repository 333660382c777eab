/*
 * Exchanges weighing data between this station and a cloud platform: requests are posted as
 * key/value dictionaries, JSON replies are parsed, and results are either returned, written to
 * local tables through the BLL singletons, or stored in Options. SignedDate is the scheduler, run
 * once per tick of the shared tickCount, and it calls the download routines on fixed multiples of
 * that counter. Most of those routines are guarded by a busy flag, such as dct or dcu, that the
 * routine sets on entry and clears on its normal exit, paired with a counter that forces the flag
 * clear after enough skipped rounds. A failed download or exception usually calls GetToken so the
 * next round can run with a fresh Token. DownLoadOrderCarNum syncs incrementally by sending the
 * version last stored in the SyncVersion table and saving the new one afterwards.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// 下载云端数据类
    /// </summary>
    public partial class DownloadData : SyraLixBase
    {
        #region 远程施磅督导仪叫号
        /// <summary>
        /// Two lookups are chained here. The first finds the local weigh record by serial number,
        /// and its car_serial is then matched against a car plan id. Pictures are downloaded only
        /// when both records exist; a missing record at either step ends the method with no effect.
        /// </summary>
        private void QueryCarNumber(string key)
        {
            //获取是否有约车信息
            var weighInformationEntity = weight_informationBLL.Instance.Get(p => p.serial_number == key);
            if (weighInformationEntity != null)
            {
                //获取约车信息  
                var car_plan = car_planBLL.Instance.Get(p => p.id == weighInformationEntity.car_serial);
                if (car_plan != null)
                {
                    //下载图片
                    downloadPic(weighInformationEntity.serial_number, car_plan.id);
                }
            }
        }
        #endregion

        #region 上传订单车辆磅单叫号
        /// <summary>
        /// Returns a message string for the caller to show. On status OK it gives a fixed message
        /// when result.inRole is "N", and otherwise result.msg. On ERR whose scode contains that
        /// same fixed text, it gives the fixed message. Any other reply, an empty reply or an
        /// exception gives string.Empty.
        /// </summary>
        private string UploadCarNumber(string num, string stationId, string lingpaihao, decimal maozhong, decimal pizhong)
        {
            try
            {
                // Runs before the request is built; Token is read afterwards by the Post call.
                CheckTokenV1();
                // An empty or null stationId falls back to the configured DordadorStationId, so
                // callers may pass empty to use the default.
                if (string.IsNullOrEmpty(stationId))
                    stationId = Options.DordadorStationId;
                var url = platformUrl + "/api/ipc/uploadCarCallNumber";
                //获取上传数据
                Dictionary<string, object> d = new Dictionary<string, object>();
                d["orderSerialNumber"] = num;
                d["stationId"] = stationId;
                d["laneNum"] = lingpaihao;
                // Both weights are sent as strings formatted with the current culture's decimal
                // ToString, not as JSON numbers.
                d["receiverWeight"] = maozhong.ToString();
                d["senderWeight"] = pizhong.ToString();
                d["authorizeKey"] = AuthorizeKey;
                LogHelper.Trace("上传磅单叫号，URL=" + url + ",内容=" + Json.ToJson(d, "yyyy-MM-dd HH:mm:ss"));
                //获取响应内容
                string content = Weighing.Comm.HttpHelper.Post(url, Token, d, false, false);
                LogHelper.Trace("上传磅单叫号响应，URL=" + url + ",内容=" + content);
                if (!content.IsEmpty())
                {
                    JObject jo = Json.ToJObject(content);
                    LogHelper.Trace(string.Format("上传磅单叫号，URL={0},jo={1}", url, jo));
                    // A reply without scode or status makes ToString throw on null; the catch
                    // below then logs it and the method returns string.Empty.
                    string code = jo["scode"].ToString();
                    string status = jo["status"].ToString();
                    if (status == "OK")
                    {
                        // A missing result or inRole node throws here and also ends in the catch,
                        // returning string.Empty.
                        if (jo["result"]["inRole"].ToString() == "N")
                            return "上传成功但是不在可装物料和运输方的删除车辆";
                        else
                            return jo["result"]["msg"].ToString();
                    }
                    else if (status == "ERR" && code.Contains("上传成功但是不在可装物料和运输方的删除车辆"))
                        return "上传成功但是不在可装物料和运输方的删除车辆";
                    else
                        LogHelper.Error("上传磅单叫号信息失败", content);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("上传磅单叫号信息异常 数据集：", ex);
            }
            // Reached on an empty reply, an unrecognised status, or after any exception.
            return string.Empty;
        }
        #endregion

        #region RefreshTokenV1
        /// <summary>
        /// Only delegates to GetTokenV1; it adds no checks of its own.
        /// </summary>
        private void RefreshTokenV1()
        {
            GetTokenV1();
        }
        #endregion

        #region GetByOrderCarNumAndUploadType 根据物料单号和上传类型获取信息
        /// <summary>
        /// 根据物料单号和上传类型获取信息
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private Weighing.BLL.CloudWeighInfo GetByOrderCarNumAndUploadType(string num)
        {
            // When either DordadorURL or ApiGetWeighInfo is blank, no request is made and null is
            // returned. Otherwise the station id and the num argument, sent as laneNum, are
            // posted, and the data is returned only when code is 0 and data is non-null.
            if (!string.IsNullOrWhiteSpace(Options.DordadorURL) && !string.IsNullOrWhiteSpace(ApiGetWeighInfo))
            {
                // GetToken is called only when no token is present yet.
                if (string.IsNullOrWhiteSpace(Token))
                {
                    GetToken();
                }
                string url = Options.DordadorURL + ApiGetWeighInfo;
                Dictionary<string, object> d = new Dictionary<string, object>();
                d["stationId"] = Options.DordadorStationId;
                d["laneNum"] = num;
                // The Token read here may have just been set by GetToken above; an existing Token
                // is reused even if it has expired.
                string content = Post(url, Token, d, false, false);
                if (!string.IsNullOrWhiteSpace(content))
                {
                    // A reply that is not valid JSON for CloudWeighDownload is not caught in this
                    // method and will propagate to the caller.
                    Weighing.BLL.CloudWeighDownload result = Json.ToObject<Weighing.BLL.CloudWeighDownload>(content);
                    if (result.code == 0 && result.data != null)
                    {
                        LogHelper.DebugLog("GetByOrderCarNumAndUploadType " + content);
                        return result.data;
                    }
                }
            }
            return null;
        }

        #endregion

        #region CheckAuthorizeKey
        /// <summary>
        /// Verifies the authorisation key dak against the platform. Every failure is logged inside
        /// the method and none are thrown to the caller.
        /// </summary>
        private void CheckAuthorizeKey()
        {
            try
            {
                CheckTokenV1();
                if (string.IsNullOrEmpty(dak))
                {
                    // Thrown only to jump to the catch below, which logs it; an empty dak
                    // therefore means no request is sent.
                    throw new Exception("téíà");
                }
                //请求URL
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dam);
                //获取上传数据
                Dictionary<string, object> d = new Dictionary<string, object>();
                d["authorizeKey"] = dak;
                // stationId carries the lane number here, unlike the other requests, which send
                // DordadorStationId.
                d["stationId"] = Options.LaneNum;
                // The timestamp uses local time in the same format the request is logged with.
                d["dateTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                //获取响应内容
                string content = Post(url, Token, d, false, false);
                LogHelper.Debug("鉴权码是否通过" + Json.ToJson(d, "yyyy-MM-dd HH:mm:ss") + "的结果" + content);

                if (!string.IsNullOrEmpty(content))
                {
                    // A reply that is JSON but not an object fails this cast and is logged by the
                    // catch as a check failure.
                    JObject result = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(content);
                    string status = result["status"].ToString();
                    if (status == "ERR")
                    {
                        // Clearing Token on scode "-2" means code that fetches a token when Token
                        // is blank, such as GetByOrderCarNumAndUploadType, will request a new one
                        // on its next call.
                        if (result["scode"].ToString() == "-2")
                        {
                            //清理token
                            Token = string.Empty;
                        }
                    }
                    else if (status != "OK")
                    {
                        LogHelper.Debug("返回失败结果" + content);
                    }
                }
                else
                {
                    LogHelper.Debug($"返回结果，请求地址{url}，授权码 不是正确的授权码!");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("检测鉴权码失败" + ex.Message);
            }
        }
        #endregion

        #region HasCarToDoor
        private bool HasCarToDoor()
        {
            try
            {
                // The URL is a GET path built from DordadorURL with its trailing slash removed,
                // followed by the station id and the lane number; no Token is sent.
                string url = Options.DordadorURL.TrimEnd('/') + "/weighingController/checkweights/" + Options.DordadorStationId + "/" + Options.LaneNum;
                // Passing null sends the GET without extra headers or data.
                string content = Weighing.Comm.HttpHelper.HttpGet(url, null);
                if (!content.IsEmpty())
                {
                    JObject result = Json.ToJObject(content);
                    // Returns true only when status is OK and the first entry of result.msg has
                    // the exact status value compared below. Any other status, value or exception
                    // gives false.
                    if (result["status"].ToString() == "OK")
                    {
                        // The null-conditional operators cover a missing status key, but an empty
                        // msg array throws on [0], lands in the catch, and the method returns
                        // false.
                        string state = result["result"]["msg"][0]?["status"]?.ToString();
                        // lastVehicleStatus keeps the last status seen, so only changes are logged rather than
                        // every poll.
                        if (state != lastVehicleStatus)
                        {
                            LogHelper.Trace("监听平台下发的车辆状态" + state);
                            lastVehicleStatus = state;
                        }
                        if (state == "KEpJeT")
                            return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("监听平台下发的车辆状态", ex);
            }
            return false;
        }
        #endregion

        #region GetIsOverload
        /// <summary>
        /// The outcome is written to Options.IsStandardAndOverload, true only when data.isOverload
        /// is 1. The early returns on an empty reply or null data skip the final reset, so dcu
        /// stays true until SignedDate's dde counter clears it.
        /// </summary>
        private void GetIsOverload()
        {
            // Set before the request so SignedDate skips further calls while this one is still in
            // flight.
            dcu = true;
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dbu);
                Dictionary<string, object> d = new Dictionary<string, object>();
                d["authorizeKey"] = AuthorizeKey;
                string content = Post(url, Token, d, false, false);
                if (content.IsEmpty())
                {
                    return;
                }
                IsOverloadDownLoad downLoad = Newtonsoft.Json.JsonConvert.DeserializeObject<IsOverloadDownLoad>(content);
                if (downLoad.code == 0)
                {
                    if (downLoad.data == null)
                    {
                        errorLogger.Trace("检测是否超载及下发的超载标准 没有数据获取");
                        return;
                    }
                    Options.IsStandardAndOverload = downLoad.data.isOverload == 1;
                    dcu = false;
                }
                else
                {
                    // A non-zero code is treated like an expired login: a new token is fetched
                    // before the failure is logged.
                    GetToken();
                    errorLogger.Trace("检测是否超载及下发的超载标准 失败:" + downLoad.msg);
                }
            }
            catch (Exception ex)
            {
                // Exceptions also refresh the token, so a network error triggers a token request
                // as well.
                GetToken();
                errorLogger.Trace("检测是否超载及下发的超载标准 失败:" + ex.Message);
            }
            dcu = false;
        }
        #endregion

        #region SearchData
        private void SearchData()
        {
            // Runs Searchdata on a new background thread so the caller is not blocked, and so the
            // thread does not keep the process alive at exit.
            new Thread(new ThreadStart(Searchdata)) { IsBackground = true }.Start();
        }
        #endregion

        #region StartAutoDownload
        private void StartAutoDownload()
        {
            // Same pattern as SearchData: AutoDownload runs on a background thread and the method
            // returns at once.
            new Thread(new ThreadStart(AutoDownload)) { IsBackground = true }.Start();
        }
        #endregion

        #region SignedDate 自动签到
        /// <summary>
        /// Runs once per tick of the shared counter tickCount, which wraps to 0 at 360000 so the modulo
        /// schedule keeps working. Heartbeat fires every 300 ticks, QR codes every 60, and the rest
        /// every 20.
        /// </summary>
        private void SignedDate()
        {
            // tickCount is not advanced here, only reset. A reset value of 0 is a multiple of 300,
            // 60 and 20, so that tick runs every enabled task.
            if (tickCount >= 360000)
                tickCount = 0;
            if (tickCount % 300 == 0 && downloadSwitches[DownloadType.Heartbeat])
            {
                Heartbeat();
            }
            // DownloadVideoQrCode is called only while dcg is false. Each 60-tick round adds 1 to
            // dcw. If dcg stays true after a call, dcw counts 1, 2 … up to 11 over the following
            // rounds. On the next round the check clears dcg and sets dcw back to 1, and the round
            // after that calls again, twelve rounds or 720 ticks after the previous call.
            if ((tickCount % 60 == 0) && downloadSwitches[DownloadType.QrCode])
            {
                //下载视频二维码信息
                if (!dcg)
                {
                    dcw = 0;
                    DownloadVideoQrCode();
                }
                if (dcw > 10)
                {
                    dcw = 0;
                    dcg = false;
                }
                dcw++;
            }

            // Because 60 and 300 are multiples of 20, this block also runs on every QR-code and
            // heartbeat tick.
            if ((tickCount % 20 == 0))
            {
                if (downloadSwitches[DownloadType.Order])
                {
                    // Same guard pattern as the QR-code block: dch marks a download in progress,
                    // and dcx forces it clear after more than 10 skipped rounds of 20 ticks.
                    if (!dch)
                    {
                        dcx = 0;
                        DownLoadOrder(false);
                    }
                    if (dcx > 10)
                    {
                        dcx = 0;
                        dch = false;
                    }
                    dcx++;
                }
                if (downloadSwitches[DownloadType.CarPlan])
                {
                    if (!dci)
                    {
                        dcy = 0;
                        DownLoadCarPlan();
                    }
                    if (dcy > 10)
                    {
                        dcy = 0;
                        dci = false;
                    }
                    dcy++;
                }
                if (downloadSwitches[DownloadType.Consigner])
                {
                    if (!dcj)
                    {
                        dcz = 0;
                        DownLoadConsigner();
                    }
                    if (dcz > 10)
                    {
                        dcz = 0;
                        dcj = false;
                    }
                    dcz++;
                }
                if (downloadSwitches[DownloadType.Consignee])
                {
                    if (!dck)
                    {
                        dda = 0;
                        DownLoadConsignee();
                    }
                    if (dda > 10)
                    {
                        dda = 0;
                        dck = false;
                    }
                    dda++;
                }
                if (downloadSwitches[DownloadType.ConsigneeDeduction])
                {
                    if (!dcl)
                    {
                        ddb = 0;
                        DownLoadConsigneeDeduction();
                    }
                    if (ddb > 10)
                    {
                        ddb = 0;
                        dcl = false;
                    }
                    ddb++;
                }
                if (downloadSwitches[DownloadType.PlateResult])
                {
                    if (!dcm)
                    {
                        ddc = 0;
                        DownLoadPlateResult();
                    }
                    if (ddc > 10)
                    {
                        ddc = 0;
                        dcm = false;
                    }
                    ddc++;
                }
                // OrderSummary and the six tasks after it have no busy flag, so they are called on
                // every 20th tick whatever their previous state.
                if (downloadSwitches[DownloadType.OrderSummary])
                {
                    DownLoadOrderSummary();
                }
                if (downloadSwitches[DownloadType.CustomerGoodsPrice])
                {
                    DownLoadCustomerGoodsPrice();
                }
                if (downloadSwitches[DownloadType.ConsignerPrice])
                {
                    DownLoadConsignerPrice();
                }
                if (downloadSwitches[DownloadType.CarNumbers])
                {
                    DownLoadCarNumbers();
                }
                if (downloadSwitches[DownloadType.RechargeRecord])
                {
                    DownLoadRechargeRecord();
                }
                if (downloadSwitches[DownloadType.Goods])
                {
                    DownLoadGoods();
                }
                if (downloadSwitches[DownloadType.Spec])
                {
                    DownLoadSpec();
                }
                if (downloadSwitches[DownloadType.OrderCarNum])
                {
                    if (!dct)
                    {
                        ddd = 0;
                        DownLoadOrderCarNum();
                    }
                    if (ddd > 10)
                    {
                        ddd = 0;
                        dct = false;
                    }
                    ddd++;
                }
                if (downloadSwitches[DownloadType.IsOverload])
                {
                    // GetIsOverload sets dcu itself on entry, so this guard skips it while a
                    // previous call has not reached its final reset.
                    if (!dcu)
                    {
                        dde = 0;
                        GetIsOverload();
                    }
                    if (dde > 10)
                    {
                        dde = 0;
                        dcu = false;
                    }
                    dde++;
                }
                if (downloadSwitches[DownloadType.DriverFace])
                {
                    if (!dcv)
                    {
                        ddf = 0;
                        GetDriverFace();
                    }
                    if (ddf > 10)
                    {
                        ddf = 0;
                        dcv = false;
                    }
                    ddf++;
                }
                // The task is queued on the thread pool and not awaited, so SignedDate returns
                // without waiting for QueryWeighInfo to finish.
                if (WeighInfoSyncEnabled)
                {
                    Task.Run(() => QueryWeighInfo());
                }
            }
        }
        #endregion

        #region GetActtivationInfo
        private ActivationData GetActtivationInfo(string sn)
        {
            try
            {
                // Leading and trailing slashes are trimmed from DordadorURL2, and ddu is appended
                // directly with no separator added.
                string url = Options.DordadorURL2.Trim('/') + ddu;
                Dictionary<string, object> d = new Dictionary<string, object>();
                d["authorizeKey"] = AuthorizeKey;
                d["serialNumber"] = sn;
                // WebFormContentType() is passed in the argument position where the other requests
                // in this class pass Token.
                string result = Post(url, this.WebFormContentType(), d, false, false);
                LogHelper.Trace("激活信息认证中" + sn + "===" + result);
                // A null reply gives null; a reply that cannot be parsed as ActivationData throws
                // and is caught below, which also returns null.
                return result != null ? Json.ToObject<ActivationData>(result) : null;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return null;
        }
        #endregion

        #region DownLoadOrderCarNum
        /// <summary>
        /// 下载订单车牌号信息
        /// </summary>
        private void DownLoadOrderCarNum()
        {
            // Marks the order car-number sync as busy so SignedDate skips it while it runs; the
            // early return on an empty reply leaves dct set until the ddd counter clears it.
            dct = true;
            try
            {
                //获取上次时间
                string last = SyncVersionBLL.Instance.Get(p => p.TableName == "OrderCarDetail")?.LastVersion ?? "OK";
                //请求URL
                var url = string.Format("{0}/{1}", platformUrl.TrimEnd('/'), dbt);
                //获取上传数据
                Dictionary<string, object> d = new Dictionary<string, object>();
                d["authorizeKey"] = AuthorizeKey;
                // With no SyncVersion row for OrderCarDetail, the fixed fallback string is sent in
                // place of a stored version.
                d["version"] = last;
                string content = Post(url, Token, d, false, false);
                if (content.IsEmpty())
                {
                    return;
                }
                OrderCarNumDownLoad downLoad = Newtonsoft.Json.JsonConvert.DeserializeObject<OrderCarNumDownLoad>(content);
                if (downLoad.code == 0)
                {
                    if (downLoad.data == null)
                    {
                        errorLogger.Trace("下载订单车牌号信息 没有数据获取");
                        return;
                    }
                    // Each item is upserted by Ocid: an existing row has its columns overwritten
                    // through the dictionary, and a missing one is inserted with CreateUser set to
                    // the platform name.
                    foreach (var item in downLoad.data.list)
                    {
                        //获取当前列表
                        var detail = OrderCarDetailBLL.Instance.Get(p => p.Ocid == item.id);
                        //如果库存有数据则更新
                        if (detail != null)
                        {
                            Dictionary<string, object> d1 = new Dictionary<string, object>();
                            d1["Ocid"] = item.id;
                            d1["SerialNumber"] = item.orderSerialNumber;
                            d1["CarNumber"] = item.carNumber;
                            // CreateTime is reset to the current time on every update, so it
                            // records the last sync rather than when the row was first made.
                            d1["CreateTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            d1["Active"] = item.isEnabled.ToBool();
                            d1["TransportUnit"] = item.trafficDepartment;
                            d1["Version"] = item.version; 
                            OrderCarDetailBLL.Instance.Update(d1, p => p.Ocid == item.id, string.Empty);
                        }
                        else //如果库存无数据则添加
                        {
                            OrderCarDetailEntity orderCarDetailEntity = new OrderCarDetailEntity();
                            orderCarDetailEntity.Ocid = item.id;
                            orderCarDetailEntity.SerialNumber = item.orderSerialNumber;
                            orderCarDetailEntity.CarNumber = item.carNumber;
                            orderCarDetailEntity.CreateUser = "云平台";
                            orderCarDetailEntity.CreateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            orderCarDetailEntity.Active = item.isEnabled.ToBool();
                            orderCarDetailEntity.TransportUnit = item.trafficDepartment;
                            orderCarDetailEntity.Version = item.version;
                            OrderCarDetailBLL.Instance.Save(orderCarDetailEntity, null); 
                        }
                    }
                    // An empty list leaves the stored version unchanged, so the next request
                    // repeats the same version.
                    if (downLoad.data.list.Count > 0)
                    {
                        SyncVersionEntity syncVersionEntity = SyncVersionBLL.Instance.Get(p => p.TableName == "OrderCarDetail");
                        if (syncVersionEntity != null)
                        {
                            Dictionary<string, object> dic = new Dictionary<string, object>();
                            // The version taken is that of the first list element, not the largest
                            // in the list, and it is sent on the next call.
                            dic["LastVersion"] = downLoad.data.list[0].version;
                            SyncVersionBLL.Instance.Update(dic, p => p.TableName == "OrderCarDetail", string.Empty);
                        }
                        else
                        {
                            syncVersionEntity = new SyncVersionEntity();
                            syncVersionEntity.TableName = "OrderCarDetail";
                            syncVersionEntity.LastVersion = downLoad.data.list[0].version;
                            SyncVersionBLL.Instance.Save(syncVersionEntity, "OrderCarDetail");
                        }
                    }
                    dct = false;
                }
                else
                {
                    // A non-zero code refreshes the token and logs the message. Control then falls
                    // through to clear dct, so the next 20-tick round retries.
                    GetToken();
                    errorLogger.Trace("下载订单物料失败:" + downLoad.msg);
                }
            }
            catch (Exception ex)
            {
                GetToken();
                errorLogger.Trace("下载订单物料失败:" + ex.Message);
            }
            // Reached after a success, an error code, or an exception, but not after the early
            // returns above.
            dct = false;
        }
        #endregion
    }
}
