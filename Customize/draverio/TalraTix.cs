/*
 * Connects a weighbridge station to outside TMS, WMS and ERP services through the Customizer
 * hooks. A plate or QR code is allowed onto the bridge only if a TMS gate check releases it, and
 * that check also stores the returned waybill as a local car plan. For a later weighing,
 * BeforeSaving can block the save after WMS release and net-weight checks. After a save, the
 * record is posted to TMS and its plan is updated, and before printing, the ERP delivery notices
 * named in the record are turned into six-row print tables. The car plan is the state these steps
 * share: it is stored under the waybill number, the QR handler copies that id into car_serial, and
 * the WMS calls, the upload and the plan updates look it up again by that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.draverio
{
    [CustomizeKey("C12F3E53-3868-11F1-8B01-D017C2D38ADF", "draverio")]
    public class TalraTix : Customizer
    {
        #region 初始化

        /// <summary>
        /// Shared record access: lookups by serial number, and the zc upload states 1, 2 and 4 set
        /// by the TMS upload.
        /// </summary>
        private readonly weight_informationBLL weight = weight_informationBLL.Instance;

        private readonly PresetInfoBLL presetInfoBLL = new PresetInfoBLL(PresetType.A);

        /// <summary>
        /// Car plans are stored and looked up by the TMS waybill number, which the weighing record
        /// keeps in car_serial.
        /// </summary>
        private readonly Weighing.BLL.car_planBLL carPlanBLL = car_planBLL.Instance;

        /// <summary>
        /// The constructor is private, so the static Instance below is the only object and
        /// RegisterApi runs once, when that field is first initialized.
        /// </summary>
        private TalraTix()
        {
            //API注册
            ApiHelper.Instance.RegisterApi(this);

            //补传开启
            ReuploadEnable = true;
        }

        /// <summary>
        /// Every hook and API call goes through this one instance, so the BLL fields and option
        /// values are shared by all of them.
        /// </summary>
        public static readonly TalraTix Instance = new TalraTix();

        #endregion

        #region Customizer接口实现
        /// <summary>
        /// Runs after a record is stored. The TMS upload, made only while TMSEnable is on, comes
        /// first and swallows its own errors, so the plan update below still runs when the upload
        /// fails.
        /// </summary>
        public override SavedResponse AfterSaved(string sn)
        {
            // The response is returned with its defaults in every case; neither the upload outcome
            // nor the plan update changes it.
            SavedResponse response = new SavedResponse();

            //向TMS发送称重数据
            if (TMSEnable) TmsUploadWeightAPI(sn);

            // The record is read again here and not taken from the upload, so this step also runs
            // when TMSEnable is off.
            var re = weight.GetModelByNo(sn);
            if (re?.car_serial != null)
            {
                // The plan is updated only for data_status "1" and only when the record carries a
                // plan id; any other status leaves the plan untouched.
                if (re?.data_status == "1")
                {
                    carPlanBLL.UpdateCarPlanById(re.car_number, re.car_serial);
                }
            }

            return response;
        }

        /// <summary>
        /// Decides whether the current weighing may be saved. A WMS rejection returns a cancelled
        /// response at once, so the save-click handling at the end is reached only when the WMS
        /// checks pass or are skipped.
        /// </summary>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            CustomizeResponse response = new CustomizeResponse();

            #region wms逻辑处理
            // The WMS checks run only for a weighing that is not the first one; the first weighing
            // goes straight to the save-click handling.
            if (WMSEnable && !args.IsFirst)
            {
                // car_number and car_serial are read from the form; car_serial is the plan id that
                // the QR handler filled in, and the tuple exists only to build rejection messages.
                string data = args.Dic["car_number"].ToString();
                string id = args.Dic["car_serial"].ToString();
                (string licence, string planId) v = (data, id);

                var releaseQueryResponse = WMSReleaseQuery(id, out var erMsg);
                // A null result stands for no reply, a failed reply, empty data, an unreadable
                // body or an exception. The WMS message is shown when there is one, and a default
                // text otherwise.
                if (releaseQueryResponse == null) return ResponseByLedVoiceNotify(erMsg.IsNullOrEmpty() ? "当前车辆不允许称重" : erMsg, ref v);

                // Only letpass "0" leads to the weight check. Any other value skips both the check
                // and the release notice and falls through to the save-click handling.
                if (releaseQueryResponse.letpass == "0")
                {
                    var vehicleLoadInfoResponse = WMSVehicleLoadInfo(data, out erMsg);
                    if (vehicleLoadInfoResponse == null) return ResponseByLedVoiceNotify(erMsg.IsNullOrEmpty() ? "磅重复称重" : erMsg, ref v);

                    //计量车核重
                    decimal.TryParse(vehicleLoadInfoResponse.actualqty, out var actualqty);
                    // A quantity that does not parse becomes 0, so it is rejected here as well.
                    // The check also keeps the division below from dividing by zero.
                    if (actualqty <= 0) return ResponseByLedVoiceNotify("磅重复称重", ref v);

                    // Inside this block the local decimal named weight hides the weight BLL field.
                    decimal.TryParse(args.Dic["net_weight"].ToString(), out var weight);
                    if (weight <= 0) return ResponseByLedVoiceNotify("磅重不得小于0", ref v);

                    // Deviation in parts per thousand of the WMS quantity. Example: actualqty
                    // 20000 and net 19950 give 50 / 20000 × 1000 = 2.5.
                    var res = ((decimal)Math.Abs(actualqty - weight) / actualqty) * 1000;

                    // When WMSDeviationValue is unset or not a number, the threshold is 0 and any
                    // difference at all blocks the save. Equal weights still pass because the test
                    // is strictly greater; with a threshold of 3, the 2.5 above passes.
                    if (res > (decimal.TryParse(WMSDeviationValue, out var nian) ? nian : 0))
                    {
                        // WMS is told letpass "0" before the rejection is returned, so it hears
                        // about the failed check as well as about a passed one.
                        WmsWeighReleaseNotify(id, "0");
                        return ResponseByLedVoiceNotify($"偏差为{res}，超过设定范围{nian}，核重异常请重新称重", ref v);
                    }
                    //主动下发放行通知
                    WmsWeighReleaseNotify(id);
                }
            }

            #endregion

            // With a counter of zero the save is cancelled and OnceSaveClickChance is set; any
            // other count lets the save go ahead and clears the flag.
            if (base.IMain.SaveClickCounter == 0)
            {
                //不执行保存
                response.Cancel = true;
                base.IMain.OnceSaveClickChance = true;
            }
            else
            {
                response.Cancel = false;
                base.IMain.OnceSaveClickChance = false;
            }
            return response;
        }

        /// <summary>
        /// Gate check for a recognized plate. The plate is refused with LED, voice and notify text
        /// unless CheckAndCreateTMSMJ releases it.
        /// </summary>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo pi)
        {
            CustomizePlateResponse response = new CustomizePlateResponse();
            response.Cancel = true;

            // Direction "0" is sent for every plate. The returned plan is discarded here, whereas
            // the QR path copies it into the form.
            var (releaseFlag, _) = CheckAndCreateTMSMJ(pi.Plate, "0");
            if (releaseFlag)
            {
                response.Cancel = false;
            }
            else
            {
                response.Cancel = true;
                response.Led = pi.Plate + " 非待称车辆，请下磅";
                response.Voice = pi.Plate + " 非待称车辆，请下磅";
                response.Notify = pi.Plate + " 非待称车辆，已拒绝称重";
            }
            return response;
        }

        /// <summary>
        /// Runs the same TMS gate check as AfterNewPlate but keys it on the QR text. On release,
        /// the plan's id and memo fields are copied into the form.
        /// </summary>
        public override CustomizeResponse OnQRCodeReceived(string qrCode)
        {
            CustomizeResponse response = new CustomizeResponse();
            response.Cancel = true;

            // A null or empty code is refused in the else branch without any TMS call.
            if (!qrCode.IsNullOrEmpty())
            {
                // The QR text itself serves as the vehicle id, both for the TMS check and for
                // CorrectPlate.
                string vehicleId = qrCode;
                var (releaseFlag, plan) = CheckAndCreateTMSMJ(qrCode, "0");
                if (releaseFlag)
                {
                    base.IMain.CorrectPlate(vehicleId);
                    // These plan fields fill the form so that BeforeSaving and the upload can read
                    // car_serial and BeforePrint can read memo37.
                    base.IMain.SetFieldText("car_serial", plan.id);
                    base.IMain.SetFieldText("memo37", plan.memo37);
                    base.IMain.SetFieldText("memo38", plan.memo38);
                    base.IMain.SetFieldText("memo39", plan.memo39);
                    response.Cancel = false;
                }
                else
                {
                    response.Cancel = true;
                    response.Led = vehicleId + " 非待称车辆，请下磅";
                    response.Voice = vehicleId + " 非待称车辆，请下磅";
                    response.Notify = vehicleId + " 非待称车辆，已拒绝称重";
                }
            }
            else
            {
                response.Cancel = true;
                response.Led = "二维码内容为空";
                response.Voice = "二维码内容为空";
                response.Notify = "二维码内容为空";
            }
            return response;
        }
        #endregion

        #region 扩展选项

        #region tms信息
        /// <summary>
        /// TMS addresses are built as this base URL, a slash, and one of the API path options
        /// below.
        /// </summary>
        [Option("LANVANIA_TMSServerUrl")]
        public string TMSServerUrl { get; set; } = "http://203.0.113.10:28081/api";

        /// <summary>
        /// Gates only the upload in AfterSaved; the gate checks in AfterNewPlate and
        /// OnQRCodeReceived call TMS whether or not this is on.
        /// </summary>
        [Option("LANVANIA_TMSEnable")]
        public bool TMSEnable { get; set; } = false;

        [Option("LANVANIA_TMSUpBridgePostMjEnable")]
        public bool TMSUpBridgePostMjEnable { get; set; } = false;

        [Option("LANVANIA_TMSMJApi")]
        public string TMSMJApi { get; set; } = "voucher/query/lanvaniaMJWebAPI";
        [Option("LANVANIA_TMSWeightApi")]
        public string TMSWeightApi { get; set; } = "voucher/query/lanvaniaWZWebAPI";

        [Option("LANVANIA_TMSAppToken")]
        public string TMSAppToken { get; set; }

        [Option("LANVANIA_TMSAppSecret")]
        public string TMSAppSecret { get; set; }

        #endregion
        #region  wms信息
        /// <summary>
        /// WMS addresses are this URL followed directly by an API option, with no separator, so
        /// each API option begins with its query string.
        /// </summary>
        [Option("LANVANIA_WMSServerUrl")]
        public string WMSServerUrl { get; set; } = "http://wms.example:9002/MoreService/moreServlet";

        /// <summary>
        /// Gates the release and weight checks in BeforeSaving.
        /// </summary>
        [Option("LANVANIA_WMSEnable")]
        public bool WMSEnable { get; set; } = false;

        [Option("LANVANIA_WMSVehicleLoadInfoApi")]
        public string WMSVehicleLoadInfoApi { get; set; } = "?funcode=GDNQTMS004";

        [Option("LANVANIA_WMSWeighReleaseNotifyApi")]
        public string WMSWeighReleaseNotifyApi { get; set; } = "?funcode=GDQTMS001";

        [Option("LANVANIA_WMSReleaseQueryApi")]
        public string WMSReleaseQueryApi { get; set; } = "?funcode=GDQTMS002";

        /// <summary>
        /// Sent as whaddressid in the vehicle load, release query and release notice requests.
        /// </summary>
        [Option("LANVANIA_WMSWhaddressId")]
        public string WMSWhaddressId { get; set; } = "001";

        /// <summary>
        /// Kept as text and parsed on every check. It is the largest deviation, in parts per
        /// thousand, that BeforeSaving accepts.
        /// </summary>
        [Option("LANVANIA_WMSDeviationValue")]
        public string WMSDeviationValue { get; set; }

        #endregion
        #region  erp信息
        /// <summary>
        /// A full endpoint that is used as it stands, unlike the TMS and WMS options, which are
        /// joined to a base URL.
        /// </summary>
        [Option("LANVANIA_ERPQueryApi")]
        public string ERPQueryApi { get; set; } = "http://erp.example:800/admin/api/v1/ext/k3/delivery_notice/listData";

        [Option("LANVANIA_ERPEnable")]
        public bool ERPEnable { get; set; } = false;

        /// <summary>
        /// Sent in the open-api-sign request header of every ERP delivery notice query.
        /// </summary>
        [Option("LANVANIA_ERPOpenApiSign")]
        public string ERPOpenApiSign { get; set; } = "<ERP_OPEN_API_SIGN>";

        #endregion
        /// <summary>
        /// Builds one print table per ERP delivery notice listed in the record's memo37. Returns
        /// null when ERP is off or the query gives nothing back, and a response without print lists
        /// when the record is not found.
        /// </summary>
        public override CustomizeBeforePrintRespone BeforePrint(string sn)
        {
            #region erp
            CustomizeBeforePrintRespone customizeBeforePrintRespone = new CustomizeBeforePrintRespone(); if (!ERPEnable) return null;

            var data = weight.GetModelByNo(sn);

            if (data == null) return customizeBeforePrintRespone;

            // memo37 holds comma-separated bill numbers with empty pieces dropped, so "A,,B"
            // queries A and B, while a null memo37 sends an empty list.
            var dd = (data.memo37 ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x).ToList();
            var billList = QueryDeliveryNoticeAPI(dd);
            // The ERP query returns null both on failure and on zero rows, so either case ends
            // printing here.
            if (billList == null) { return null; }

            // The first stored weight_information row is used only as a template. Its column
            // layout, and every column not overwritten below, carry into each printed row, so the
            // table must hold at least one record for Rows[0].
            var weightInformationDt = ((DBService<weight_informationEntity>)Weighing.BLL.weight_informationBLL.Instance).GetDataTable("select * from weight_information limit 1");

            List<PrintList> printLists = new List<PrintList>();

            ERPModel.BillEntry billEntry = null;
            foreach (var item in billList.rows)
            {

                // DataTable.Clone copies the schema without the rows, so each bill starts with an
                // empty table. Its key constraints are dropped: all six rows are imported from the
                // same template row, so they share its serial number.
                var weightInformation = weightInformationDt.Clone();
                weightInformation.Constraints.Clear();

                // Each bill yields exactly six rows. Entries past the sixth are not printed, and
                // slots past the entry count get empty entry fields; a bill with two entries fills
                // rows 0 and 1, and rows 2 to 5 carry only the bill header fields.
                var count = item.billentry.Count;

                for (int i = 0; i < 6; i++)
                {
                    // Cleared on every pass so that a slot with no entry does not repeat the
                    // previous slot's entry values.
                    billEntry = null;
                    if (i + 1 <= count)
                    {
                        billEntry = item.billentry.ElementAt(i);
                    }

                    // The same template row is overwritten on every pass. ImportRow copies its
                    // current values, so rows imported earlier keep what they had.
                    var row = weightInformationDt.Rows[0];
                    // The slot index 0 to 5 is combined with the bill number so that the six rows
                    // of one bill can be told apart.
                    row["memo1"] = item.billno + i;//扩展ID
                    row["memo2"] = item.billno;//单号
                    row["memo3"] = item.bizdate;//日期
                    row["memo4"] = item.fjd_yhdd_billno;//配送单号
                    row["memo5"] = item.fjd_fheadselfs0280;//车辆

                    row["memo6"] = item.billtype_name;//是否验收
                    row["memo7"] = item.fjd_ysfs_name;//提货方式
                    row["memo8"] = item.creator_name;//制单人
                    row["memo9"] = item.customer_name;//客户名称

                    // The header fields above come from the bill; these entry fields come from the
                    // entry in this slot and stay null when the slot has none.
                    row["memo10"] = billEntry?.qty;//数量

                    row["memo28"] = billEntry?.fjd_fentryselfs0254;//行业务车辆

                    row["memo11"] = billEntry?.priceandtax;//单价
                    row["memo12"] = billEntry?.amountandtax;//金额

                    row["memo13"] = billEntry?.fjd_item_combine_name;//组合名称
                    row["memo14"] = billEntry?.fjd_item_combine_number;//组合编码
                    row["memo15"] = billEntry?.material_name;//材料名称
                    row["memo16"] = billEntry?.material_number;//材料编号
                    row["memo17"] = billEntry?.material_masterid_modelnum;//物料型号
                    row["memo18"] = billEntry?.auxpty.id;//辅助属性
                    row["memo19"] = billEntry?.auxpty.包材颜色?.number;//包材颜色编码
                    row["memo20"] = billEntry?.auxpty.包材颜色?.name;//包材颜色名称
                    row["memo21"] = billEntry?.auxpty.包材颜色?.id;//包材颜色ID


                    row["memo22"] = billEntry?.auxpty.贸易方式?.number;//贸易方式编码
                    row["memo23"] = billEntry?.auxpty.贸易方式?.name;//贸易方式名称
                    row["memo24"] = billEntry?.auxpty.贸易方式?.id;//贸易方式ID

                    row["memo25"] = billEntry?.auxpty.配方?.number;//配方编码
                    row["memo26"] = billEntry?.auxpty.配方?.name;//配方名称
                    row["memo27"] = billEntry?.auxpty.配方?.id;//配方ID

                    weightInformation.ImportRow(row);


                }

                PrintList printList = new PrintList();
                // The report name is taken from the bill type, so bills of different types print
                // with different reports.
                printList.reportName = item.billtype_name + "报表";
                printList.dt = weightInformation;
                printLists.Add(printList);
            }
            // The list holds one entry per returned bill, in the order ERP sent them.
            customizeBeforePrintRespone.printLists = printLists;
            #endregion
            return customizeBeforePrintRespone;
        }
        #region  入磅自动获取信息

        /// <summary>
        /// 检查并在TMS中创建车辆点位
        /// </summary>
        /// <param name="vehicleId">车牌或出卡器卡号</param>
        /// <param name="directionId">重车磅、轻车磅</param>
        /// <returns>第一个参数表示是否校验成功</returns>
        [TextApi("MJWebAPI", "POST")]
        public (bool releaseFlag, Weighing.Entity.car_planEntity car_plan) CheckAndCreateTMSMJ(string vehicleId, string directionId)
        {
            // The configured station name is sent as the TMS warehouse id, so the station and
            // warehouse names have to match on the TMS side.
            var warehouseId = base.opt.StationName;
            // Null here means no reply, returnFlag "0" or an error, and the vehicle is then not
            // released.
            var returnInfo = TmsMJAPI(vehicleId, directionId, warehouseId);
            bool releaseFlag = false;
            car_planEntity cp = null;
            if (returnInfo != null)
            {
                //1-可以放行，其他-不能放行
                releaseFlag = returnInfo.ReleaseFlag == "1";
                string id = returnInfo.waybillNo;
                if (releaseFlag)
                {
                    this.carPlanBLL.MathPlanById(id);

                    // An existing plan with the same waybill number passes its KeyId to Save, so
                    // repeated gate checks for one waybill reuse that key. Otherwise Create is
                    // called on the new entity.
                    var cp_old = carPlanBLL.GetPlanById(id);

                    var cp_new = new car_planEntity();

                    if (cp_old != null)
                    {
                        cp_new.KeyId = cp_old.KeyId;
                    }
                    else
                    {
                        cp_new.Create();
                    }
                    cp_new.id = returnInfo.waybillNo;
                    cp_new.car_number = vehicleId;
                    cp_new.pound_type = "1";
                    cp_new.consignee = returnInfo.consignee; // 收货单位
                    cp_new.consigner = string.Empty; // 发货单位
                    cp_new.variety = string.Empty; // 货物名称
                    // memo37 later reaches the weighing record through the form, and BeforePrint
                    // splits it on commas into ERP bill numbers.
                    cp_new.memo37 = returnInfo.orderNos; // 单号列表
                    cp_new.memo38 = returnInfo.netWeight; // 计量车核重
                    cp_new.memo39 = returnInfo.ordertype;
                    cp_new.status = "0";
                    cp_new.remarks = "TMS";
                    cp_new.created_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                    // The plan expires two days after creation. Both times use the local clock and
                    // the same text format as update_time.
                    cp_new.expire_time = DateTime.Now.AddDays(2).ToString("yyyy-MM-dd HH:mm:ss");
                    cp_new.update_time = cp_new.created_time;
                    // If Save reports no affected rows, cp stays null, so a caller can receive
                    // releaseFlag true together with a null plan.
                    if (carPlanBLL.Save(cp_new, cp_new.KeyId) > 0)
                    {
                        //返回该车的单据信息供称重保存
                        cp = carPlanBLL.GetPlanById(id);
                    }
                }
            }
            return (releaseFlag, cp);
        }
        /// <summary>
        /// 称重数据上传回传，与保存相对应
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public void TmsUploadWeightAPI(string sn)
        {
            try
            {
                var info = weight.GetModelByNo(sn);

                // A missing record has a null status and returns here, so info is not null below.
                // Only statuses complete and "3" are uploaded.
                if (info?.data_status != weight_statusEnum.complete && info?.data_status != "3") return;

                // car_serial holds the TMS waybill number, which is the plan id stored by the gate
                // check.
                var plan = carPlanBLL.GetPlanById(info.car_serial);

                if (plan == null)
                {
                    LogHelper.Customize(info.car_number + ":记录未生成计划，不上传");

                    // State 4 marks records that have no plan; the states below use 1 for success
                    // and 2 for failure.
                    weight.SetZcUploadState(sn, 4);

                    return;
                }
                //上传称重数据至TMS
                var item = new TMSModel.TmsWeightHeaderItem()
                {
                    warehouseId = base.opt.StationName,
                    vehicleId = info.car_number,
                    waybillNo = info.car_serial,
                    netWeight = info.net_weight?.ToString() ?? "0",
                    grossWeight = info.gross_weight?.ToString() ?? "0",
                    tareWeight = info.tare_weight?.ToString() ?? "0",
                    weightNote = info.serial_number,//计量单号
                    Time = info.weighing_time,
                    countNum = info.data_status == "3" ? "1" : "2",
                    editFlag = info.data_status == "3" ? "1" : "0",
                };

                decimal.TryParse(info.memo38, out var bxpc);//称重计算偏差值

                // Set to "1" on every upload. Before this, status "3" has set countNum and
                // editFlag to "1", and the complete status has set them to "2" and "0".
                item.weightDiffFlag = "1";

                List<TMSModel.TmsWeightHeaderItem> list = new List<TMSModel.TmsWeightHeaderItem>()
                    {
                        item
                    };

                // The header list holds only this one record, and dates use the same text format
                // as the other requests.
                string data = Json.ToJson(new TMSModel.TmsWeightDataPost() { header = list }, "yyyy-MM-dd HH:mm:ss");

                LogHelper.Customize("发送" + sn + "数据" + data);

                // For example, the defaults give TMSServerUrl, then "/", then the weight API path.
                var url = TMSServerUrl + "/" + TMSWeightApi;

                LogHelper.Customize("TMS称重上传地址：" + url);
                LogHelper.Customize("发送" + sn + "数据" + data);

                var s = HttpHelper.PostText(url, data, "application/json");

                LogHelper.Customize("TMS称重上传返回：" + s);

                // The reply is parsed into the same root response type that the gate check uses.
                var result = Json.ToObject<TMSModel.TmsReturnRootResponse>(s);

                if (result != null)
                {
                    // Only returnFlag "1" counts as success. A reply without a return section
                    // throws and ends in the catch below with state 2.
                    if (result.Response.@return.returnFlag == "1")
                    {
                        weight.SetZcUploadState(sn, 1);
                        LogHelper.Customize("称重数据上传TMS成功：" + sn);

                        // The plan is marked as used only after TMS has accepted the upload.
                        carPlanBLL.UpdateUsedState(info.car_serial);
                    }
                    else
                    {
                        weight.SetZcUploadState(sn, 2);
                        LogHelper.Customize("称重数据上传TMS失败：" + sn);
                    }
                }
                else
                {
                    // An unreadable reply is marked failed the same way as a rejected one.
                    weight.SetZcUploadState(sn, 2);
                    LogHelper.Customize($"{sn} xml转json报错");
                }
            }
            catch (Exception e)
            {
                // Any exception, whether from the lookup, the network or parsing, leaves the
                // record in state 2, the same state a rejected upload gets.
                weight.SetZcUploadState(sn, 2);
                LogHelper.CustomizeError($"称重信息上传[{sn}]错误:{e}");
            }
        }

        /// <summary>
        /// 调用TMS接口获取车辆业务
        /// </summary>
        /// <param name="vehicleId">车牌号</param>
        /// <param name="directionId">0-进厂，1-出厂</param>
        /// <returns></returns>
        public TMSModel.TmsReturnInfo TmsMJAPI(string vehicleId, string directionId, string warehouseId = "JFJDLC")
        {
            TMSModel.TmsReturnInfo returnInfo = null;
            try
            {
                // A single header item is nested inside a data container inside the root object,
                // and that structure is what gets posted.
                var post = new TMSModel.TmsMjHeaderItem() { warehouseId = warehouseId, vehicleId = vehicleId, directionId = directionId };

                List<TMSModel.TmsMjHeaderItem> headItems = new List<TMSModel.TmsMjHeaderItem>();
                headItems.Add(post);
                TMSModel.TmsMjDataContainer dataContainer = new TMSModel.TmsMjDataContainer()
                {
                    header = headItems
                };
                string data = Json.ToJson(new TMSModel.TmsMjRootDataPost() { data = dataContainer }, "yyyy-MM-dd HH:mm:ss");

                var url = TMSServerUrl + "/" + TMSMJApi;
                LogHelper.Customize("TMS门禁请求地址：" + url);
                LogHelper.Customize("TMS门禁请求数据：" + data);

                var rtPost = HttpHelper.PostText(url, data, "application/json");
                LogHelper.Customize("TMS门禁返回数据：" + rtPost);

                var result = Json.ToObject<TMSModel.TmsReturnRootResponse>(rtPost);
                if (result != null)
                {
                    // Flag "0" gives back null. Any other flag hands back the return section, and
                    // CheckAndCreateTMSMJ then decides release by ReleaseFlag alone.
                    if (!(result.Response.@return.returnFlag == "0"))
                    {
                        returnInfo = result.Response.@return;
                    }
                }

            }
            catch (Exception e)
            {
                // Network, parse and missing-section errors are logged and also end in null.
                LogHelper.CustomizeError($"catch异常[{vehicleId}]:{e}");
            }
            return returnInfo;
        }

        #endregion

        #region WMS指令接口

        #region 通用方法

        /// <summary>
        /// Sorts a WMS reply into cases. A missing reply gives false with erMsg null, a failed
        /// reply gives false with the WMS message, a success with empty data gives false with erMsg
        /// cleared, and anything else gives true.
        /// </summary>
        private static bool IsSuccessResponse(WMSModel.ApiResponse response, bool isSuccess, string data, out string erMsg)
        {
            erMsg = response?.erMsg;
            if (response == null)
            {
                LogHelper.Customize("WMS接口无回应");
                return false;
            }

            if (!isSuccess)
            {
                LogHelper.Customize("WMS接口返回失败，代码：" + response.code + "，原因：" + response.erMsg);
                return false;
            }
            else
            {
                // A reply that reports success but has empty data is treated as a failure without
                // a message, so callers fall back to their own text.
                if (data.IsNullOrEmpty())
                {
                    LogHelper.Customize("WMS接口返回数据为空");
                    erMsg = null;
                    return false;
                }
            }
            return true;
        }

        #endregion

        #region 车辆称重核数以及放行指令

        /// <summary>
        /// 查询车辆计重信息
        /// </summary>
        /// <param name="vehicleId">车牌或出卡器卡号</param>
        /// <returns></returns>
        public WMSModel.VehicleLoadInfoResponse WMSVehicleLoadInfo(string vehicleId)
        {
            // Same query, with the error text discarded.
            return WMSVehicleLoadInfo(vehicleId, out _);
        }
        
        /// <summary>
        /// 查询车辆计重信息
        /// </summary>
        /// <param name="vehicleId">车牌或出卡器卡号</param>
        /// <param name="erMsg">成功时：null；异常时：WMS返回异常信息；失败时：异常信息</param>
        /// <returns></returns>
        public WMSModel.VehicleLoadInfoResponse WMSVehicleLoadInfo(string vehicleId, out string erMsg)
        {
            // Cleared first so that an exception thrown before IsSuccessResponse leaves it null,
            // which BeforeSaving turns into its own default text.
            erMsg = null;

            WMSModel.ApiResponse<string> response;
            WMSModel.VehicleLoadInfoResponse vehicleLoadInfoResponse = null;
            try
            {
                // The funcode in the body is fixed here, while the one in the URL comes from
                // WMSVehicleLoadInfoApi; changing the option does not change the body.
                var request = new WMSModel.VehicleLoadInfoRequest() { whaddressid = WMSWhaddressId, vehicleid = vehicleId, funcode = "GDNQTMS004" };

                var requestData = Json.ToJson(request, "yyyy-MM-dd HH:mm:ss");

                LogHelper.Customize("查询车辆称重计量是否通过：" + vehicleId + "，仓库：" + WMSWhaddressId);

                var url = WMSServerUrl + WMSVehicleLoadInfoApi;

                var rtPostString = HttpHelper.PostText(url, requestData, "application/json");

                LogHelper.Customize("WMS车辆计重查询 地址：" + url + " 请求：" + requestData + " 返回：" + rtPostString);

                response = Json.ToObject<WMSModel.ApiResponse<string>>(rtPostString);

                bool isSuccess = response != null && response.IsSuccess;

                // Only a success with non-empty data is parsed, and a parse that yields null is
                // reported with its own message.
                if (IsSuccessResponse(response, isSuccess, response?.data, out erMsg))
                {
                    vehicleLoadInfoResponse = Json.ToObject<WMSModel.VehicleLoadInfoResponse>(response.data);
                    if (vehicleLoadInfoResponse == null)
                    {
                        erMsg = "WMS返回内容转换失败";
                    }
                }
                // A failed or missing reply that brought no message gets this default; a success
                // with empty data keeps erMsg null and returns null.
                if (erMsg.IsNullOrEmpty() && !isSuccess)
                {
                    erMsg = "磅重复称重";
                }

            }
            catch (Exception e)
            {
                LogHelper.CustomizeError($"调用WMS接口 车辆称重服务 车辆[{vehicleId}]查询失败：{e}");
            }

            return vehicleLoadInfoResponse;
        }
        /// <summary>
        /// 重车称重放行通知
        /// </summary>
        /// <param name="sn">计划单SN</param>
        /// <returns></returns>
        public WMSModel.WeighReleaseNotifyResponse WmsWeighReleaseNotify(string sn, string letpass = "1")
        {
            // letpass defaults to "1", the release. BeforeSaving sends "0" when the deviation is
            // too large and ignores the returned value, which is parsed only when the reply
            // reports success.
            WMSModel.ApiResponse<string> response;
            WMSModel.WeighReleaseNotifyResponse weighReleaseNotifyResponse = null;
            try
            {
                // The plan is looked up by the car_serial form value. An unknown id throws inside
                // the try, is logged, and returns null.
                var plan = carPlanBLL.GetPlanById(sn);

                var request = new WMSModel.WeighReleaseNotifyRequest()
                {
                    funcode = "GDQTMS001",
                    vehicleid = plan.car_number,
                    waybillno = plan.id,
                    whaddressid = WMSWhaddressId,
                    operatingtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    letpass = letpass,
                };

                var requestData = Json.ToJson(request, "yyyy-MM-dd HH:mm:ss");

                LogHelper.Customize("重车称重放行通知：" + sn);

                var url = WMSServerUrl + WMSWeighReleaseNotifyApi;

                var rtPostString = HttpHelper.PostText(url, requestData, "application/json");

                LogHelper.Customize("WMS放行通知 地址：" + url + " 请求：" + requestData + " 返回：" + rtPostString);

                response = Json.ToObject<WMSModel.ApiResponse<string>>(rtPostString);

                // Unlike the two WMS queries, no error text is produced; a failure only shows as a
                // null return and in the log.
                if (response != null && response.IsSuccess)
                {
                    weighReleaseNotifyResponse = Json.ToObject<WMSModel.WeighReleaseNotifyResponse>(response.data);
                }
            }
            catch (Exception e)
            {
                LogHelper.CustomizeError($"调用WMS接口 车辆称重服务 计划单号[{sn}]查询失败：{e}");
            }

            return weighReleaseNotifyResponse;
        }
        #endregion

        #region 重车放行查询(称重前)

        /// <summary>
        /// 查询车辆放行结果
        /// </summary>
        /// <param name="carPlanSN">计划单SN</param>
        /// <returns></returns>
        public WMSModel.ReleaseQueryResponse WMSReleaseQuery(string carPlanSN)
        {
            // Same query, with the error text discarded.
            return WMSReleaseQuery(carPlanSN, out _);
        }
        
        /// <summary>
        /// 查询车辆放行结果
        /// </summary>
        /// <param name="carPlanSN">计划单SN</param>
        /// <param name="erMsg">成功时：null；异常时：WMS返回异常信息；失败时：异常信息</param>
        /// <returns></returns>
        public WMSModel.ReleaseQueryResponse WMSReleaseQuery(string carPlanSN, out string erMsg)
        {
            erMsg = null;
            
            WMSModel.ApiResponse<string> response;
            WMSModel.ReleaseQueryResponse releaseQueryResponse = null;
            try
            {
                // carPlanSN is the plan id that the form keeps in car_serial. The plan's
                // car_number and id are sent as the vehicle and waybill.
                var plan = carPlanBLL.GetPlanById(carPlanSN);

                var request = new WMSModel.ReleaseQueryRequest()
                {
                    funcode = "GDQTMS002",
                    vehicleid = plan.car_number,
                    waybillno = plan.id,
                    whaddressid = WMSWhaddressId,
                    operatingtime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                };

                var requestData = Json.ToJson(request, "yyyy-MM-dd HH:mm:ss");

                LogHelper.Customize("查询车辆放行结果：" + carPlanSN);

                var url = WMSServerUrl + WMSReleaseQueryApi;

                var rtPostString = HttpHelper.PostText(url, requestData, "application/json");

                LogHelper.Customize("WMS放行查询 地址：" + url + " 请求：" + requestData + " 返回：" + rtPostString);

                response = Json.ToObject<WMSModel.ApiResponse<string>>(rtPostString);
                
                bool isSuccess = response != null && response.IsSuccess;

                // Only a success with non-empty data is parsed; a failed parse gets its own
                // message so BeforeSaving shows it.
                if (IsSuccessResponse(response, isSuccess, response?.data, out erMsg))
                {
                    releaseQueryResponse = Json.ToObject<WMSModel.ReleaseQueryResponse>(response.data);
                    if (releaseQueryResponse == null)
                    {
                        erMsg = "WMS返回放行内容转换失败";
                    }
                }
                
                // Gives a failed or missing reply without a WMS message the same default text that
                // BeforeSaving would use.
                if (erMsg.IsNullOrEmpty() && !isSuccess)
                {
                    erMsg = "当前车辆不允许称重";
                }
            }
            catch (Exception e)
            {
                LogHelper.CustomizeError($"调用WMS接口 车辆称重服务 计划单号[{carPlanSN}]查询失败：{e}");
            }

            return releaseQueryResponse;
        }

        #endregion

        #endregion

        #region ERP物料查询
        /// <summary>
        /// 查询ERP交货通知单接口
        /// <list type="bullet">
        /// <item>billnos单据编号列表，ERP限制一次最多100条</item>
        /// <item>pageSize一页个数</item>
        /// </list>
        /// </summary>
        /// <param name="billnos"></param>
        /// <returns></returns>
        public ERPModel.ResponseData QueryDeliveryNoticeAPI(List<string> billnos, int pageSize = 100)
        {
            // Null is returned on failure, on an exception and on a success that has no rows.
            ERPModel.ResponseData responseData = null;
            try
            {
                var request = new ERPModel.DeliveryNoticeQueryRequest() { data = new ERPModel.QueryData() { billno = billnos }, pageSize = pageSize };

                var requestData = Json.ToJson(request, "yyyy-MM-dd HH:mm:ss");

                LogHelper.Customize("查询ERP交货通知单：" + requestData);

                var url = ERPQueryApi;

                // The sign option is sent as a request header and not in the JSON body.
                var d = new Dictionary<string, string> { { "open-api-sign", ERPOpenApiSign } };

                var rtPostString = HttpHelper.PostText(url, requestData, "application/json", d);

                LogHelper.Customize("ERP交货通知单查询 地址：" + url + " 请求：" + requestData + " 返回：" + rtPostString);

                var response = Json.ToObject<ERPModel.DeliveryNoticeQueryResponse>(rtPostString);

                if (response != null && response.IsSuccess )
                {
                    // A success with zero rows stays null, the same as a failure, so BeforePrint
                    // stops in both cases.
                    if( response.data.rows.Count >0)

                    responseData = response.data;
                }
            }
            catch (Exception e)
            {
                LogHelper.CustomizeError($"调用ERP接口 交货通知单据查询 查询单据编号[{billnos}]失败：{e}");
            }

            return responseData;
        }
        /// <summary>
        /// 查询ERP交货通知单接口
        /// <list type="bullet">
        /// <item>billno 单据编号</item>
        /// <item>pageSize一页个数</item>
        /// </list>
        /// </summary>
        /// <param name="billno"></param>
        /// <returns></returns>
        public ERPModel.ResponseData QueryDeliveryNoticeAPI(string billno, int pageSize = 100)
        {
            ERPModel.ResponseData responseData = null;
            try
            {
                // Wraps the single bill number in a list; the list overload already catches its
                // own exceptions.
                responseData = QueryDeliveryNoticeAPI(new List<string> { billno }, pageSize);
            }
            catch (Exception e)
            {
                LogHelper.CustomizeError($"调用ERP接口 交货通知单据查询 查询单据编号[{billno}]失败：{e}");
            }
            return responseData;
        }


        #endregion

        /// <summary>
        /// 定时重置补传失败的称重数据
        /// </summary>
        void ResetReuploadState()
        {
            // Runs at most once every five minutes. A call 200 seconds after the last reset does
            // nothing, and a call after 301 seconds resets the failed records.
            if ((DateTime.Now - LastReUploadTime).TotalSeconds > 5 * 60)
            {
                //重置上传失败的zc数据
                var erc = weight.ResetErrorZcUploadState();
                if (erc > 0)
                {
                    LogHelper.Customize($"补传处理zc数据，共有{erc}条需恢复可补传状态");
                }

                // Moved forward even when no record was reset, so an empty pass also starts a new
                // five-minute wait.
                LastReUploadTime = DateTime.Now;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #endregion

        #region Input

        /// <summary>
        /// Builds the cancelled response for every WMS rejection in BeforeSaving and logs the
        /// plate, plan id and reason. The LED, voice and notify texts differ only in separators and
        /// closing words.
        /// </summary>
        private static CustomizeResponse ResponseByLedVoiceNotify(string erMsg, ref (string licence, string planId) v)
        {
            LogHelper.Customize("称重拦截：" + v.licence + "，" + v.planId + "，" + erMsg);
            return new CustomizeResponse
            {
                Cancel = true,
                Led = v.licence + " " + erMsg + " 请下磅",
                Voice = v.licence + "，" + erMsg + "，请下磅",
                Notify = v.licence + "，" + erMsg + "，禁止保存",
            };
        }
        #endregion
    }
}
