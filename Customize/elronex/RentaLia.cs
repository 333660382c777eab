/*
 * Sends completed weighing tickets to an NC web service through a set of Customizer hooks. The
 * private constructor builds the SOAP client and passes the plan URL to DownloadData, and the
 * static Instance is the only object ever created. BeforeCarPlanMatch folds raw plan pound_type
 * codes into four groups. BeforeSaving blocks a finished ticket that has no memo13 contract
 * number. AfterSaved and ReUpload both go through UpLoadInfo, which builds the payload with
 * ConvertToJson, GetPoundValue and GetNCItem, posts it as insert or overload, and records the
 * result in the ticket's ZC status and is_upload flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
namespace Customize.elronex
{
    /// <summary>
    /// The key and name register this class as a customization; the attribute's handling is outside
    /// this file.
    /// </summary>
    [CustomizeKey("E8FF8111-C976-41E4-A895-74CDB9640AB8", "lanlavik")]
    public class RentaLia : Customizer
    {
        /// <summary>
        /// Stays null if ConvertApiToWebService fails. UpLoadInfo then throws on its call and logs
        /// that error instead of uploading.
        /// </summary>
        public ImportPONCDataPortTypeClient _ncClient;

        #region 实例
        private RentaLia()
        {
            // The client is built from whatever ApiNCWSDL holds when the constructor runs. Setting
            // ApiNCWSDL later, as FormSetting does, does not rebuild _ncClient.
            ConvertApiToWebService();
            // The plan download URL is likewise copied once here; changing RENRIZAApiCarPlan
            // later does not update DownloadData by itself.
            Weighing.DownloadData.Instance.CarPlanUrl = RENRIZAApiCarPlan;
        }
        /// <summary>
        /// 实例对象
        /// </summary>
        public static readonly RentaLia Instance = new RentaLia();

        /// <summary>
        /// 锁
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// Shared service used to read tickets by serial number, list pending uploads and write
        /// upload status.
        /// </summary>
        private readonly weight_informationBLL _weightInfoService = weight_informationBLL.Instance;

        #endregion

        #region 配置

        private string _OrgName = "A1";


        /// <summary>
        /// [配置]云客组织名称
        /// </summary>
        [Option("RENRIZAOrgName")]
        public string OrgName
        {
            get { return _OrgName; }
            set { _OrgName = value; }
        }


        private string _RENRIZAApiCarPlan = @"http://203.0.113.10:8083/api/GetArrivalOrder";


        /// <summary>
        /// [配置]旧客户端派车计划API地址
        /// </summary>
        [Option("RENRIZAApiCarPlan")]
        public string RENRIZAApiCarPlan
        {
            get { return _RENRIZAApiCarPlan; }
            set { _RENRIZAApiCarPlan = value; }
        }


        /// <summary>
        /// The [Option] key is the name under which this value is persisted. The matching property
        /// has a different name, ApiNCWSDL.
        /// </summary>
        private string _RENRIZAApiNCWSDL = @"http://api.nc.example:8273/nccloud/service/in?wsdl";


        /// <summary>
        /// [配置]宝思利NCWebService_WSDL地址
        /// </summary>
        [Option("RENRIZAApiNCWSDL")]
        public string ApiNCWSDL
        {
            get { return _RENRIZAApiNCWSDL; }
            set { _RENRIZAApiNCWSDL = value; }
        }

        private float _RENRIZAWeightErrorRanage = 3.0f;


        /// <summary>
        /// [配置]重量误差范围，计算时小于这个值为0
        /// </summary>
        [Option("RENRIZAWeightErrorRanage")]
        public float WeightErrorRanage
        {
            get { return _RENRIZAWeightErrorRanage; }
            set { _RENRIZAWeightErrorRanage = value; }
        }
        #endregion

        #region 计划
        /// <summary>
        /// Normalises the plan row in place. Codes 1 and 6 become 1, 2 and 7 become 2, 3 stays 3,
        /// and 4, 5, 8 and 11 become 4; for example, a plan with 7 is matched as 2.
        /// </summary>
        public override void BeforeCarPlanMatch(DataRow dtPlan)
        {
            try
            {
                var poundType = dtPlan["pound_type"]?.ToString().Trim();

                // A DBNull or blank pound_type yields an empty string here, so the row is left
                // untouched.
                if (!string.IsNullOrWhiteSpace(poundType))
                {
                    switch (poundType.ToInt32())
                    {
                        case 1://到厂称重
                        case 6://到厂称重
                            dtPlan["pound_type"] = 1;
                            break;
                        case 2://出厂称重
                        case 7://出厂称重
                            dtPlan["pound_type"] = 2;
                            break;
                        case 3://其他称重
                            dtPlan["pound_type"] = 3;
                            break;
                        case 4://重空（场内/外业务）
                        case 5://空重
                        case 8://重空
                        case 11://重空(场外业务)
                            dtPlan["pound_type"] = 4;
                            break;
                        // Any other code is only logged, and the row keeps its original value.
                        default:
                            LogHelper.Customize("无法判定当前数据的业务！");
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Customize("获取计划数据判定pound_type时遇到错误:" + ex.Message);
            }



        }
        #endregion

        #region 保存

        /// <summary>
        /// Applies only when data_status is "1" and car_serial is set. In that case memo13 must end
        /// up non-blank, or saving is cancelled with a spoken and written warning.
        /// </summary>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            // A default response is returned whenever the check does not apply or passes.
            CustomizeResponse response = new CustomizeResponse();
            Dictionary<string, object> dic = args.Dic;
            if (dic.ContainsKey("data_status"))
            {
                if (dic["data_status"]?.ToString() == "1")
                {
                    dic.TryGetValue("car_serial", out var planId);
                    if (!string.IsNullOrWhiteSpace(planId?.ToString()))
                    {
                        dic.TryGetValue("memo13", out var serails);
                        if (string.IsNullOrWhiteSpace(serails?.ToString()))
                        {
                            // Fallback when the save dictionary has no memo13: the stored ticket
                            // is loaded by serial_number, and its plan's memo13 is used. This path
                            // requires a serial_number key in the dictionary.
                            string carserial = _weightInfoService.GetModelByNo(dic["serial_number"].ToString()).car_serial;
                            serails = car_planBLL.Instance.Get(i => i.id == carserial)?.memo13;
                        }
                        if (!string.IsNullOrWhiteSpace(serails?.ToString()))
                        {
                            // The value found is written back, so the saved ticket carries the
                            // contract number even when it came from the plan.
                            dic["memo13"] = serails?.ToString();
                        }
                        else
                        {
                            response = new CustomizeResponse()
                            {
                                Cancel = true,
                                Voice = "错误，没有对应的合同编号，无法保存",
                                Notify = "错误，没有对应的合同编号，无法保存"
                            };
                        }

                    }

                }

            }

            return response;
        }


        /// <summary>
        /// Every successful save is uploaded at once; returning null leaves the save result to the
        /// caller.
        /// </summary>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            UpLoadInfo(serialNumber);
            return null;


        }
        #endregion

        #region 实现
        /// <summary>
        /// Retry pass: each serial number in the batch is uploaded in turn.
        /// </summary>
        public override void ReUpload()
        {
            // The arguments are passed through to the service, which decides which tickets are
            // pending; only the returned serial numbers are used here.
            var serialNumbers = _weightInfoService.GetZcUploadSerialNumbers(100, true, false);
            foreach (var serialNumber in serialNumbers)
            {

                // Each ticket has its own try block, so one failure does not stop the remaining
                // tickets.
                try
                {
                    UpLoadInfo(serialNumber);
                }
                catch (Exception ex)
                {
                    LogHelper.Error("订单:" + serialNumber + "," + ex.Message);
                }
            }
        }



        #region webService关联
        /// <summary>
        /// Creates the SOAP client over BasicHttpBinding for the ImportPONCDataPortType contract at
        /// ApiNCWSDL. Failures are logged and leave _ncClient unchanged.
        /// </summary>
        private void ConvertApiToWebService()
        {
            try
            {
                var url = ApiNCWSDL;
                //server address WebService地址

                var endPoint = WebServiceHelper.CreateServiceEndpoint(typeof(ImportPONCDataPortType),
                    url, WebServiceHelper.BindingTypes.BasicHttpBinding, null, null);

                //new一个webserviceClient服务
                _ncClient = new ImportPONCDataPortTypeClient(endPoint);
            }
            catch (Exception ex)
            {
                LogHelper.Customize("创建NC-Webservice客户端出现异常：" + ex.Message);
            }
        }


        /// <summary>
        /// 上传数据到webservice
        /// </summary>
        /// <param name="serialNumber">WeighingDb中weight_information的serialNumber（唯一）称重单号</param>
        internal void UpLoadInfo(string serialNumber)
        {

            // Compared with is_upload below: a ticket already marked as uploaded is sent again as
            // an "overload".
            var recodeflag = true;
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                try
                {
                    //依serialNumber 获取数据库该信息
                    var wEntity = _weightInfoService.GetModelByNo(serialNumber);

                    // A null ticket gives false here, and the complete-status check below then
                    // skips it.
                    var isOverload = wEntity?.is_upload == recodeflag;
                    //如果数据合法
                    if (wEntity is not null && wEntity.data_status == weight_statusEnum.complete)
                    {
                        // ConvertToJson rethrows conversion errors; the catch at the end of this
                        // method logs them, and no status is written.
                        var json = ConvertToJson(wEntity);

                        // The first successful send uses "insert". Later sends of the same ticket
                        // use "overload" and set billno to the ticket's serial number.
                        var operationTpe = isOverload ? "overload" : "insert";
                        if (isOverload)
                        {
                            json.billno = wEntity.serial_number;
                        }

                        var jsonText = Weighing.Json.ToJson(json);
                        var resultJson = _ncClient.insertWbriDgeWeighBill(jsonText, operationTpe);
                        LogHelper.Customize($"宝思利传给NC数据:operationTpe={operationTpe},{jsonText},返回结果={resultJson}");

                        var MsgOutPut = Weighing.Json.ToObject<Response>(resultJson);

                        if (MsgOutPut != null)
                        {
                            // The service's flag is accepted as "1" or "OK". Any other value is
                            // treated as a rejection.
                            if (MsgOutPut?.flag == "1" || MsgOutPut?.flag == "OK")
                            {

                                //上传成功之后，WeighingDB的status更新为1
                                _weightInfoService.UpdateZCStatus(serialNumber, 1, string.Empty);

                                // is_upload is set only after the first successful insert, which
                                // switches every later call for this ticket to "overload".
                                if (!isOverload)
                                {
                                    UpdateIsUploadFlag(serialNumber);
                                }
                                LogHelper.Customize("上传议云客前端成功，订单号：" + serialNumber);
                            }//上传业务WebService不成功，更新本地订单状态为上传失败

                            else
                            {
                                //订单状态更新为上传失败
                                _weightInfoService.UpdateZCStatus(serialNumber, 3, string.Empty);
                                LogHelper.Customize("上传议云客前端失败-1，订单号：" + serialNumber + "," + MsgOutPut?.msg);
                            }
                        }
                        else
                        {
                            // A response that does not deserialise to an object gets status 2,
                            // which is kept apart from status 3 for a rejected upload.
                            _weightInfoService.UpdateZCStatus(serialNumber, 2, string.Empty);
                            LogHelper.Customize("上传议云客前端失败-1，订单号：" + serialNumber + "," + MsgOutPut?.msg);
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("序列化或向NC上传数据出现错误:" + ex.Message);
                }
            }
        }

        /// <summary>
        /// WeighingDB转成宝思利接口数据
        /// </summary>
        /// <param name="wirEntity">重量记录信息</param>
        /// <returns></returns>
        private NcWeighData ConvertToJson(weight_informationEntity wirEntity)
        {
            // Stays null for a null ticket, and the method then returns null.
            NcWeighData ncWeighData = null;
            try
            {
                if (wirEntity is not null)
                {
                    // The ticket's car_serial is used as the plan id. A missing plan or pound_type
                    // gives null, which is passed through ToInt32 into GetPoundValue.
                    var ifPound = car_planBLL.Instance.Get(i => i.id == wirEntity.car_serial)?.pound_type?.Trim();
                    // A rising weight (the first reading lower than the second) counts as forward.
                    // For example, 12.0 then 30.5 gives true.
                    var isZZ = wirEntity.first_weight_value < wirEntity.second_weight_value;
                    var poundType = GetPoundValue(ifPound.ToInt32(), isZZ);
                    // Duplicate material codes are dropped while the first-seen order is kept:
                    // "A,B,A" becomes "A,B". A null memo1 gives an empty string.
                    var materials = string.Join(",", (wirEntity.memo1 ?? string.Empty).Split(',').Distinct());

                    //初始化对象写入字段
                    ncWeighData = new NcWeighData
                    {
                        srcvbillcode = wirEntity.serial_number,    // 传入单据编号：主键 
                        maketime = wirEntity.first_weighing_time,  // 开始称重时间 
                        dbilldate = wirEntity.first_weighing_time,
                        arrivaltime = wirEntity.first_weighing_time,
                        oneweighingtime = wirEntity.first_weighing_time,//第一次称重时间
                        tareweight = wirEntity.tare_weight?.ToString(),//传入皮重 string
                        twoweighingtime = wirEntity.tare_weight_time,//皮重称重时间
                        grossweight = wirEntity.gross_weight?.ToString(),//传入毛重 string
                        suttleweight = wirEntity.net_weight?.ToString(),//传入净重 string
                        deliverytime = wirEntity.second_weighing_time,//第二次称重时间
                        countweights = "0", //重车次数 写值为0
                        differentialweight = "0",//差异吨重 0
                        abnormal = "空重",//是否异常 写值为空重
                        documentstatus = "审核",//单据状态 写值为审核
                        deliverycode = materials,//货品编码字符串，每条货品编码中间用，分割
                        customers = wirEntity.memo14,//NC物料供应商
                        vehiclebrand = wirEntity.car_number,//车头号
                        pk_org = wirEntity.memo2,//NC物料库存组织
                        pk_group = "A2",//NC物料所属集团
                        pk_org_v = string.Empty,//NC 库存组织版本 pk
                        billtype = poundType.ToString(),//称重业务类型
                        pkorg = string.Empty//NC所属组织
                    };
                    // Types 2 to 5 choose which memo fields fill customers and pk_org. Other types
                    // keep memo14 and memo2 from the initializer.
                    switch (poundType)
                    {
                        case 2://入厂物料退货
                            ncWeighData.customers = wirEntity.memo15;
                            ncWeighData.pk_org = wirEntity.memo14;
                            break;
                        case 3://出厂物料退货
                            ncWeighData.customers = wirEntity.memo14;
                            ncWeighData.pk_org = wirEntity.memo15;
                            break;
                        case 4://库存调入
                            ncWeighData.customers = wirEntity.memo15;
                            ncWeighData.pk_org = wirEntity.memo2;
                            break;
                        case 5://库存调出
                            ncWeighData.customers = wirEntity.memo14;
                            ncWeighData.pk_org = wirEntity.memo2;
                            break;
                    }

                    // pk_org_v always mirrors the final pk_org, so it is set after the switch.
                    ncWeighData.pk_org_v = ncWeighData.pk_org;
                    ncWeighData.items = GetNCItem(wirEntity);
                }
            }
            catch (Exception e)
            {
                LogHelper.Customize("转成宝思利接口数据出现异常：" + e.Message);
                throw;
            }

            // Conversion errors are logged and rethrown, so nothing is uploaded for them.
            return ncWeighData;
        }

        /// <summary>
        /// 获取称重业务类型
        /// </summary>
        /// <param name="poundType">称重类型</param>
        /// <param name="isZZ">是否是正转</param>
        private int GetPoundValue(int poundType, bool isZZ)
        {
            // Codes without a case are logged and returned unchanged.
            var poundValue = poundType;
            try
            {
                switch (poundType)
                {
                    //到厂称重
                    case 1:
                        poundValue = 1;
                        break;
                    //出厂称重
                    case 2:
                        // Plan code 2 is sent as 0, so the value 2 in ConvertToJson can only come
                        // from code 3.
                        poundValue = 0;
                        break;
                    //其他称重
                    case 3:
                        // Only plan code 3 depends on direction. Forward gives 2 and reverse gives
                        // 3, and ConvertToJson uses these values to swap memo14 and memo15.
                        if (isZZ)
                        {
                            poundValue = 2; //调到货
                        }
                        else
                        {
                            poundValue = 3;//入厂物料退货
                        }
                        break;
                    //重空
                    case 4:
                        poundValue = 4;// 库存调入
                        break;
                    case 5:
                        poundValue = 5;//调出
                        break;
                    case 6:
                        poundValue = 6;// 增补到厂称重
                        break;
                    case 7:
                        poundValue = 7;//增补出厂称重
                        break;
                    case 8:
                        poundValue = 8;
                        break;
                    //空重
                    case 9:
                        poundValue = 9;
                        break;
                    default:
                        LogHelper.Customize($"无法确定称重类型:{poundType}");
                        break;
                }

                LogHelper.Customize($"poundType原值{poundType}，结果值{poundValue}, 是否正转:{isZZ}");
            }
            catch (Exception e)
            {
                LogHelper.Customize("获取称重协议类型值出错" + e.Message);
            }

            return poundValue;

        }

        /// <summary>
        /// 保存货品信息
        /// </summary>
        /// <param name="wirEntity">wEntity（重量记录称重信息）</param>
        /// <returns></returns>
        private List<NCWeighItem> GetNCItem(weight_informationEntity wirEntity)
        {
            // memo4 drives the loop; memo6 and memo7 are read at the same index, so each line's
            // fields depend on their position in every list.
            List<NCWeighItem> nCWagItem = new List<NCWeighItem>();
            try
            {
                //取出称重参数，使用逗号分隔的字段逐个处理
                var materialList = (wirEntity.memo4 ?? string.Empty).Split(',');
                var materialNameList = (wirEntity.memo5 ?? string.Empty).Split(',');
                var materialStandardList = (wirEntity.memo6 ?? string.Empty).Split(',');
                var batchNumberList = (wirEntity.memo7 ?? string.Empty).Split(',');

                // memo9 and memo10 must parse as floats. An empty or non-numeric entry throws; the
                // exception is passed on to the caller when memo4 holds item lines.
                var grossWeightList = (wirEntity.memo9 ?? string.Empty).Split(',').Select(float.Parse).ToArray();
                var tareWeightList = (wirEntity.memo10 ?? string.Empty).Split(',').Select(float.Parse).ToArray();

                //循环处理明细表
                for (int i = 0; i < materialList.Length; i++)
                {

                    var temp = new NCWeighItem();
                    // Line numbers start at 1. For example, ticket "X" with two materials gives
                    // "X_1" and "X_2".
                    temp.bodybillno = string.Format("{0}_{1}", wirEntity.serial_number, i + 1);//子订单号
                    temp.headbillno = wirEntity.serial_number;//订单号
                    temp.cmaterialoid = materialList[i];//物料编码
                    temp.materialspec = materialStandardList[i];//规格信息
                    temp.batchno = batchNumberList[i];//批次号

                    nCWagItem.Add(temp);
                }
            }
            catch (Exception e)
            {
                // On error the exception is logged and, when the ticket has item lines, rethrown,
                // so no partial list is returned.
                LogHelper.Error("创建nc货" + e.Message + "," + Json.ToJson(wirEntity));
                // A ticket with an empty memo4 swallows the error and returns whatever list was
                // built; otherwise the error propagates and no payload is built.
                if (!string.IsNullOrEmpty(wirEntity?.memo4)) throw;
            }
            return nCWagItem;
        }

        /// <summary>
        /// 更新上传到NC后返回成功标志
        /// </summary>
        /// <param name="serialNumber">序号</param>
        public void UpdateIsUploadFlag(string serialNumber)
        {
            // This flag is what UpLoadInfo reads as is_upload on later calls. A blank serial
            // number writes nothing.
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                //云客过磅+NC上传的SQL
                _weightInfoService.Execute(
                    "UPDATE weight_information SET is_upload = 1 WHERE serial_number = @0",
                    serialNumber);
            }

        }



        /// <summary>
        /// 检查车次上传单据内容是否有误（读数据库）
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private int CheckPost(weight_informationEntity entity)
        {
            int value = 0;
            if (entity is not null)
            {
                try
                {
                    switch (entity?.pound_type)
                    {
                        case "+"://到厂称重
                            value = 0;
                            break;
                        case "2"://出厂称重
                                 //入库分最后一次和第一次
                            value = 1;
                            break;
                        case "3"://其他称重
                            value = (entity?.gross_weight_time).ToDateTime() > (entity?.tare_weight_time).ToDateTime() ? 2 : 3;//正转倒转
                            break;
                        case "5"://其他称重
                            value = (entity?.gross_weight_time).ToDateTime() > (entity?.tare_weight_time).ToDateTime() ? 4 : 5;//正转倒转
                            break;
                        default: break;
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Error("检查车次上传单据内容出现异常:" + e.Message);
                }
            }
            return value;



        }
        #endregion
        #endregion



    }
}
