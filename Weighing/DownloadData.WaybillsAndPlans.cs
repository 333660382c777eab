/*
 * Exchanges weighing-station data with a cloud platform over HTTP. It uploads shipments, waybills,
 * loading plans, plan sign-ups and deduction changes, and downloads shipper records and
 * freight-deduction records into local tables. Most methods build a URL from platformUrl plus a
 * per-endpoint path field, send through Post with the current token, and log the reply; on an
 * exception or a failing reply code they call GetToken so a later call uses a fresh token.
 * ConsignerDownload reads Options.ConsignerDownlaodStartTime as its update cursor, which
 * CarPlanUploaded overwrites with the current time. The dcj and ddq flags mark a download in
 * progress.
 */
using Aliyun.OSS;
using HslCommunication.LogNet;
using Weighing.BLL;
using Weighing.BLL.Weighing;
using Weighing.Entity;
using Newtonsoft.Json;
using SqlSugar;
using ArxOne.MrAdvice.Advice;
using ArxOne.MrAdvice.Annotation;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace Weighing
{
    /// <summary>
    /// 地磅基础信息管理任务类
    /// </summary>
    public partial class DownloadData : SyraLixBase
    {
        /// <summary>
        /// 上传车辆出货信息
        /// </summary>
        private void CarProvideUpload(string arrCarProvide)
        {
            try
            {

                // The caller passes arrCarProvide already serialized; the reply is only logged,
                // and its code is not checked.
                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbx);
                string result = Post(url, Token, arrCarProvide, true);
                LogHelper.Download($"车辆出货上传:{arrCarProvide},返回={result}");
            }
            catch (Exception err)
            {
                // Nothing is retried here; refreshing the token only helps the next upload.
                GetToken();
                errorLogger.Trace($"车辆出货上传失败-{err.Message}");
            }

        }

        /// <summary>
        /// 上传发货通知单
        /// </summary>
        /// <param name="arrPresetInfo"></param>
        private void WayBillUpload(IEnumerable<ConsigneeTransRecordModel> arrPresetInfo)
        {
            try
            {

                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbl);
                // Each record's isDownload is set to 1 before serializing, so both the logged JSON
                // and the posted JSON carry the flag.
                foreach (ConsigneeTransRecordModel item in arrPresetInfo)
                {
                    item.isDownload = 1;
                }
                // This serialization, with its fixed date format, is only for the log; the posted
                // body uses Json.NET's default settings, so dates may be formatted differently in
                // the request.
                string str = Json.ToJson(arrPresetInfo, "yyyy-MM-dd HH:mm:ss");
                LogHelper.Debug($"发货运单上传1:" + str);
                string result = Post(url, Token, JsonConvert.SerializeObject(arrPresetInfo), true);
                LogHelper.Debug($"发货运单上传2:" + result);
                // An empty reply ends the upload quietly, without a token refresh.
                if (string.IsNullOrEmpty(result)) return;

                ConsigneeTransRecordDownLoad returnData = JsonConvert.DeserializeObject<ConsigneeTransRecordDownLoad>(result);
                if (returnData.code != 0)
                {
                    GetToken();
                    errorLogger.Trace($"发货运单上传运单失败-{returnData.msg}");
                }
            }
            catch (Exception err)
            {
                GetToken();
                errorLogger.Trace($"发货运单上传运单失败-{err.Message}");
            }

        }

        /// <summary>
        /// 从云平台下载发货方
        /// </summary>
        private void ConsignerDownload()
        {
            // dcj stays true while the download runs and is cleared on every exit, including the
            // exception path, which falls through to the final reset.
            dcj = true;
            try
            {
                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbg);

                Dictionary<string, object> arrSubmitData = new Dictionary<string, object>();
                arrSubmitData["authorizeKey"] = AuthorizeKey;
                arrSubmitData["stationId"] = dak;
                // The cursor asks the platform for shippers changed since this time; in this code
                // only CarPlanUploaded moves it forward.
                arrSubmitData["updateTime"] = Options.ConsignerDownlaodStartTime;
                string submitDataJson = JsonConvert.SerializeObject(arrSubmitData);
                LogHelper.Download($"下载云平台发货方,Url:{url},参数:{submitDataJson}");
                string result = Post(url, Token, arrSubmitData, false, false);
                LogHelper.Download($"下载云平台发货方返回结果, {result}");
                if (string.IsNullOrEmpty(result))
                {
                    dcj = false;
                    return;
                }

                // A non-zero code counts as failure, while null or empty data just ends the run;
                // none of these cases sends a receipt.
                PresetInfo1DownLoad consignerModel = JsonConvert.DeserializeObject<PresetInfo1DownLoad>(result);
                if (consignerModel.code != 0)
                {
                    GetToken();
                    errorLogger.Trace($"下载云平台发货方失败,{consignerModel.msg}");
                    dcj = false;
                    return;
                }
                if (consignerModel.data == null)
                {
                    dcj = false;
                    return;
                }
                if (consignerModel.data.Count == 0)
                {
                    errorLogger.Trace($"下载云平台发货方无数据");
                    dcj = false;
                    return;
                }


                DownSignList arrDownSign = new DownSignList();
                foreach (PresetInfo1Model item in consignerModel.data)
                {
                    // Local shippers are matched by Field1, which holds the platform ID as a
                    // string.
                    PresetInfoEntity presetInfoEntity = consignerBll.Get(it => it.Field1 == item.ID.ToString());
                    // A deleted remote record that exists locally is written to the preset log
                    // before it is deleted, then receipted so the platform can mark it as
                    // delivered.
                    if (presetInfoEntity != null && item.isDelete != 0)
                    {
                        PresetInfoLogBLL.Instance.Write(presetInfoEntity, PresetType.发货方);
                        //删除
                        consignerBll.Delete(it => it.Field1 == item.ID.ToString());
                        arrDownSign.downSign.Add(new DownSignModel { id = item.ID, isDownload = 1 });
                        continue;
                    }

                    // A record marked deleted with no local copy is not saved; it is receipted
                    // and skipped.
                    if (item.isDelete != 0)
                    {
                        arrDownSign.downSign.Add(new DownSignModel { id = item.ID, isDownload = 1 });
                        continue;
                    }
                    // An existing local row is updated in place; otherwise a new entity is filled.
                    if(presetInfoEntity == null)
                    presetInfoEntity = new PresetInfoEntity();

                    // The platform ID goes into both Field1 and Field9; for ID 15, both become
                    // "15", and Save is keyed on Field9.
                    presetInfoEntity.Field1 = item.ID.ToString();
                    presetInfoEntity.Field2 = item.consigner;
                    presetInfoEntity.Field3 = item.consignerNo;
                    presetInfoEntity.Field4 = item.creditLimit;
                    presetInfoEntity.Field5 = item.balance.ToString();
                    presetInfoEntity.Field6 = item.updateTime;
                    presetInfoEntity.Field9 = item.ID.ToString();

                    var saveResult = consignerBll.Save(presetInfoEntity, "Field9", presetInfoEntity.Field9);
                    // Only a positive save result adds a receipt, so a row that fails to save is
                    // not acknowledged to the platform.
                    if (saveResult > 0)
                    {
                        arrDownSign.downSign.Add(new DownSignModel { id = item.ID, isDownload = 1 });
                    }
                }


                //设置下载回执
                if (arrDownSign.downSign.Count > 0)
                {
                    arrDownSign.authorizeKey = AuthorizeKey;
                    arrDownSign.stationId = dak;
                    // The receipt body is serialized before the thread starts, so the thread posts
                    // a fixed string.
                    string strdownSign = JsonConvert.SerializeObject(arrDownSign);

                    // The receipt is posted on a background thread that ConsignerDownload does not
                    // wait for; its reply is only logged.
                    Thread dd = new Thread(() =>
                    {
                        string urlSign = string.Format("{0}{1}", platformUrl.TrimEnd('/'), consignerSignUrl);
                        LogHelper.Download($"发货方下载回执:{strdownSign}");
                        string resultSign = Post(urlSign, Token, strdownSign, true);
                        LogHelper.Download($"发货方下载回执返回:{resultSign}");
                    });
                    dd.IsBackground = true;
                    dd.Start();
                }


                dcj = false;
            }
            catch (Exception err)
            {
                GetToken();
                errorLogger.Trace($"下载云平台发货方失败,{err.Message}");
            }


            dcj = false;
        }

        /// <summary>
        /// 上传配载信息至云平台
        /// </summary>
        private void CarPlanUploaded(string arrCarPlan)
        {
            try
            {

                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbh);
                string result = Post(url, Token, arrCarPlan, true);
                // The shipper cursor moves to now after the Post returns, whatever the reply; if
                // Post throws, the cursor and options are left unchanged.
                Options.ConsignerDownlaodStartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                OptionsHelper.Save(Options);
                LogHelper.Trace($"配载信息上传:{arrCarPlan},返回={result}");
            }
            catch (Exception err)
            {
                GetToken();
                errorLogger.Trace($"配载信息上传失败-{err.Message}");

            }
        }

        /// <summary>
        /// 下载配载信息
        /// </summary>
        private void CarPlanDownload()
        {
            // Starts CarPlanDownloadMethod on a new background thread and returns at once, so
            // callers get no result or error from it.
            new Thread(CarPlanDownloadMethod)
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// 上传配载返回值单至云平台
        /// </summary>
        /// <param name="jsonParamModel"></param>
        private int CarPlanSigned(CarPlanAddModel jsonParamModel)
        {
            // The method returns 0 unless the platform returns a positive id and the local insert
            // succeeds.
            int newID = 0;

            try
            {

                // Trim removes '/' from both ends of platformUrl here, while the other URLs only trim the
                // end.
                string url = platformUrl.Trim('/') + dav;

                // This endpoint uses TokenV1, not Token, so CheckTokenV1 runs first to make sure
                // TokenV1.Code is set.
                CheckTokenV1();

                Dictionary<string, string> arrHead = new Dictionary<string, string>();
                arrHead["token"] = TokenV1.Code;

                Dictionary<string, object> arrParams = new Dictionary<string, object>();
                // Reflection copies each public property into the request under its own name; for
                // example, carPlanNumber is sent as "carPlanNumber".
                var properties = jsonParamModel.GetType().GetProperties();
                for (int i = 0; i < properties.Length; i++)
                {
                    System.Reflection.PropertyInfo pro = properties[i];
                    arrParams[pro.Name] = pro.GetValue(jsonParamModel);
                }

                var result = Post(url, TokenV1.Code, arrParams, false, false);
                LogHelper.Download($"计划单返回数据值:{(jsonParamModel != null ? Json.ToJson(jsonParamModel, "yyyy-MM-dd HH:mm:ss") : null)},返回={result}");


                var downSignResult = Json.ToObject<CarPlanAddResponse>(result);
                // A code of 0 counts as success here.
                if (downSignResult != null && downSignResult.code == 0)
                {
                    // signId is null when data or id is missing; in C#, null > 0 is false, so that
                    // case skips the insert.
                    int? signId = downSignResult.data?.id?.ToInt32();
                    if (signId > 0)
                    {
                        // The local plan row keeps the caller's plan number as KeyId and the
                        // platform's id as a string, stamped with the local time.
                        car_planEntity addModel = new car_planEntity
                        {
                            KeyId = jsonParamModel.carPlanNumber,
                            id = signId.ToString(),
                            data_source = jsonParamModel.dataSource,
                            stationid = jsonParamModel.stationId,
                            consigner = jsonParamModel.consigner,
                            consignee = jsonParamModel.consignee,
                            variety = jsonParamModel.variety,
                            pound_type = jsonParamModel.poundType.ToString(),
                            car_number = jsonParamModel.carNumber,
                            order_serial = jsonParamModel.orderSerial,
                            created_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),

                        };

                        if (car_planBLL.Instance.InsertByList(new List<car_planEntity>() { addModel }) > 0)
                        {
                            newID = signId.Value;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Unlike the other calls, a failure here logs and returns 0 without refreshing any
                // token.
                LogHelper.Error(string.Format("（计划单）数据加密失败，请重试 {0}", err));
            }

            return newID;
        }

        /// <summary>
        /// 按品种和类型汇总过磅数据
        /// </summary>
        private OrderSummaryDto GetOrderSummary(string variety, int type, IEnumerable<WeightSummaryData> summaryData)
        {
            // Sums amount over rows that match both the variety and the type. For rows (A,1,10),
            // (A,1,5) and (A,2,3), variety A with type 1 gives 15; type 2 gives 3; any type
            // outside 1–6 gives 0.
            OrderSummaryDto summary = new OrderSummaryDto();
            summary.variety = variety;
            summary.stationId = dak;
            summary.type = type;
            switch (type)
            {
                case 1:
                    summary.amount = summaryData.Where(it => it.variety == variety && it.type == 1).Sum(it => it.amount);
                    // Only type 1, and only when its total is positive, also fetches the list of
                    // waiting cars for the variety.
                    if (summary.amount > 0)
                    {
                        summary.carNumberList = weight_informationBLL.Instance.GetWaitingCarList(variety);
                    }
                    break;
                case 2:
                    summary.amount = summaryData.Where(it => it.variety == variety && it.type == 2).Sum(it => it.amount);
                    break;
                case 3:
                    summary.amount = summaryData.Where(it => it.variety == variety && it.type == 3).Sum(it => it.amount);
                    break;
                case 4:
                    summary.amount = summaryData.Where(it => it.variety == variety && it.type == 4).Sum(it => it.amount);
                    break;
                case 5:
                    summary.amount = summaryData.Where(it => it.variety == variety && it.type == 5).Sum(it => it.amount);
                    break;
                case 6:
                    summary.amount = summaryData.Where(it => it.variety == variety && it.type == 6).Sum(it => it.amount);
                    break;
                default:
                    summary.amount = 0;
                    break;
            }
            return summary;
        }


        /// <summary>
        /// 下载运费抵扣单
        /// </summary>
        private void ConsigneeCheck()
        {
            // ddq is a busy flag that keeps runs from overlapping; it is checked before the try
            // block and set only after the early returns, and the finally block clears it on
            // every later exit, including the remaining early returns and exceptions.
            if (ddq)
            {
                return;
            }
            try
            {

                // When the list is empty, the method returns before ddq is set.
                var items = T_ConsigneeDeductionRecordBLL.Instance.GetCustAmountList("1111");
                if (items.Count < 1)
                {
                    return;
                }

                // A token is fetched only if none is held yet.
                if (this.Token.IsEmpty())
                {
                    GetToken();
                }
                ddq = true;

                LogHelper.Download($"下载抵扣单,共{items.Count},条");

                foreach (var item in items)
                {
                    string serialNumber = item.SerialNumber;
                    decimal? changeAmount = item.ChangeAmount;
                    // Records without F_HisId are logged and skipped, since the platform call
                    // sends that id.
                    if (item.F_HisId.IsEmpty())
                    {
                        LogHelper.Trace($"抵扣单流水号:{serialNumber},运费抵扣变更数:{changeAmount},开票单位:{item.CustName}，没有ID");
                        continue;
                    }

                    // The customer is matched by Field2 against CustName; unmatched customers are
                    // skipped.
                    PresetInfoEntity pmodel = consigneeBll.Get(it => it.Field2 == item.CustName);
                    if (pmodel == null)
                    {
                        LogHelper.Trace($"抵扣单流水号:{item.CustName},此客户没有开户!");
                        continue;
                    }

                    // The stationId sent is the customer's Field9, falling back to Field1 when
                    // Field9 is empty.
                    string espName = pmodel.Field9;
                    if (espName.IsEmpty()) espName = pmodel.Field1;



                    // currentAmount is the stored amount minus the change; CurrentAmount 500 with
                    // ChangeAmount 120 sends 380. If either is null, the result is null.
                    Dictionary<string, object> submitParams = new Dictionary<string, object>()
                    {
                        ["stationId"] = espName,
                        ["changeAmount"] = changeAmount,
                        ["F_hisId"] = item.F_HisId,
                            ["currentAmount"] = item.CurrentAmount - changeAmount,
                        ["createTime"] = item.CreateDate.ToDate().ToString("yyyy-MM-dd HH:mm:ss")
                    };
                    try
                    {
                        string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dbr);

                        string result = Post(url, Token, submitParams, false, false);
                        // An empty reply returns from the whole method, not just this item, so the
                        // remaining records wait for the next run; finally still clears ddq.
                        if (string.IsNullOrEmpty(result)) return;
                        var jsonObject = JObject.Parse(result);
                        // This endpoint signals success with code "200", unlike the other replies
                        // in this class, which use 0.
                        if (jsonObject["code"].ToString() == "200")
                        {
                            downloadLogger.Trace($"下载抵扣单成功,修改扣抵本地库");
                            // Only rows with DeductionStatus 1 and the same serial number and
                            // F_HisId are marked download = 3. Single quotes are doubled so the
                            // values stay inside the SQL string literals.
                            string sql = $"update T_ConsigneeDeductionRecord set download =3 where DeductionStatus = 1 and  SerialNumber = '{serialNumber?.Replace("'", "''")}' and  F_HisId ='{item.F_HisId?.Replace("'", "''")}'";
                            // Zero rows affected leaves the local record unmarked; the error is
                            // logged because the deduction would be applied again.
                            if (T_ConsigneeDeductionRecordBLL.Instance.Execute(sql) == 0)
                            {
                                errorLogger.Error($"扣抵本地库修改失败，下次上磅时会重复，SerialNumber:{serialNumber}, changeAmount:{changeAmount}");
                            };

                        }
                        else
                        {
                            // A non-200 reply refreshes the token and moves on to the next record.
                            GetToken();
                            errorLogger.Trace($"下载抵扣单失败，扣抵修改服务器失败，{jsonObject["msg"]}");
                        }
                    }
                    catch (Exception err)
                    {
                        // The per-item catch keeps one failing record from stopping the rest of
                        // the loop.
                        GetToken();
                        errorLogger.Trace($"下载抵扣单失败，扣抵修改服务器失败，{err.Message}");
                    }
                    


                }
              
                return;

            }
            catch (Exception ex)
            {
                // Errors outside the per-item handling, such as in the list query, are logged
                // without a token refresh.
                LogHelper.Error($"下载运费抵扣单数据失败", ex);
                return;
            }
            finally
            {
                ddq = false;
            }
        }

        /// <summary>
        /// 上传装卸扣抵信息
        /// </summary>
        /// <param name="changeAmount">变更金额</param>
        private void UploadAmountChange(float changeAmount)
        {
            // The upload runs on a background thread, so the caller does not wait, and failures
            // show up only in the logs.
            Thread thread = new Thread(() => { UploadAmountChangeOperate(changeAmount); });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// 装卸扣抵信息操作
        /// </summary>
        private void UploadAmountChangeOperate(float changeAmount)
        {
            try
            {

                string url = string.Format("{0}{1}", platformUrl.TrimEnd('/'), dba);
                Dictionary<string, object> arrSubmitData = new Dictionary<string, object>();
                // The body carries the station id, the change and the local current time; unlike
                // ConsigneeCheck, it has no customer or record id.
                arrSubmitData["stationId"] = dak;
                arrSubmitData["changeAmount"] = changeAmount;
                arrSubmitData["createTime"] = DateTime.Now;
                string result = Post(url, Token, arrSubmitData, false, false);
                if (string.IsNullOrEmpty(result)) return;
                ReturnMsg returnMsg = JsonConvert.DeserializeObject<ReturnMsg>(result);
                // Code 0 counts as success; any other code refreshes the token and logs the
                // platform's message.
                if (returnMsg.code == 0)
                {
                    downloadLogger.Trace($"上传装卸信息至云平台成功");
                }
                else
                {
                    GetToken();
                    errorLogger.Trace($"上传装卸信息至云平台失败，{returnMsg.msg}");
                }
            }
            catch (Exception err)
            {
                GetToken();
                errorLogger.Trace($"上传装卸信息至云平台失败，{err.Message}");
            }

        }




    }
}
