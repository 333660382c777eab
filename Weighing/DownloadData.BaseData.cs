/*
 * Synchronizes a weighbridge station with a remote platform over HTTP. It uploads one port's
 * weighing reading, and pulls goods, specifications, vehicle sign records, QR codes and customer
 * recharges into local stores through the BLL classes. Most downloads send keys plus a last-sync
 * marker, call Post or Get with the current access token, and continue only when the JSON code is
 * 0. They then save or delete each item and report the handled items back. Goods, specification,
 * recharge and vehicle downloads run on background threads behind boolean busy flags that finally
 * blocks clear, and MaskKeys hides credentials in logged request payloads.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Web;
using Weighing.BLL;
using Weighing.BLL.Weighing;
using Weighing.Entity;

namespace Weighing
{
    public partial class DownloadData : SyraLixBase
    {
        /// <summary>
        /// 上传称重数据
        /// </summary>
        private bool UploadPortData(string type, int port, WeighBridge data)
        {
            // Returns true only when the platform replies with JSON whose code field is "0". An
            // empty reply, any other code, or any exception is logged and yields false, so callers
            // only see the boolean.
            try
            {
                // CheckTokenV1 runs before the key check, so token handling happens even when dak
                // turns out empty. In that case the throw below lands in the catch and the method
                // returns false.
                CheckTokenV1();
                if (dak.IsEmpty())
                {
                    throw new Exception("授权码为空");
                }
                // TrimEnd drops trailing slashes from platformUrl so the join adds a single
                // separator; for example "base/" and "x" give "base/x".
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd(new char[] { '/' }), dan);
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("accessKey", dak);
                dictionary.Add("type", type);
                dictionary.Add("port", port);
                // With null data, only accessKey, type and port are sent.
                if (data != null)
                {
                    dictionary.Add("rtcClock", data.RtcClock);
                    dictionary.Add("status", data.Status);
                    // Unit suffixes are stripped and the cleaned strings are written back onto
                    // data, so the caller's object changes too; for example " 12.5 kg" becomes
                    // "12.5".
                    data.GrossWeight = data.GrossWeight.Replace("kg", string.Empty).Trim();
                    data.TareWeight = data.TareWeight.Replace("kg", string.Empty).Trim();
                    data.NetWeight = data.NetWeight.Replace("kg", string.Empty).Trim();
                    double gross;
                    // A failed parse leaves the value at 0 rather than throwing, so a non-numeric
                    // reading is sent as 0.
                    double.TryParse(data.GrossWeight, out gross);
                    double tare;
                    double.TryParse(data.TareWeight, out tare);
                    double net;
                    double.TryParse(data.NetWeight, out net);
                    // A decimalPlaces of 0 or below skips the scaling below, and the parsed values
                    // are sent unchanged.
                    int decimalPlaces = Utils.StrToInt(data.DecimalPlace, 0);
                    if (Options.IsWriteAlarmLog)
                    {
                        // The raw strings are logged before scaling so they can be compared with
                        // the scaled values logged after it.
                        LogHelper.Debug("gross:{0},tare:{1},net:{2}", data.GrossWeight, data.TareWeight, data.NetWeight);
                    }
                    // The readings come as integer counts, and DecimalPlace says how far to shift
                    // the point. With decimalPlaces = 2, the factor is 0.01, so 12345 becomes 123.45.
                    if (decimalPlaces > 0)
                    {
                        double factor = 1.0 / Math.Pow(10.0, decimalPlaces);
                        gross *= factor;
                        tare *= factor;
                        net *= factor;
                    }
                    if (Options.IsWriteAlarmLog)
                    {
                        LogHelper.Debug("gross:{0},tare:{1},net:{2}", gross, tare, net);
                    }
                    // The scaled doubles are sent as strings, and decimalPlace is still sent, so
                    // the platform receives both the shifted values and the original place count.
                    dictionary.Add("grossWeight", gross.ToString());
                    dictionary.Add("tareWeight", tare.ToString());
                    dictionary.Add("netWeight", net.ToString());
                    dictionary.Add("decimalPlace", data.DecimalPlace);
                    dictionary.Add("sensorNumber", data.SensorNumber);
                    dictionary.Add("sensorStatus", data.SensorStatus);
                    dictionary.Add("weightRecord", data.WeightRecord);
                    dictionary.Add("sensorState", data.SensorStatus);
                    dictionary.Add("lockStatus", data.LockStatus);
                    dictionary.Add("unit", data.Unit);
                    dictionary.Add("sealStatus", data.SealStatus);
                    dictionary.Add("overloadStatus", data.OverloadStatus);
                    dictionary.Add("steadyStatus", data.SteadyStatus);
                    dictionary.Add("zeroStatus", data.ZeroStatus);
                    dictionary.Add("powerZeroStatus", data.PowerZeroStatus);
                    dictionary.Add("shutdownStatus", data.ShutdownStatus);
                    dictionary.Add("wifiStatus", data.WifiStatus);
                    dictionary.Add("autoPrint", data.AutoPrint);
                    dictionary.Add("printType", data.PrintType);
                    dictionary.Add("zeroLimit", data.ZeroLimit);
                    dictionary.Add("number", data.Number);
                    dictionary.Add("minPrint", data.MinPrint);
                    dictionary.Add("spacing", data.Spacing);
                    dictionary.Add("printFormat", data.PrintFormat);
                    dictionary.Add("carNumber", data.CarNumber);
                    dictionary.Add("cargo", data.Cargo);
                    dictionary.Add("remark", data.Remark);
                    dictionary.Add("firstStorage", data.FirstStorage);
                    dictionary.Add("ph", data.PH);
                    dictionary.Add("pg", data.PG);
                    dictionary.Add("pe", data.PE);
                    dictionary.Add("pa", data.PA);
                    dictionary.Add("pb", data.PB);
                    dictionary.Add("pf", data.PF);
                    dictionary.Add("printRecord", data.PrintRecord);
                    dictionary.Add("lineNumber", data.LineNumber);
                    dictionary.Add("microMode", data.MicroMode);
                    dictionary.Add("title", data.Title);
                    dictionary.Add("address", data.Address);
                    dictionary.Add("baudRate", data.BaudRate);
                    dictionary.Add("readMode", data.ReadMode);
                    dictionary.Add("checkMode", data.CheckMode);
                    dictionary.Add("iPAddress", data.IPAddress);
                    dictionary.Add("gateway", data.Gateway);
                    dictionary.Add("netMask", data.NetMask);
                    dictionary.Add("completeRecord", data.CompleteRecord);
                    dictionary.Add("incompleteRecord", data.IncompleteRecord);
                    dictionary.Add("division", data.Division);
                    dictionary.Add("weight_Unit", data.Weight_Unit);
                    dictionary.Add("filterMode", data.FilterMode);
                    dictionary.Add("tradeMode", data.TradeMode);
                    dictionary.Add("zero_NetWeight", data.Zero_NetWeight);
                    dictionary.Add("zero_Trace", data.Zero_Trace);
                    dictionary.Add("zero_Manual", data.Zero_Manual);
                    dictionary.Add("zero_Power", data.Zero_Power);
                    dictionary.Add("maxWeight", data.MaxWeight);
                    dictionary.Add("emptyCode", data.EmptyCode);
                    dictionary.Add("secondCode", data.SecondCode);
                    dictionary.Add("slop0", data.Slop0);
                    dictionary.Add("slop1", data.Slop1);
                }
                // The log uses a masked copy, while the request below still carries the real keys.
                if (Options.IsWriteAlarmLog)
                {
                    LogHelper.Debug("磅单上传,url:{0},param:{1}", url, Json.ToJson(MaskKeys(dictionary), "yyyy-MM-dd HH:mm:ss"));
                }
                // Post gets the unmasked dictionary and the current access token.
                string text = Post(url, this.AccessToken(), dictionary, false, false);
                LogHelper.Debug("磅单上传返回结果,{0}", text);
                if (!string.IsNullOrEmpty(text))
                {
                    // A reply that is not JSON or lacks a code field throws here; the catch then
                    // logs it and the method returns false.
                    if (JsonConvert.DeserializeObject<JObject>(text)["code"].ToString() == "0")
                    {
                        return true;
                    }
                }
                else
                {
                    LogHelper.Debug("磅单上传，接口" + url + "无响应");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("磅单上传异常，" + ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 客户充值 
        /// </summary>
        private void ConsigneeTransRecordDownLoad(ConsigneeTransRecordDownLoad data)
        {
            // Collects the records to acknowledge. Only these are passed to ConsigneeUpdateContent
            // after the loop.
            List<ConsigneeTransRecordModel> list = new List<ConsigneeTransRecordModel>();
            // Each record has its own try, so a failure is logged and the loop moves on without
            // adding that record to the acknowledgement list.
            foreach (var item in data.data)
            {
                try
                {
                    // PlatformNo holds the remote record id and is how an already stored recharge
                    // is recognised.
                    var item2 = RechangeInfoHisBLL.Instance.Get(m => m.PlatformNo == item.id);
                    if (item2 == null)
                    {
                        // A record whose customer number resolves to no local name is skipped and
                        // not acknowledged.
                        var name = consigneeBll.GetCustomerName(item.consigneeId);
                        if (name.IsEmpty())
                        {
                            LogHelper.Trace("客户编号为空，跳过当前数据");
                            continue;
                        }
                        RechangeInfoHisEntity entity = new RechangeInfoHisEntity();
                        entity.CustName = name;
                        entity.CustNumber = item.consigneeId;
                        entity.PlatformNo = item.id;
                        entity.RechangeValue = item.money;
                        entity.RechargeStatus = 1;
                        entity.RechargeType = 1;
                        entity.CreateUser = item.content;
                        entity.Memo1 = item.content;
                        // Memo2 keeps the raw transTime text and Memo3 the local import time, so
                        // the original text survives even when parsing fails.
                        entity.Memo2 = item.transTime;
                        entity.Memo3 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        DateTime createTime;
                        // An unparseable transTime falls back to the current time for CreateTime.
                        if (DateTime.TryParse(item.transTime, out createTime))
                        {
                            entity.CreateTime = createTime;
                        }
                        else
                        {
                            entity.CreateTime = DateTime.Now;
                        }
                        // Only a successful Recharge adds the record for acknowledgement.
                        if (RechangeInfoHisBLL.Instance.Recharge(entity))
                        {
                            list.Add(item);
                        }
                        continue;
                    }
                    // This line is reached when a row with this PlatformNo already exists. The
                    // record is acknowledged again without calling Recharge a second time.
                    LogHelper.Trace("当前数据中没有.ini数据,数据=" + JsonConvert.SerializeObject(item));
                    list.Add(item);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("客户充值失败，{0}", ex);
                }
            }
            // An empty list skips the acknowledgement call.
            if (list.Count > 0)
            {
                ConsigneeUpdateContent(list);
            }
        }

        /// <summary>
        /// [step02]
        /// 获取此电子磅在全国车辆通行码平台上关联的常用物料列表
        /// </summary>
        private void DownloadVariety()
        {
            try
            {
                // The goods download runs on a background thread so the caller returns at once,
                // and IsBackground lets the process exit without waiting for it. This catch only
                // covers starting the thread, not errors inside DownloadVarietyInfo.
                var thread = new Thread(DownloadVarietyInfo);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载商品:" + ex.ToString());
            }
        }

        /// <summary>
        /// [step02]下载商品
        /// </summary>
        private void DownloadVarietyInfo()
        {
            try
            {
                // dcr marks a goods download in progress. A call made while it is set returns
                // immediately, and the outer finally clears it when the run ends.
                if (dcr)
                {
                    return;
                }
                dcr = true;
                try
                {
                    // A token is fetched first only when none is held.
                    if (AccessToken().IsEmpty())
                    {
                        GetToken();
                    }
                    var url = string.Format("{0}/{1}", platformUrl.TrimEnd(new char[] { '/' }), "material/download");
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary["accessKey"] = dak;
                    dictionary["authorizeKey"] = AuthorizeKey;
                    // The varieties field carries Options.VarietyDownlaodStartTime, which is
                    // stamped after each successful run further down.
                    dictionary["varieties"] = Options.VarietyDownlaodStartTime;
                    var json1 = Newtonsoft.Json.JsonConvert.SerializeObject(MaskKeys(dictionary));
                    LogHelper.Download("下载商品数据,url=" + url + ",data=" + json1);

                    var json = Post(url, this.AccessToken(), dictionary, false, false);
                    LogHelper.Download("商品数据返回结果：" + json);
                    if (string.IsNullOrEmpty(json))
                    {
                        dcr = false;
                        return;
                    }
                    CloudGoodsListModel result = Newtonsoft.Json.JsonConvert.DeserializeObject<CloudGoodsListModel>(json);
                    // A nonzero code triggers GetToken in the else branch, and so does any
                    // exception in the inner catch. An empty data list ends the run without
                    // stamping a new sync time.
                    if (result.code == 0)
                    {
                        if (!result.data.Any())
                        {
                            errorLogger.Trace("此磅下没有关联商品");
                            dcr = false;
                            return;
                        }
                        PresetInfoBLL goodsBll = new PresetInfoBLL(PresetType.Goods);
                        List<CloudGoodsModel> dataList = new List<CloudGoodsModel>();
                        foreach (var item in result.data)
                        {
                            // Local goods rows are matched on Field1, which holds the cloud id.
                            // Field9 is set to the same id and used as the save key.
                            var entity = goodsBll.GetModel("Field1", item.id);
                            if (entity != null)
                            {
                                // An item flagged isDelete that exists locally is copied to the
                                // preset log before its row is removed, and it is still
                                // acknowledged.
                                if (item.isDelete != 0)
                                {
                                    //备份删除的数据
                                    PresetInfoLogBLL.Instance.Write(entity, PresetType.Goods);
                                    //删除物理数据
                                    goodsBll.Delete(m => m.Field1 == item.id);
                                    dataList.Add(item);
                                    continue;
                                }
                                entity.Field2 = item.variety;
                                entity.Field3 = item.varietyNo;
                                entity.Field4 = item.price;
                                entity.Field9 = item.id;

                                entity.Field28 = item.varietyTypeName;
                                entity.Field29 = item.isStockout;
                                entity.Field30 = item.isNeedUnload;
                            }
                            else
                            {
                                if (item.isDelete != 0)
                                {
                                    dataList.Add(item);
                                    continue;
                                }
                                entity = new PresetInfoEntity();
                                entity.Field1 = item.id;
                                entity.Field2 = item.variety;
                                entity.Field3 = item.varietyNo;
                                entity.Field4 = item.price;
                                entity.Field9 = item.id;

                                entity.Field28 = item.varietyTypeName;
                                entity.Field29 = item.isStockout;
                                entity.Field30 = item.isNeedUnload;
                            }
                            // Items flagged for deletion but missing locally are acknowledged
                            // without being saved.
                            goodsBll.Save(entity, "Field9", item.id, true);
                            // Saved items, deleted items and deletions skipped because no local
                            // row exists all end up in dataList and are reported back together
                            // after the loop.
                            dataList.Add(item);
                        }
                        ConsigneeGoodsDataListUpdateContent(dataList);
                        // The sync time is stamped only after a code-0 reply with items has been
                        // processed. OptionsHelper.Save persists it so the next run sends it.
                        Options.VarietyDownlaodStartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        OptionsHelper.Save(Options);
                        dcr = false;
                    }
                    else
                    {
                        GetToken();
                        errorLogger.Trace("下载最新的客户数据发生异常，异常信息：" + result.msg);
                    }
                }
                catch (Exception ex)
                {
                    GetToken();
                    errorLogger.Trace("下载商品数据发生异常，异常信息：" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载最新的客户程序被异常终止，" + ex.ToString());
            }
            finally
            {
                dcr = false;
            }
        }

        /// <summary>
        /// [step03]
        /// </summary>
        private void DownloadQrCodeInfo()
        {
            // dcg is raised for this run and lowered at the end of the method.
            dcg = true;
            try
            {
                string url = string.Format("{0}/{1}", platformUrl.TrimEnd(new char[] { '/' }), dao);
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                // Only authorizeKey is sent; no accessKey or last-sync marker goes with this
                // request.
                dictionary["authorizeKey"] = AuthorizeKey;
                var text = Post(url, this.AccessToken(), dictionary, false, false);
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }
                QrcodeDownLoad data = JsonConvert.DeserializeObject<QrcodeDownLoad>(text);
                // The null-conditional operator sends a null deserialization result to the else
                // branch instead of throwing.
                if (data?.code == 0)
                {
                    if (data.data == null)
                    {
                        errorLogger.Trace("二维码数据集为空");
                    }
                    PresetInfoBLL presetInfoBLL = new Weighing.BLL.PresetInfoBLL(PresetType.QrCode);
                    foreach (var item in data.data.list)
                    {
                        var entity = new PresetInfoEntity();
                        entity.Field1 = item.id;
                        entity.Field2 = item.code;
                        entity.Field3 = item.expireDate;
                        entity.Field4 = item.orderId;
                        // Each QR code is saved by Field1, the cloud id, in "Edit" mode. Unlike
                        // goods, there is no delete handling and no acknowledgement call.
                        presetInfoBLL.Save(entity, "Edit", "Field1", entity.Field1, false);
                    }
                }
                else
                {
                    errorLogger.Trace("下载最新的客户数据发生异常，异常信息：" + data?.msg);
                }
            }
            catch (Exception ex)
            {
                errorLogger.Trace("下载最新的客户数据发生异常，异常信息：" + ex.Message);
            }
            dcg = false;
        }

        /// <summary>
        /// [step02]
        /// </summary>
        private void DownloadCustomerRecharge()
        {
            // Starts the recharge download on a background thread and returns immediately.
            new Thread(DownloadCustomerRechargeList)
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// [step02]下载客户充值记录
        /// </summary>
        private void DownloadCustomerRechargeList()
        {
            try
            {
                // dcq stops overlapping recharge downloads, and the finally block clears it.
                if (dcq)
                {
                    LogHelper.Trace("下载充值记录正在处理中");
                    return;
                }
                dcq = true;
                // In single mode, recharges are requested per customer; otherwise a single call is
                // made with "0".
                if (Options.DownloadRechargeRecordSingle)
                {
                    foreach (var item in consigneeBll.GetList())
                    {
                        // Field9 is preferred as the customer number, with Field1 as the fallback.
                        // For example, an empty Field9 and a Field1 of "1023" sends "1023", while
                        // a non-numeric or zero value is skipped.
                        var text2 = item.Field9;
                        if (string.IsNullOrEmpty(text2))
                        {
                            text2 = item.Field1;
                        }
                        if (Utils.StrToInt(text2, 0) > 0)
                        {
                            DownloadCustomerRecharge(text2);
                        }
                    }
                }
                else
                {
                    DownloadCustomerRecharge("0");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("客户的充值信息下载失败，{0}", ex);
            }
            finally
            {
                dcq = false;
            }
        }

        /// <summary>
        /// [order=3][step05]
        /// </summary>
        private void ListSpecification()
        {
            try
            {
                // dcs guards the specification download the same way dcr guards goods, and the
                // outer finally clears it.
                if (dcs)
                {
                    return;
                }
                dcs = true;
                try
                {
                    string url = string.Format("{0}/{1}", platformUrl.TrimEnd(new char[] { '/' }), dbp);
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary["accessKey"] = dak;
                    dictionary["authorizeKey"] = AuthorizeKey;
                    // Sends SpecDownlaodStartTime under the key varieties; that value is stamped
                    // after each successful run below.
                    dictionary["varieties"] = Options.SpecDownlaodStartTime;
                    var json1 = Newtonsoft.Json.JsonConvert.SerializeObject(MaskKeys(dictionary));
                    LogHelper.Download("下载规格数据,url=" + url + ",data=" + json1);

                    var json = Post(url, this.AccessToken(), dictionary, false, false);
                    LogHelper.Download("规格数据返回结果=" + json);
                    if (string.IsNullOrEmpty(json))
                    {
                        dcs = false;
                        return;
                    }
                    CloudSpecListModel result = Newtonsoft.Json.JsonConvert.DeserializeObject<CloudSpecListModel>(json);
                    if (result.code == 0)
                    {
                        if (!result.data.Any())
                        {
                            errorLogger.Trace("此磅下没有关联规格");
                            dcs = false;
                            return;
                        }
                        List<CloudSpecModel> dataList = new List<CloudSpecModel>();

                        foreach (var item in result.data)
                        {
                            // specificationBll is looked up by Field1 = cloud id and saved keyed on Field9, the
                            // same pattern as goods.
                            var entity = specificationBll.GetModel("Field1", item.id);
                            if (entity != null)
                            {
                                if (item.isDelete != 0)
                                {
                                    //备份删除的数据
                                    PresetInfoLogBLL.Instance.Write(entity, PresetType.Specification);
                                    //删除物理数据
                                    specificationBll.Delete(m => m.Field1 == item.id);
                                    dataList.Add(item);
                                    continue;
                                }
                                // Field10 stores the cloud updateTime alongside the specification
                                // name in Field2.
                                entity.Field2 = item.specification;
                                entity.Field9 = item.id;
                                entity.Field10 = item.updateTime;
                            }
                            else
                            {
                                if (item.isDelete != 0)
                                {
                                    dataList.Add(item);
                                    continue;
                                }
                                entity = new PresetInfoEntity();
                                entity.Field1 = item.id;
                                entity.Field2 = item.specification;
                                entity.Field9 = item.id;
                                entity.Field10 = item.updateTime;
                            }
                            specificationBll.Save(entity, "Field9", item.id, true);
                            dataList.Add(item);
                        }
                        // Reports the handled specifications back, then stamps and persists the
                        // new sync time.
                        ConsigneeSpecDataListUpdateContent(dataList);
                        Options.SpecDownlaodStartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        OptionsHelper.Save(Options);
                        dcs = false;
                    }
                    else
                    {
                        // A nonzero code, like an exception in the inner catch, refreshes the
                        // token with GetToken before logging.
                        GetToken();
                        errorLogger.Error("列表车辆规格发生异常，异常信息：" + result.msg);
                    }
                }
                catch (Exception ex)
                {
                    GetToken();
                    errorLogger.Error("列表车辆规格发生异常，异常信息：" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                errorLogger.Error("列表车辆规格发生异常，异常信息：" + ex.Message);
            }
            finally
            {
                dcs = false;
            }
        }

        /// <summary>
        /// [order=3][step05]
        /// </summary>
        private void DownloadSpecification()
        {
            try
            {
                // Runs the specification download on a background thread. This catch only covers
                // starting the thread.
                var thread = new Thread(ListSpecification);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载规格:" + ex.ToString());
            }
        }

        /// <summary>
        /// [order=2][step05]
        /// </summary>
        private void DownloadCarNumber()
        {
            try
            {
                // dcp is raised here and cleared in finally. DownloadSignCarData checks it before
                // starting another thread.
                dcp = true;

                try
                {
                    // A token is fetched first only when AccessToken returns an empty string.
                    if (AccessToken() == string.Empty)
                    {
                        GetToken();
                    }
                    string url = string.Format("{0}/{1}", platformUrl.TrimEnd(new char[] { '/' }), "sign/download");

                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    dictionary["accessKey"] = dak;
                    dictionary["authorizeKey"] = AuthorizeKey;
                    // signIDLast comes from consignerBll.GetSyncVersion, so the request carries
                    // the local sync position for vehicle sign records.
                    dictionary["signIDLast"] = consignerBll.GetSyncVersion();
                    LogHelper.Trace("下载车辆信息，" + Json.ToJson(MaskKeys(dictionary), "yyyy-MM-dd HH:mm:ss"));
                    // This endpoint is queried with Get, not Post.
                    var json = Get(url, this.AccessToken(), dictionary);
                    if (json.IsEmpty())
                    {
                        return;
                    }
                    CarNumberResult result = Json.ToObject<CarNumberResult>(json);
                    if (result.code == 0)
                    {
                        LogHelper.Debug(string.Concat("list car number:", Json.ToJson(result, "yyyy-MM-dd HH:mm:ss")));
                        if (result.data != null)
                        {
                            if (!result.data.list.Any<CarNumberModel>())
                            {
                                LogHelper.Trace("此磅下没有进厂预约记录");
                                return;
                            }
                            DownSignList entitys = new DownSignList();
                            // Records are saved from the highest signID to the lowest, one
                            // SaveCarInfo call each.
                            foreach (var item in result.data.list.OrderByDescending(m => m.signID))
                            {
                                consignerBll.SaveCarInfo(item);
                            }
                            dcp = false;
                        }
                    }
                    else
                    {
                        GetToken();
                        errorLogger.Trace("获取车辆信息发生异常，异常信息：" + result.msg);
                    }
                }
                catch (Exception ex)
                {
                    GetToken();
                    errorLogger.Trace("获取车辆信息发生异常，异常信息：" + ex.Message);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("下载车辆信息发生异常，" + ex.ToString());
            }
            finally
            {
                dcp = false;
            }
        }

        /// <summary>
        /// 定时拉取车辆信息
        /// </summary>
        private void DownloadSignCarData()
        {
            try
            {
                // No thread is started while a vehicle download is running. The thread itself sets
                // dcp once it begins.
                if (dcp)
                {
                    return;
                }
                var thread = new Thread(DownloadCarNumber);
                thread.IsBackground = true;
                thread.Start();
            }
            catch (Exception ex)
            {
                LogHelper.Error("获取车辆信息异常" + ex.ToString());
            }
        }

        /// <summary>
        /// 按车辆计划同步磅单
        /// </summary>
        private void UploadBillInfo(car_planEntity plan)
        {
            try
            {
                // Looks for a weighing record whose car_serial is the plan id as text; for
                // example, plan 57 matches "57".
                var data = Weighing.BLL.weight_informationBLL.Instance.Get(m => m.car_serial == plan.id.ToString());
                if (data != null)
                {
                    // When such a record exists, its pictures are fetched by serial number and the
                    // plan row is left unchanged.
                    this.downloadPic(data.serial_number, plan.id);
                    return;
                }
                // Without a weighing record, the plan is marked Field1=1 and isSyncWeighBill=1,
                // and @0 binds plan.id as a query parameter.
                Weighing.BLL.car_planBLL.Instance.Execute("update car_plan set Field1=1,isSyncWeighBill=1 where id=@0", plan.id);
            }
            catch (Exception ex)
            {
                LogHelper.Error("更新榜单信息失败,metadata:{0}", Json.ToJson(plan, "yyyy-MM-dd HH:mm:ss"), ex);
            }
        }

        /// <summary>
        /// Returns a copy of a request dictionary for logging, with accessKey and authorizeKey
        /// replaced by "***" where present; keys that are absent are not added. The copy
        /// constructor leaves the caller's dictionary untouched, so the real keys are still posted
        /// while only the copy is written to logs.
        /// </summary>
        private static Dictionary<string, object> MaskKeys(Dictionary<string, object> dictionary)
        {
            var masked = new Dictionary<string, object>(dictionary);
            foreach (var key in new[] { "accessKey", "authorizeKey" })
            {
                if (masked.ContainsKey(key))
                {
                    masked[key] = "***";
                }
            }
            return masked;
        }
    }
}
