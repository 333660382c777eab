/*
 * Connects the weighbridge to a remote portal over HTTP in two ways. When a plate is read,
 * AfterNewPlate asks RequestApi.GetResult whether the truck may pass, and from the reply decides
 * whether the gate stays shut and what is shown and spoken. ReUpload runs getUploadList. For each
 * record from EntranceGuardInfoBLL.GetUploadList, getUploadList looks up the preset, material and
 * carrier codes, sends them through RequestApi.CreateApproval and then sets the record's status.
 * Both requests read ApiUrl from the shared Instance. Both write the returned process method id
 * into field16 of the plate's weighing rows that have a null field6.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using BLL = Weighing.BLL;

namespace Customize.MellaVik
{
    /// <summary>
    /// 入口接口
    /// </summary>
    [CustomizeKey("0DBBEDE8-941A-40AB-9A74-E6913AB172B4", "濮阳中汇一卡通")]
    public partial class MellaVik : Customizer
    {
        /// <summary>
        /// Preset lookups by entity type. presetinfo10 finds a plate's record by Field2.
        /// presetinfo3 turns that record's Field6 into a material code, and presetinfo1 turns its
        /// Field4 into a carrier code; each takes Field3 of the match.
        /// </summary>
        BLL.PresetInfo<PresetInfo1Entity> presetinfo1 = new BLL.PresetInfo<PresetInfo1Entity>();
        BLL.PresetInfo<PresetInfo3Entity> presetinfo3 = new BLL.PresetInfo<PresetInfo3Entity>();
        BLL.PresetInfo<PresetInfo10Entity> presetinfo10 = new BLL.PresetInfo<PresetInfo10Entity>();

        public override Form SettingForm
        {
            get
            {
                // A new settings form is built on every read, so no form state carries over
                // between reads.
                return new MellaVikForm();
            }
        }

        /// <summary>
        /// Shared by AfterNewPlate and getUploadList; it keeps its own presetinfo10 lookup for
        /// GetResult.
        /// </summary>
        RequestApi requestApi = new RequestApi();

        /// <summary>
        /// 初始化
        /// </summary>
        public MellaVik()
        {
            TimerInterval = 20;
        }


        /// <summary>
        /// Backing field of Instance, created on first read; RequestApi takes ApiUrl from this
        /// object.
        /// </summary>
        private static MellaVik _instance = null;
        private static readonly object SynLock = new object();


        public override void ReUpload()
        {
            getUploadList();
        }

        //获得上传列表
        public void getUploadList()
        {
            //先获取待上传数据  --- 钢厂允许上传的数据
            List<EntranceGuardInfoEntity> s = BLL.EntranceGuardInfoBLL.Instance.GetUploadList();
            LogHelper.Debug($"待上传钢厂允许发运单数据{s.Count}条");
            // Each record is handled on its own: an exception is logged by the catch and the loop
            // moves on to the next record.
            foreach (var item in s)
            {
                try
                {
                    string strSerialNumber = item.serial_number;
                    //先根据车号查询预约信息
                    PresetInfo10Entity PresetInfo = presetinfo10.Get(m => m.Field2 == item.in_carnumber);
                    // The preset record, matched by plate in Field2, supplies the keys for the
                    // material and carrier lookups; if there is none, the else branch sets status
                    // 4 and nothing is sent.
                    if (PresetInfo != null)
                    {
                        // Both codes start empty, and the upload below runs only when both lookups
                        // have filled them in.
                        string marterialCode = string.Empty;
                        string carrierCode = string.Empty;

                        //物料编码
                        var material = presetinfo3.Get(m => m.Field2 == PresetInfo.Field6);
                        if (material != null)
                        {
                            marterialCode = material.Field3;
                        }
                        else
                        {
                            LogHelper.Debug($"物资编码：{PresetInfo.Field2}没有在门户系统中维护，没法获取相关信息，取消该车过磅单上传接口");
                            // A missing material sets status 4, but the carrier lookup still runs.
                            // A record missing both codes is therefore set to status 4 twice and
                            // logs three lines.
                            BLL.EntranceGuardInfoBLL.Instance.UpdateStatus(strSerialNumber, 4);
                        }

                        //承运商编码
                        var carrier = presetinfo1.Get(m => m.Field2 == PresetInfo.Field4);
                        if (carrier != null)
                        {
                            carrierCode = carrier.Field3;
                        }
                        else
                        {
                            LogHelper.Debug($"承运商编码：{PresetInfo.Field2}没有在门户系统中维护，没法获取相关信息，取消该车过磅单上传接口");
                            BLL.EntranceGuardInfoBLL.Instance.UpdateStatus(strSerialNumber, 4);
                        }

                        // Example: a material code found with no carrier leaves carrierCode empty,
                        // so nothing is sent and the record keeps the status 4 set above.
                        if (!marterialCode.IsEmpty() && !carrierCode.IsEmpty())
                        {
                            var apiresult = requestApi.CreateApproval(strSerialNumber, item.in_carnumber, marterialCode, carrierCode);
                            // Only a success result moves the record to status 1; an error from
                            // CreateApproval leaves its status as it was.
                            if (apiresult.Type == ResultType.success)
                            {
                                //说明上传成功
                                BLL.EntranceGuardInfoBLL.Instance.UpdateStatus(strSerialNumber, 1);
                            }
                        }
                        else
                        {
                            LogHelper.Debug($"没有在门户系统中维护，没法获取相关信息，取消该车过磅单上传接口，承运商编码[{carrierCode}]，物料编码[{marterialCode}]");

                        }
                    }
                    else
                    {
                        LogHelper.Debug($"车辆：{item.in_carnumber}没有预约过，没法获取相关信息，取消该车过磅单上传接口");
                        BLL.EntranceGuardInfoBLL.Instance.UpdateStatus(strSerialNumber, 4);
                    }
                }
                catch (System.Exception ex)
                {
                    LogHelper.Error("批量过门资料-补传异常", ex);
                }
            }
        }

        /// <summary>
        /// Created on first read under SynLock; the second null check stops a thread that waited on
        /// the lock from building another object.
        /// </summary>
        public static MellaVik Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (SynLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new MellaVik();
                        }
                    }
                }
                return _instance;
            }
        }




        /// <summary>
        /// Reply envelope for both portal calls: code 200 means success, and data is read with
        /// ToString, searched for businessId and parsed again.
        /// </summary>
        public class ReturnModel
        {
            public int code { get; set; }
            public object data { get; set; }
            public string message { get; set; }
        }


        /// <summary>
        /// Base address of the portal. Both requests trim a trailing slash before adding their
        /// path, so a value with or without one gives the same URL.
        /// </summary>
        [Option("ApiUrl")]
        public string ApiUrl { get; set; } = "http://203.0.113.10:8096";

        /// <summary>
        /// 识别道闸抬杆
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo info)
        {
            CustomizePlateResponse customizePlateResponse = new CustomizePlateResponse();
            // Starts cancelled, so any path that never sets Cancel to false keeps the gate shut,
            // unless the manual-weighing check at the end overrides it.
            customizePlateResponse.Cancel = true;
            var carNumber = info.Plate;//获得车号
            string promt = string.Empty;//提示语
            // isFirst is true when the plate has no unfinished weighing order; it is passed to
            // GetResult and logged below.
            var isFirst = !weight_informationBLL.Instance.ExistsIncompletedOrder(carNumber);
            var result = requestApi.GetResult(carNumber, isFirst);
            if (result.Type == ResultType.success)
            {
                //识别成功
                customizePlateResponse.Cancel = false;
                // The success prompt is set before the reply is parsed; the null-parse branch
                // below sets the same text again.
                customizePlateResponse.Led = $"{carNumber}{",可进入磅房等待叫号"}";
                customizePlateResponse.Voice = $"{carNumber}{",可进入磅房等待叫号"}";
                customizePlateResponse.Notify = $"{carNumber}{",可进入磅房等待叫号"}";

                // GetResult passes the raw reply data text as its success data, and that text is
                // parsed again here to get the pass message.
                string value = (result as ApiResult).Data.ToString();
                if (value.Contains("businessId"))
                {
                    // A null parse result returns at once with Cancel false and the waiting
                    // prompt.
                    var apiResult = Json.ToObject<AllowPassMessage>(value);
                    if (apiResult != null)
                    {
                        LogHelper.Customize($"翔宇一卡通过磅单规则，isfirst : {isFirst}，value: {apiResult.GetMessage()}");
                        promt = apiResult.GetMessage();
                        // Any message other than "允许" sets Cancel, so the gate stays shut, and
                        // the message is appended to the prompt.
                        if (promt != "允许")
                        {
                            customizePlateResponse.Cancel = true;
                            customizePlateResponse.Led = $"{carNumber},不在放行时间" + promt;
                            customizePlateResponse.Voice = $"{carNumber}不在放行时间" + promt;
                            customizePlateResponse.Notify = $"{carNumber}不在放行时间" + promt;
                            // This return skips the manual-weighing override at the end, so a
                            // refused plate stays cancelled even when automatic weighing is off.
                            return customizePlateResponse;
                        }

                    }
                    else
                    {
                        customizePlateResponse.Led = $"{carNumber}{",可进入磅房等待叫号"}";
                        customizePlateResponse.Voice = $"{carNumber}{",可进入磅房等待叫号"}";
                        customizePlateResponse.Notify = $"{carNumber}{",可进入磅房等待叫号"}";

                        return customizePlateResponse;
                    }
                }
            }
            else
            {
                // Any error from GetResult keeps the gate shut and appends the error text to the
                // prompt. This includes a plate with no preset record and an exception.
                var resultmessage = (result as ApiResult).Message;
                customizePlateResponse.Cancel = true;
                customizePlateResponse.Led = $"{carNumber}" + ",仍有未完成" + resultmessage;
                customizePlateResponse.Voice = $"{carNumber}" + ",仍有未完成" + resultmessage;
                customizePlateResponse.Notify = $"{carNumber}" + ",仍有未完成" + resultmessage;
            }
            // When automatic weighing is off, every path that reaches this point lifts the gate, a
            // failed check included.
            if (!base.IMain.IsAutoWeighing)
            {
                customizePlateResponse.Cancel = false;
            }
            return customizePlateResponse;
        }


        #region 请求接口
        /// <summary>
        /// Wraps the two portal calls. Each returns a Success or Error ResultModel from BaseResult,
        /// and any exception is logged instead of thrown.
        /// </summary>
        public class RequestApi : BaseResult
        {
            BLL.PresetInfo<PresetInfo10Entity> presetinfo10 = new BLL.PresetInfo<PresetInfo10Entity>();

            /// <summary>
            /// 城运发送过磅信息--接口一
            /// </summary>
            /// <returns></returns>
            public ResultModel CreateApproval(string serial_number, string carNumber, string varietyCode, string vendorCode)
            {
                try
                {
                    ReqModel_1 reqModel_1 = new ReqModel_1();
                    // The serial number fills both sourceId and sourceTableId; the other fixed
                    // values are sent the same for every record.
                    reqModel_1.sourceId = serial_number;
                    reqModel_1.sourceTableId = serial_number;
                    reqModel_1.sourceType = "finish";
                    reqModel_1.createStaffId = 3980924239728224;
                    reqModel_1.tableType = "approvalNote";
                    reqModel_1.busiType = "outPurchase_9";
                    reqModel_1.prodCode = varietyCode;
                    reqModel_1.needLabCheck = true;
                    reqModel_1.vendorCode = vendorCode;
                    reqModel_1.sampleCount = 2;
                    reqModel_1.psId = "";



                    // The plate is sent only inside customMap, under the licensePlate key.
                    Dictionary<string, object> customMap = new Dictionary<string, object>();
                    customMap.Add("licensePlate", carNumber);
                    reqModel_1.customMap = customMap;
                    // One ReqModel_1 is serialized with its property names as written and wrapped
                    // in square brackets, so the portal receives a JSON array of one element.
                    var str = "[" + JsonConvert.SerializeObject(reqModel_1) + "]";

                    //发送http请求
                    var htmlContent = HttpHelper.PostText(MellaVik.Instance.ApiUrl.TrimEnd('/') + "/proc/addApprovalNote/addApprovalNote", str, "application/json");
                    LogHelper.Debug($"翔宇物流发送一卡通车辆过磅信息,车号:{carNumber},返回结果：{htmlContent},内容：{str}");

                    // An empty reply falls through to the generic error at the end, as does any
                    // exception.
                    if (!htmlContent.IsEmpty())
                    {
                        ReturnModel returnResult = Json.ToObject<ReturnModel>(htmlContent);
                        // A null envelope fails this check through the null-conditional and
                        // returns Error with a null message.
                        if (returnResult?.code == 200)
                        {
                            var message = returnResult.data.ToString();
                            if (message.Contains("businessId"))
                            {
                                // The data is parsed as a list, and each entry runs the same
                                // update for the plate. With several entries, the last entry's id
                                // is the one left in field16.
                                var list = Json.ToList<SuccessResult1_1>(message);
                                foreach (var item in list)
                                {
                                    //循环，每个都需要更新
                                    string sql = $"Update WQzzZZ_weight_information set field16 = '{EscapeSql(System.Convert.ToString(item.GetProcessMethodId()))}' where field64 = '{EscapeSql(carNumber)}' and field6 is null";
                                    weight_informationBLL.Instance.Execute(sql);
                                }
                                return Success("发送过磅信息成功", list);
                            }
                            // Data without businessId is returned as the error text itself.
                            return Error(message);
                        }
                        else
                        {
                            return Error(returnResult?.message);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    LogHelper.Error("ralmenex-请求过磅接口异常", ex);
                }
                return Error("暂无接口响应 -1时");
            }


            /// <summary>
            /// 请求一卡通是否允许放行
            /// </summary>
            /// <param name="carNumber"></param>
            /// <returns></returns>
            public ResultModel GetResult(string carNumber, bool isFirst)
            {
                try
                {
                    // The plate is matched on Field2, but the request sends the record's Field21
                    // as the plate.
                    var carInfo = presetinfo10.Get(m => m.Field2 == carNumber);
                    if (carInfo != null)
                    {
                        var hehelper = new
                        {
                            procurementTypeCode = 1000,// 1000=原料端业务,2000=成品端业务
                            licensePlate = carInfo.Field21//车牌号
                        };
                        var parms = Json.ToJson(hehelper, true);
                        //发送http请求
                        var htmlContent = HttpHelper.PostText(MellaVik.Instance.ApiUrl.TrimEnd('/') + "/proc/validProcessMethodUsableStatus/validProcessMethodUsableStatus", parms, "application/json");
                        LogHelper.Debug($"翔宇物流是否判断一卡通车辆,车号:{carNumber},返回结果：{htmlContent},内容：{parms}");

                        if (!htmlContent.IsEmpty())
                        {
                            ReturnModel returnResult = Json.ToObject<ReturnModel>(htmlContent);
                            if (returnResult?.code == 200)
                            {
                                var message = returnResult.data.ToString();
                                if (message.Contains("businessId"))
                                {
                                    var result = Json.ToObject<AllowPassMessage>(message);
                                    if (result != null)
                                    {
                                        // Stores the portal's process method id in field16 of the
                                        // plate's unfinished weighings, as CreateApproval does.
                                        string sql = $"Update WQzzZZ_weight_information set field16 = '{EscapeSql(result.GetProcessMethodId())}' where field64 = '{EscapeSql(carNumber)}' and field6 is null";
                                        weight_informationBLL.Instance.Execute(sql);
                                        // Success carries the raw data text rather than the parsed
                                        // object; AfterNewPlate parses it again to read the
                                        // message.
                                        return Success("发送过磅信息成功", message);
                                    }
                                    return Error(returnResult?.message);
                                }
                                else
                                {
                                    return Error(message);
                                }
                            }
                            else
                            {
                                return Error(returnResult?.message);
                            }
                        }
                    }
                    else
                    {
                        // A plate with no preset record is refused before any request is sent.
                        return Error("请先告单");
                    }

                }
                catch (System.Exception ex)
                {
                    LogHelper.Error("ralmenex-请求出门接口异常", ex);
                }
                return Error("暂无接口响应 -1时");
            }

            /// <summary>
            /// Doubles backslashes and single quotes for the quoted SQL literals above. Example:
            /// a'b\c becomes a''b\\c. Null stays null, which the interpolation writes as an empty
            /// string.
            /// </summary>
            private static string EscapeSql(string value)
            {
                return value?.Replace("\\", "\\\\").Replace("'", "''");
            }
        }

        #endregion

        #region 请求实体
        /// <summary>
        /// Request body for CreateApproval. psId is sent as an empty string, and customMap stays
        /// null unless it is set.
        /// </summary>
        class ReqModel_1
        {
            public string sourceId { get; set; } = string.Empty;

            public string sourceTableId { get; set; } = string.Empty;

            public string sourceType { get; set; } = string.Empty;

            public long createStaffId { get; set; } = 0;

            public int sampleCount { get; set; } = 0;

            public string tableType { get; set; } = string.Empty;

            public string busiType { get; set; } = string.Empty;

            public string prodCode { get; set; } = string.Empty;

            public bool needLabCheck { get; set; } = false;

            public string psId { get; set; } = "";

            public string vendorCode { get; set; } = string.Empty;

            public Dictionary<string, object> customMap { get; set; }

        }
        #endregion

        #region 返回实体
        private sealed partial class SuccessResult1_1
        {
            /// <summary>
            /// One entry of the approval-note reply list; CreateApproval reads its process method
            /// id through GetProcessMethodId.
            /// </summary>
            private long id;
            private long businessId;
            private string processMethodId;
            private string message;
        }

        private sealed partial class AllowPassMessage
        {
            /// <summary>
            /// The pass-check reply. AfterNewPlate reads GetMessage from it, and GetResult reads
            /// GetProcessMethodId.
            /// </summary>
            private string allow;
            private string message;
            private string processType;
            private string processMethodId;
            private long businessId;
            private long staffId;
            private string licensePlate;
            private string procurementTypeCode;
            private List<AllowPassItem> items;
            private string remark;
            private int isFirst;
        }

        private sealed class AllowPassItem
        {
            /// <summary>
            /// Element type of the items list in AllowPassMessage.
            /// </summary>
            private string code;
            private string name;
            private string type;
            private string status;
            private string message;
            private string startTime;
            private string endTime;
            private int sort;
        }
        #endregion
    }
}
