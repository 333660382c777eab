/*
 * Customizes the weighing program for one site: it normalises car-plan type codes before matching,
 * cancels gross (Brutto) saves for which no contract number can be found, and after saving uploads
 * each Brutto record to an NC web service. A single RentaLia instance builds the service client
 * once in its constructor. Every upload, whether from ProcessAfterSaving or the ReUpload retry
 * loop, goes through initNC(serialNumber), which assembles an NcWeighData with MakeNCWeighData,
 * ConvertCarType and MakeNCWeighItems. The reply flag decides the upload status written back
 * through weight_informationBLL. A first successful upload also sets memo12 to 'Y' through
 * UpdateIsUploadFlag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.RentaLia
{
    /// <summary>
    /// Marks this class with a customizer key and display name; the overrides below are the hooks
    /// the weighing flow calls.
    /// </summary>
    [CustomizeKeyAttribute("E8FF8111-C976-41E4-A895-74CDB9640AB8", "示例客户")]
    public class RentaLia : CustomizerBase
    {

        /// <summary>
        /// Web service client used for all uploads. Only initNC() assigns it, from the constructor,
        /// and it stays null if building it failed; each upload attempt then throws inside
        /// initNC(serialNumber) and is logged there.
        /// </summary>
        public ImportPONCDataPortTypeClient _ncClient;
        /// <summary>
        /// Shared data-access object for weight_information records, used for lookups,
        /// upload-status updates and the raw memo12 update.
        /// </summary>
        weight_informationBLL bll = weight_informationBLL.Instance;

        #region singleton

        /// <summary>
        /// The static initializer creates the instance eagerly, so the constructor (client setup
        /// and CarPlanUrl) runs when the type is first used. The locked null check in Instance
        /// creates another instance only if this field is ever null.
        /// </summary>
        private static RentaLia _instance = new RentaLia();
        private static readonly object padlock = new object();

        private RentaLia()
        {
            // The client is built from ApiNCWSDL as it stands at construction; nothing shown here
            // rebuilds it when that option changes later.
            initNC();
            // Copies the current car-plan URL into DownloadData once; this class does not push a
            // later change to RENRIZAApiCarPlan there.
            DownloadData.Instance.CarPlanUrl = RENRIZAApiCarPlan;
        }

        public static RentaLia Instance
        {
            get
            {
                // Double-checked locking: the second test inside the lock keeps two threads that
                // both saw null from each creating an instance.
                if (_instance == null)
                {
                    lock (padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new RentaLia();
                        }
                    }
                }
                return _instance;
            }
        }

        #endregion

        #region 字段

        /// <summary>
        /// Option-backed setting stored under the RENRIZAOrgName key; the initializer only supplies
        /// the default value.
        /// </summary>
        private string _orgName = "1001P710000000000AHA"; [OptionAttribute("RENRIZAOrgName")] public string OrgName { get => _orgName; set => _orgName = value; }
        /// <summary>
        /// Car-plan list URL; its value at construction time is handed to DownloadData.CarPlanUrl.
        /// </summary>
        private string _apiCarPlan = "http://203.0.113.50:10099/api/screen/car_plan/list"; [OptionAttribute("RENRIZAApiCarPlan")] public string RENRIZAApiCarPlan { get => _apiCarPlan; set => _apiCarPlan = value; }
        /// <summary>
        /// WSDL address that initNC() uses to build the endpoint for _ncClient.
        /// </summary>
        private string _apiNCWSDL = "http://203.0.113.20/uapws/service/ImportPONCDataPortType?WSDL"; [OptionAttribute("RENRIZAApiNCWSDL")] public string ApiNCWSDL { get => _apiNCWSDL; set => _apiNCWSDL = value; }
        /// <summary>
        /// The "RENRIZAWeightErrorRanage" key is spelled this way in the stored options, so the
        /// spelling must be kept.
        /// </summary>
        [OptionAttribute("RENRIZAWeightErrorRanage")]
        public float WeightErrorRanage { get => _weightErrorRanage; set => _weightErrorRanage = value; }
        /// <summary>
        /// Backing value for WeightErrorRanage, defaulting to 3.
        /// </summary>
        private float _weightErrorRanage = 3;

        #endregion


        /// <summary>
        /// Only registers display fields and captions through InitFieldDefinition; the int it
        /// returns is discarded and true is always returned.
        /// </summary>
        public override bool InitUI()
        {

            InitFieldDefinition();
            return true;
        }

        #region 基础方法重载



        /// <summary>
        /// Normalises the plan's _car_type code in place before the plan is matched. Codes 1 and 6
        /// become 1, 2 and 7 become 2, 3 stays 3, and 4, 5, 8 and 11 become 4; for example, a plan
        /// holding "7" is stored back as 2. A blank code is skipped. Any exception, such as one
        /// from the conversion or a missing column, is logged and swallowed, so nothing reaches the
        /// caller.
        /// </summary>
        public override void DataProcessBeforCarPlanMatch(DataRow dtPlan)
        {
            try
            {//针对物流行业计划单物料进行处理

                // The ?. only guards a null cell; a DBNull cell turns into an empty string and is
                // skipped below.
                string 物料Code = dtPlan["_car_type"]?.ToString().Trim();

                if (!string.IsNullOrWhiteSpace(物料Code))
                {
                    switch (物料Code.ToInt32())
                    {
                        case 1:
                        case 6:
                            dtPlan["_car_type"] = 1;
                            break;
                        case 2:
                        case 7:
                            dtPlan["_car_type"] = 2;
                            break;
                        case 3:
                            dtPlan["_car_type"] = 3;
                            break;
                        case 4:
                        case 5:
                        case 8:
                        case 11:
                            dtPlan["_car_type"] = 4;
                            break;
                        default:
                            // Codes such as 9 or 10 end up here and keep their original value in
                            // the row.
                            LogHelper.Trace("物料Code超出范围");
                            break;
                    }
                }
            }
            catch (Exception exception)
            {
                LogHelper.Trace("DataProcessBeforCarPlanMatch:" + exception.Message);
            }
        }

        /// <summary>
        /// Runs before a weighing is saved and checks only a Brutto save that has a non-blank
        /// car_number. The contract_no is taken from the data if present; otherwise it comes from
        /// memo13 of the car plan whose id equals the car_serial of the stored record with the same
        /// serial_number. A number that is found is written back into DataDic. If none is found,
        /// the returned response has Cancel set along with a message; every other case returns the
        /// default response.
        /// </summary>
        public override CustomizeResponse BeforeSavingInProcess(WeighDataSaveEventArgs args)
        {
            // 前置处理方法，在数据传入之后可以添加一些自定义的处理，也可以直接返回
            var response = new CustomizeResponse();
            var txtDic = args.DataDic;

            if (txtDic.ContainsKey("data_status"))
            {
                string data_status = txtDic["data_status"]?.ToString();
                // Compares against the enum name, so the stored status must be the literal text
                // "Brutto".
                if (data_status == DataStatus.Brutto.ToString())
                {
                    txtDic.TryGetValue("car_number", out var carNumber);
                    // A blank car number skips the contract check entirely.
                    if (!string.IsNullOrWhiteSpace(carNumber?.ToString()))
                    {
                        // The value entered for this weighing takes precedence; the plan is
                        // consulted only when that value is blank.
                        txtDic.TryGetValue("contract_no", out var contractNo);
                        if (string.IsNullOrWhiteSpace(contractNo?.ToString()))
                        {
                            // Looks up the stored record by serial_number to reach its car plan id
                            // (car_serial), and the next line reads the contract number from that
                            // plan's memo13.
                            string carNo = bll.GetModelByNo(txtDic["serial_number"].ToString()).car_serial;
                            contractNo = car_planBLL.Instance.Get(q => q.id == carNo)?.memo13;
                        }
                        if (!string.IsNullOrWhiteSpace(contractNo?.ToString()))
                        {
                            // Stores the resolved number in DataDic so it travels with the save
                            // arguments.
                            txtDic["contract_no"] = contractNo?.ToString();
                        }
                        else
                        {
                            // Reached when neither the data nor the car plan supplies a contract
                            // number, for example a blank contract_no together with a plan whose
                            // memo13 is empty, or no plan at all.
                            response = new CustomizeResponse { Cancel = true, VoiceMessage = "该车辆没有称重计划，请联系调度员", NotifyMessage = "该车辆没有称重计划，请联系调度员" };
                        }
                    }
                }
            }

            return response;
        }

        /// <summary>
        /// Uploads the just-saved record through initNC, which skips non-Brutto records and logs
        /// its own failures, then returns null.
        /// </summary>
        public override CustomizeSavedResponse ProcessAfterSaving(string serialNumber)
        {
            // 后置处理方法，在称重数据保存之后做一些自定义的处理
            initNC(serialNumber);
            return null;
        }

        /// <summary>
        /// Retries uploads for the serial numbers returned by GetZcUploadSerialNumbers(100, true),
        /// one at a time. Each goes through the same initNC path, so its success, failure or error
        /// status is rewritten per item. An exception for one item is logged and does not stop the
        /// rest.
        /// </summary>
        public override void ReUpload()
        {
            // Customizer 可以实现的方法，用于数据上传失败之后重新上传
            var errList = bll.GetZcUploadSerialNumbers(100, true);
            foreach (var item in errList)
            {
                try { initNC(item); } catch (Exception ex) { ErrorLog("ReUpload " + item + " " + ex.Message); }
            }
        }

        /// <summary>
        /// Shows the 20 listed fields and sets custom captions for 14 of them. cust_name, org_code,
        /// sphere_name, store_name, income_project and expenditure_project are shown without a
        /// caption from here. Returns the value from SetDisplay.
        /// </summary>
        public int InitFieldDefinition()
        {
            string[] fields = {
                "cust_name",
                "org_code",
                "sphere_name",
                "store_name",
                "income_project",
                "expenditure_project",
                "order_house_name",
                "order_sphere_name",
                "order_store_name",
                "in_out_type",
                "communication_fees",
                "order_desc" ,
                "contract_detail_memo" ,
                "order_memo" ,
                "car_type" ,
                "pound_type" ,
                "car_number" ,
                "contract_no" ,
                "sent_to" ,
                "sales_zone"
            };
            // SetDisplay receives the whole list at once; a field added to the array gets no
            // caption unless it is also added to fieldLanguages.
            int reslt = Weighing.BLL.FieldDefinitionBLL.Instance.SetDisplay(fields);

            Dictionary<string, string> fieldLanguages = new Dictionary<string, string>
            {
                {"order_house_name", "仓库" },
                {"order_sphere_name", "物料名称" },
                {"order_store_name", "库区" },
                {"in_out_type", "出入品种" },
                {"communication_fees", "来款金额" },
                {"order_desc", "品种描述" },
                {"contract_detail_memo" , "合同明细备注" },
                {"order_memo" , "合同备注" } ,
                {"car_type" , "运输方式" } ,
                {"pound_type" , "称重类型" } ,
                {"car_number" , "车牌号" } ,
                {"contract_no" , "合同号" } ,
                {"sent_to" , "发往地" } ,
                {"sales_zone" , "大区" }
            };
            MultiLanguage.Instance.UpdateCustLang(fieldLanguages);
            return reslt;
        }

        #endregion

        #region Common.层

        /// <summary>
        /// 从配置文件获取客户端连接信息WebServices
        /// </summary>
        private void initNC()
        {
            try
            {
                string apiNCWSDL = ApiNCWSDL;
                // The endpoint uses BasicHttpBinding against the configured WSDL address.
                var endpoint = WebServiceHelper.CreateServiceEndpoint(typeof(ImportPONCDataPortType), apiNCWSDL, WebServiceHelper.BindingTypes.BasicHttpBinding, null, null);
                _ncClient = new ImportPONCDataPortTypeClient(endpoint);
            }
            catch (Exception ex)
            {
                // A failure is only traced and leaves _ncClient unset, so later uploads fail and
                // are logged until a client is built.
                TraceLog("称重客户端" + CustomizerName + " NCWebServices 加载失败" + ex.Message);
            }
        }

        #endregion

        #region 方法
        /// <summary>
        /// Uploads one weighing record. A missing record, or one not in Brutto status, is skipped
        /// without any status change. A record not yet uploaded goes out with an empty billno; one
        /// with is_upload true gets billno set to its serial number. A reply flag of "Y" or "E"
        /// marks it 上传成功 and, on a first upload, sets memo12. Any other flag marks 上传失败, and a
        /// reply that deserializes to null marks 上传错误. Exceptions, including those from a null
        /// _ncClient, are logged and leave the status unchanged.
        /// </summary>
        internal void initNC(string serialNumber)
        {
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                try
                {
                    var model = bll.GetModelByNo(serialNumber);
                    // Read once before the upload; it decides whether billno carries the serial
                    // number and whether UpdateIsUploadFlag runs after success.
                    bool modelIsUpload = model?.is_upload == true;
                    // Only Brutto records are uploaded; records with other statuses fall through
                    // silently.
                    if (model != null && model.data_status == "Brutto")
                    {
                        var entity = MakeNCWeighData(model);
                        string url = modelIsUpload ? "http://203.0.113.20/uapws/service/ImportPONCDataPortType?WSDL" : "http://203.0.113.20/uapws/service/ImportPONCDataPortType?WSDL";

                        if (modelIsUpload) { entity.billno = model.serial_number; };

                        // Dates are written in the payload as yyyy-MM-dd HH:mm:ss.
                        string data = entity.SerializeObject(false, "yyyy-MM-dd HH:mm:ss", true);
                        // Synchronous call to the service: the serialized text goes out as one
                        // string, and the reply text comes back for parsing below.
                        string s = _ncClient.insertWbriDgeWeighBill(data, url);

                        TraceLog($"示例客户ReUpload称重数据 修改={url} {data} 返回信息: {s}");
                        Response json = s.DeserializeObject<Response>();

                        if (json != null)
                        {
                            // Both "Y" and "E" count as success, so a reply whose flag is "E"
                            // still marks the record as uploaded.
                            if (json?.flag == "Y" || json?.flag == "E")
                            {
                                bll.UpdateZCStatus(serialNumber, (int)MsgStatus.上传成功, string.Empty);
                                // memo12 is set only on the first success; re-sending a record
                                // that was already uploaded leaves it alone.
                                if (!modelIsUpload)
                                { UpdateIsUploadFlag(serialNumber); }
                                TraceLog($"修改数据后重新上传成功{serialNumber}");
                            }
                            else
                            {
                                bll.UpdateZCStatus(serialNumber, (int)MsgStatus.上传失败, string.Empty);
                                TraceLog($"称重信息重新上传失败{serialNumber} {json?.msg}");
                            }
                        }
                        else
                        {
                            // json is null in this branch, so the message part of the trace is
                            // empty.
                            bll.UpdateZCStatus(serialNumber, (int)MsgStatus.上传错误, string.Empty);
                            TraceLog($"称重信息重新上传失败{serialNumber} {json?.msg}");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from MakeNCWeighData, the service call or parsing all end here,
                    // so ProcessAfterSaving and ReUpload never see them.
                    ErrorLog("称重客户端NCWebServices 上传失败" + ex.Message);
                }
            }
        }


        /// <summary>
        /// 制作适用于示例客户的称重数据格式
        /// </summary>
        private NcWeighData MakeNCWeighData(weight_informationEntity model)
        {

            // Builds the upload header. billtype comes from the car plan's pound_type passed
            // through ConvertCarType, with the flag true when the first weight is below the
            // second. The defaults are customers=memo14 and pk_org=memo2; billtype 2 switches
            // these to memo15/memo14, 3 to memo14/memo15, 4 to memo15/memo2 and 5 to memo14/memo2.
            // For example, pound_type 3 weighed at 15000 and then 40000 gives billtype 2,
            // customers memo15 and pk_org memo14. A null model returns null; errors are traced and
            // rethrown.
            var car_typeTemp = new { H = model };
            NcWeighData ncWeighData = null;
            try
            {
                if (car_typeTemp.H != null)
                {
                    // A missing plan or a blank pound_type hands a null string to ToInt32, and the
                    // resulting code goes to ConvertCarType.
                    var car_type = (car_planBLL.Instance.Get(q => q.id == car_typeTemp.H.car_serial)?.pound_type?.Trim()).ToInt32();
                    Int32 convertCarType = ConvertCarType(car_type, car_typeTemp.H.first_weight_value < car_typeTemp.H.second_weight_value);
                    // memo1 is comma-separated: duplicates are dropped and the rest are joined by
                    // spaces. So "A,B,A" becomes "A B", and a null memo1 becomes an empty string.
                    string upTime = string.Join(" ", (model.memo1 ?? string.Empty).Split(',').Distinct());
                    // Times are copied as stored. first_weighing_time fills maketime, dbilldate,
                    // arrivaltime and oneweighingtime; tare_weight_time fills twoweighingtime;
                    // second_weighing_time fills deliverytime. Weights are sent as strings, or as
                    // null when the record has none.
                    ncWeighData = new NcWeighData
                    {
                        srcvbillcode = model.serial_number, maketime = model.first_weighing_time, dbilldate = model.first_weighing_time,
                        tareweight = model.tare_weight?.ToString(), twoweighingtime = model.tare_weight_time, arrivaltime = model.first_weighing_time, oneweighingtime=model.first_weighing_time,
                        grossweight = model.gross_weight?.ToString(), suttleweight = model.net_weight?.ToString(), deliverytime = model.second_weighing_time,
                        countweights = "Y", differentialweight = "Y", abnormal = "N", documentstatus = "N", deliverycode = upTime,
                        customers = model.memo14, vehiclebrand = model.car_number, pk_org = model.memo2, pk_group = "1001P71000000000044", pk_org_v = string.Empty,
                        billtype = convertCarType.ToString(), pkorg = string.Empty
                    };

                    // Only codes 2 to 5 change the party fields; any other code keeps memo14 and
                    // memo2.
                    switch (convertCarType)
                    {
                        case 2:
                            ncWeighData.customers = model.memo15;
                            ncWeighData.pk_org = model.memo14;
                            break;
                        case 3:
                            ncWeighData.customers = model.memo14;
                            ncWeighData.pk_org = model.memo15;
                            break;
                        case 4:
                            ncWeighData.customers = model.memo15;
                            ncWeighData.pk_org = model.memo2;
                            break;
                        case 5:
                            ncWeighData.customers = model.memo14;
                            ncWeighData.pk_org = model.memo2;
                            break;
                    }
                    // Set after the switch so it always mirrors the final pk_org.
                    ncWeighData.pk_org_v = ncWeighData.pk_org;

                    ncWeighData.items = MakeNCWeighItems(model);
                }
            }
            catch (Exception ex)
            {
                TraceLog("制作示例客户称重数据错误: " + ex.Message);
                // Rethrowing lets initNC log the failure and skip the upload, which leaves the
                // record's status unchanged.
                throw;
            }
            return ncWeighData;
        }

        /// <summary>
        /// Maps a plan pound_type code to the billtype sent upstream. 1 stays 1, 2 becomes 0, 3
        /// becomes 2 when the flag is true and 3 otherwise, and 4 to 9 are unchanged. An unknown
        /// code, such as 0 or 11, is logged and returned as is, because carType starts out as
        /// oldCarType. Every call traces the input, the output and the flag.
        /// </summary>
        private int ConvertCarType(int oldCarType, bool 单位是吨)
        {
            int carType = oldCarType;
            try
            {
                switch (oldCarType)
                {
                    case 1:
                        carType = 1;
                        break;
                    case 2:
                        carType = 0;
                        break;
                    case 3:

                        if (单位是吨)
                            carType = 2;
                        else
                            carType = 3;

                        break;
                    case 4:
                        carType = 4;
                        break;
                    case 5:
                        carType = 5;
                        break;
                    case 6:
                        carType = 6;
                        break;
                    case 7:
                        carType = 7;
                        break;
                    case 8:
                        carType = 8;
                        break;
                    case 9:
                        carType = 9;
                        break;
                    default:
                        LogHelper.Trace(string.Format("承运类行错误 {0}", oldCarType));
                        break;
                }
                LogHelper.Trace(string.Format("转换承运类型 {0} {1} 单位是吨:{2}", oldCarType, carType, 单位是吨));
            }
            catch (Exception ex)
            {
                LogHelper.Trace("转换承运类型错误: " + ex.Message);
            }
            return carType;
        }

        /// <summary>
        /// This makes one line per comma-separated entry in memo4. If memo6 or memo7 has fewer
        /// entries, the index goes out of range, and the error is logged and thrown on.
        /// </summary>
        private List<NCWeighItem> MakeNCWeighItems(weight_informationEntity model)
        {
            var ncList = new List<NCWeighItem>();
            try
            {
                // A null or empty memo4 still splits into one empty entry, so the list is never
                // empty when this method returns.
                var materialCodes = (model.memo4 ?? string.Empty).Split(',');
                var materialNames = (model.memo5 ?? string.Empty).Split(',');
                var materialMemos = (model.memo6 ?? string.Empty).Split(',');
                var batchMemos = (model.memo7 ?? string.Empty).Split(',');
                var units = (model.memo9 ?? string.Empty).Split(',').Select(q => q.ToFloat()).ToArray();
                var fzUnits = (model.memo10 ?? string.Empty).Split(',').Select(q => q.ToFloat()).ToArray();
                for (int i = 0; i < materialCodes.Length; i++)
                {
                    // bodybillno appends the 1-based position as text, so serial "W100" gives
                    // "W1001", "W1002" and so on; headbillno ties each line to the header's
                    // srcvbillcode.
                    var ncItem = new NCWeighItem
                    {
                        bodybillno = model.serial_number + (i + 1),
                        headbillno = model.serial_number,
                        cmaterialoid = materialCodes[i],
                        materialspec = materialMemos[i],
                        batchno = batchMemos[i],
                    };
                    ncList.Add(ncItem);
                }
            }
            catch (Exception ex)
            {
                // The whole record is serialized into the error log before rethrowing, so the
                // failing memo values can be inspected.
                ErrorLog("MakeNCWeighItems  方法报错：" + ex.Message + " " + model.SerializeObject(false));
                throw;

            }
            return ncList;
        }

        /// <summary>
        /// Sets memo12 to 'Y' for the given serial number through a ? parameter placeholder; a
        /// blank serial number does nothing.
        /// </summary>
        public void UpdateIsUploadFlag(string serialNumber)
        {
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                string sql = "update weight_information set memo12='Y' where serial_number=?";
                bll.Execute(sql, serialNumber);
            }
        }


        //根据NC数据库和采购方称重类型对应起来
        //0采购，1销售，2采购毛重，3销售毛重，4采购皮重，5销售皮重
        private int GetMaoType(weight_informationEntity model)
        {
            // Maps pound_type to the codes listed above. YB gives 0, YC gives 1, CM gives 2 or 3
            // and CP gives 4 or 5; the lower code of each pair applies when gross_weight_time is
            // later than tare_weight_time, so a CM record weighed gross at 10:05 and tare at 09:40
            // gives 2. A null model or any other pound_type returns 0. A date conversion error is
            // logged and also leaves 0.
            int type = 0;
            if (model != null)
            {
                try
                {
                    switch (model?.pound_type)
                    {
                        case "YB":
                            type = 0;
                            break;
                        case "YC":
                            type = 1;
                            break;
                        case "CM":
                            type = model.gross_weight_time.ToDateTime() > model.tare_weight_time.ToDateTime() ? 2 : 3;
                            break;
                        case "CP":
                            type = model.gross_weight_time.ToDateTime() > model.tare_weight_time.ToDateTime() ? 4 : 5;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog("转换GetMaoType 方法报错：" + ex.Message);

                }
            }
            return type;
        }
        #endregion

        /// <summary>
        /// Reply shape read from the service: initNC decides success from flag and only logs msg on
        /// failure.
        /// </summary>
        public class Response<T>
        {
            public string flag
            {
                get; set;
            }
            public string msg
            {
                get; set;
            }
        }

        /// <summary>
        /// Non-generic form that initNC uses when deserializing replies.
        /// </summary>
        public class Response : Response<object> { }
        /// <summary>
        /// Header object serialized as the upload payload. Its property names are written as field
        /// names, so renaming one changes what the service receives. The items list carries the
        /// line rows built by MakeNCWeighItems.
        /// </summary>
        public class NcWeighData
        {
            private string _srcvbillcode;
            /// <summary>
            /// 进场称重确认单号
            /// </summary>
            public string srcvbillcode
            {
                get { return _srcvbillcode; }
                set { _srcvbillcode = value; }
            }
            private string _maketime;
            /// <summary>
            /// 点单时间
            /// </summary>
            public string maketime
            {
                get { return _maketime; }
                set { _maketime = value; }
            }
            private string _arrivaltime;
            /// <summary>
            /// 到厂时间
            /// </summary>
            public string arrivaltime
            {
                get { return _arrivaltime; }
                set { _arrivaltime = value; }
            }
            private string _oneweighingtime;
            /// <summary>
            /// 一次称重时间(新增)
            /// </summary>
            public string oneweighingtime
            {
                get { return _oneweighingtime; }
                set { _oneweighingtime = value; }
            }
            private string _tareweight;
            /// <summary>
            /// 皮重
            /// </summary>
            public string tareweight
            {
                get { return _tareweight; }
                set { _tareweight = value; }
            }
            private string _twoweighingtime;
            /// <summary>
            /// 二次称重时间
            /// </summary>
            public string twoweighingtime
            {
                get { return _twoweighingtime; }
                set { _twoweighingtime = value; }
            }
            private string _grossweight;
            /// <summary>
            /// 毛重
            /// </summary>
            public string grossweight
            {
                get { return _grossweight; }
                set { _grossweight = value; }
            }
            private string _suttleweight;
            /// <summary>
            /// 净重
            /// </summary>
            public string suttleweight
            {
                get { return _suttleweight; }
                set { _suttleweight = value; }
            }
            private string _deliverytime;
            /// <summary>
            /// 离厂时间
            /// </summary>
            public string deliverytime
            {
                get { return _deliverytime; }
                set { _deliverytime = value; }
            }
            private string _countweights;
            /// <summary>
            /// 双衡器复称重结果
            /// </summary>
            public string countweights
            {
                get { return _countweights; }
                set { _countweights = value; }
            }
            private string _differentialweight;
            /// <summary>
            /// 双衡器复称相差值
            /// </summary>
            public string differentialweight
            {
                get { return _differentialweight; }
                set { _differentialweight = value; }
            }
            private string _abnormal;
            /// <summary>
            /// 司机放弃称重
            /// </summary>
            public string abnormal
            {
                get { return _abnormal; }
                set { _abnormal = value; }
            }
            private string _documentstatus;
            /// <summary>
            /// 单据是否完成
            /// </summary>
            public string documentstatus
            {
                get { return _documentstatus; }
                set { _documentstatus = value; }
            }
            private string _deliverycode;
            /// <summary>
            /// 焦炭送货单号
            /// </summary>
            public string deliverycode
            {
                get { return _deliverycode; }
                set { _deliverycode = value; }
            }
            private string _customers;
            /// <summary>
            /// 客户名称
            /// </summary>
            public string customers
            {
                get { return _customers; }
                set { _customers = value; }
            }
            private string _vehiclebrand;
            /// <summary>
            /// 车牌号
            /// </summary>
            public string vehiclebrand
            {
                get { return _vehiclebrand; }
                set { _vehiclebrand = value; }
            }
            private string _pk_org;
            /// <summary>
            /// 公司主键
            /// </summary>
            public string pk_org
            {
                get { return _pk_org; }
                set { _pk_org = value; }
            }
            private string _pk_group;
            /// <summary>
            /// 集团主键
            /// </summary>
            public string pk_group
            {
                get { return _pk_group; }
                set { _pk_group = value; }
            }
            private string _pk_org_v;
            /// <summary>
            /// 公司主键
            /// </summary>
            public string pk_org_v
            {
                get { return _pk_org_v; }
                set { _pk_org_v = value; }
            }
            private string _billtype;
            /// <summary>
            /// 称重类型   0采购空，1销售重，2采购毛重，3销售毛重，4采购皮重，5销售皮重
            /// </summary>
            public string billtype
            {
                get { return _billtype; }
                set { _billtype = value; }
            }
            /// <summary>
            /// Starts empty, so a first upload sends an empty billno; initNC sets it to the serial
            /// number only for records that were already uploaded.
            /// </summary>
            private string _billno = string.Empty;
            /// <summary>
            /// 修改时存储单据号
            /// </summary>
            public string billno
            {
                get { return _billno; }
                set { _billno = value; }
            }
            /// <summary>
            /// MakeNCWeighData always sends this as an empty string.
            /// </summary>
            private string _pkorg; public string pkorg
            {
                 get { return _pkorg; }
                 set { _pkorg = value; }
            }
             /// <summary>
             /// Filled with first_weighing_time, the same value as maketime.
             /// </summary>
             private string _dbilldate; public string dbilldate
            {
                 get { return _dbilldate; }
                 set { _dbilldate = value; }
            }
            private List<NCWeighItem> _items;
            /// <summary>
            /// 单据表体
            /// </summary>
            public List<NCWeighItem> items
            {
                get { return _items; }
                set { _items = value; }
            }
        }
        /// <summary>
        /// One line row per memo4 entry; the position suffix keeps bodybillno distinct within a
        /// record, and headbillno links the row to its header.
        /// </summary>
        public class NCWeighItem
        {
            private string _bodybillno;
            /// <summary>
            /// 唯一主键
            /// </summary>
            public string bodybillno
            {
                get { return _bodybillno; }
                set { _bodybillno = value; }
            }
            private string _headbillno;
            /// <summary>
            /// 称重流水号
            /// </summary>
            public string headbillno
            {
                get { return _headbillno; }
                set { _headbillno = value; }
            }
            private string _cmaterialoid;
            /// <summary>
            /// 物料主键
            /// </summary>
            public string cmaterialoid
            {
                get { return _cmaterialoid; }
                set { _cmaterialoid = value; }
            }
            private string _materialspec;
            /// <summary>
            /// 重点监控物料
            /// </summary>
            public string materialspec
            {
                get { return _materialspec; }
                set { _materialspec = value; }
            }
            private string _batchno;
            /// <summary>
            /// 期次编号
            /// </summary>
            public string batchno
            {
                get { return _batchno; }
                set { _batchno = value; }
            }
        }
    }
}
