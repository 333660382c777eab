/*
 * Pushes finished weighing records from the local weight store to a remote HTTP service, and sends
 * reweigh requests for records flagged for that. ReUpload drives each pass. It first runs the
 * store's error-state reset, at most once every ten minutes, then gets one access token and hands
 * each pending record to UploadWeighInfo or ReWeigh by its data status. All requests share the
 * single Token held in currentToken. GetTokenWithLog refills it when it is blank or past its
 * one-hour lifetime, and UploadWeighInfo clears it when the service answers with an empty body.
 * Each send writes Succeed, Error or Fail back to the record's upload status.
 */
using System;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.DorleRix
{
    [CustomizeKey("0C741A99-17D6-4F39-9529-F30A3D7DBDD5", "客户乙")]
    public class DorleRix : CustomizerBase
    {
        /// <summary>
        /// Singleton slot filled lazily by Instance and cleared by Dispose. The next Instance
        /// access after disposal builds a fresh object with the field defaults below.
        /// </summary>
        private static DorleRix instance;
        /// <summary>
        /// The one token shared by every request. GetTokenWithLog returns this same object, so
        /// refreshing it there is what puts the code into the header that UploadWeighInfo and
        /// ReWeigh send.
        /// </summary>
        private readonly Token currentToken = new Token();
        private weight_informationBLL weightInfoBll = weight_informationBLL.Instance;
        private OrderInfoViewBLL orderInfoBll = OrderInfoViewBLL.Instance;
        /// <summary>
        /// Base address that every endpoint path below is appended to. It can be replaced through
        /// the ApiDomain option.
        /// </summary>
        private string apiDomain = "http://203.0.113.10:9001";
        /// <summary>
        /// Appended directly after the token path, which ends in "clientId=", to form the login
        /// query.
        /// </summary>
        private string apiClientId = "YOUR_CLIENT_ID";

        private DorleRix()
        {
        }

        private static readonly object instanceLock = new object();

        public static DorleRix Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both saw null from each creating one.
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            instance = new DorleRix();
                        }
                    }
                }
                return instance;
            }
        }


        #region 配置选项

        [Option("HBJCApiDomain")]
        public string ApiDomain
        {
            set { apiDomain = value; }
            get { return apiDomain; }
        }

        [Option("HBJCApiClientId")]
        public string ApiClientId
        {
            set { apiClientId = value; }
            get { return apiClientId; }
        }

        #endregion 配置选项

        #region 接口地址

        [Option("HBJCApiGetToken")]
        public string ApiGetToken
        {
            // The path already ends with the query key, so GetTokenWithLog only concatenates
            // domain, this path and the client ID.
            get { return "/yisouweb/api/user/schematicLogin?clientId="; }
        }

        public string ApiUploadWeighInfo
        {
            get { return "/yisouweb/api/weighingintegration/synchroweighingmaterialData"; }
        }

        public string ApiReWeigh
        {
            // The record's serial number is appended after "serialNumber=", followed by a
            // plannumber parameter built in ReWeigh.
            get { return "/yisouweb/api/weighingintegration/synchroweighingmaterialAfresh?serialNumber="; }
        }
        #endregion 接口地址

        /// <summary>
        /// 重传
        /// </summary>
        public override void ReUpload()
        {
            // Runs before the serial numbers are fetched, so records whose state it resets are
            // picked up in this same pass.
            ResetState();
            var serial_numbers = weightInfoBll.GetZcUploadSerialNumbers(100);
            //获取通行令牌
            var token = GetTokenWithLog();

            // One token is requested for the whole batch. If none can be obtained, nothing is sent
            // and the records keep their current status until a later pass.
            if (!token.IsValid)
            {
                TraceLog(Resources.CP174);
                return;
            }
            foreach (var serial_number in serial_numbers)
            {
                // Each record has its own try, so a failing lookup or send is logged and the loop
                // moves on to the next serial number.
                try
                {
                    var model = weightInfoBll.GetModelByNo(serial_number);
                    // Status 1 is a normal upload and status 3 a reweigh request. Records with any
                    // other status are read but left untouched.
                    if (model.data_status == ZcStatus.data_status_1.ToString())//重传
                    {
                        UploadWeighInfo(model);
                    }
                    else if (model.data_status == ZcStatus.data_status_3.ToString())//请求重称
                    {
                        ReWeigh(model);
                    }
                }
                catch (Exception ex)
                {
                    ErrorLog(Resources.CP185 + ex.Message);
                }
            }
        }

        /// <summary>
        /// Throttles the store's error-state reset with the inherited LastReUploadTime. For
        /// example, with the last reset at 10:00, calls at 10:05 do nothing, and the first call
        /// after 10:10 resets again and moves the mark.
        /// </summary>
        private void ResetState()
        {
            //超过10分钟的上传和重称记录一次
            if (DateTime.Now > LastReUploadTime.AddMinutes(10))
            {
                LastReUploadTime = DateTime.Now;
                //十分钟以内的失败记录会重传
                var row = weightInfoBll.ResetErrorZcUploadState();
                // Logs how many rows the reset touched.
                TraceLog(string.Format(Resources.CP195, row));
            }
        }
        public override void Dispose()
        {
            // Clearing the static slot makes Instance hand out a new object on its next access.
            instance = null;
            base.Dispose();
        }

        /// <summary>
        /// 获取令牌
        /// </summary>
        /// <returns></returns>
        internal Token GetTokenWithLog()
        {
            // Returns currentToken itself, so a still-valid token costs no request. When a new
            // code is fetched, assigning Code also pushes ExpireTime one hour ahead.
            var token = currentToken;
            if (!token.IsValid)
            {
                TraceLog(Resources.CP178);
                // All three parts of the login URL must be non-blank. Otherwise a message is
                // logged and the still-invalid token is returned, which makes ReUpload stop.
                if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiGetToken) && !string.IsNullOrWhiteSpace(ApiClientId))
                {
                    string url = ApiDomain + ApiGetToken + ApiClientId;
                    var response = HttpHelper.Get(url);
                    // The token is the reply's data field as text. A reply that does not parse,
                    // lacks data or carries a blank value leaves the token unchanged, and the URL
                    // and raw response are logged.
                    var result = JsonExt.DeserializeObject<ErpResponse>(response)?.data?.ToString();
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        token.Code = result;
                        // Only a masked prefix of the code reaches the log, together with the new
                        // expiry time.
                        TraceLog(string.Format(Resources.CP167, MaskToken(result), token.ExpireTime));
                    }
                    else
                    {
                        TraceLog(Resources.CP169 + url + Resources.CP168 + response);
                    }
                }
                else
                {
                    TraceLog(Resources.CP166);
                }
            }

            return token;
        }

        /// <summary>
        /// Hides all but a prefix of a secret for logging. "abcdefgh" becomes "abcd****", while
        /// null, empty or anything of four characters or fewer becomes just "****", so a short
        /// token is never shown in full.
        /// </summary>
        private static string MaskToken(string value)
        {
            if (string.IsNullOrEmpty(value) || value.Length <= 4)
            {
                return "****";
            }
            return value.Substring(0, 4) + "****";
        }

        /// <summary>
        /// Sends one record with data status 1 as a JSON WeighRecord, with the shared token in the
        /// hbjcxt_token header, and records the outcome in the record's upload status. Null records
        /// and any other status are ignored. Any exception is caught and logged together with the
        /// serialized record.
        /// </summary>
        public void UploadWeighInfo(weight_informationEntity wi)
        {
            try
            {
                if (wi?.data_status == ZcStatus.data_status_1.ToString())
                {
                    // A record already flagged as uploaded is marked Succeed without another
                    // request, so repeated passes do not send it twice.
                    if (wi.is_upload == true)
                    {
                        weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Succeed);
                        TraceLog(wi.serial_number + Resources.CP175);
                        return;
                    }
                    TraceLog(Resources.CP186 + wi?.serial_number + Resources.CP170);
                    // Tare and net weight are required for the payload. A record missing either is
                    // marked Error and not sent.
                    if (!wi.tare_weight.HasValue || !wi.net_weight.HasValue)
                    {
                        //称上的基本信息不完整
                        weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Error);
                        TraceLog(Resources.CP185 + JsonExt.SerializeObject(wi) + Resources.CP182);
                        return;
                    }
                    var sn = wi?.order_serial;
                    // The order serial links the record to its order. Without it the plan and item
                    // fields can't be filled, so the record is marked Error and not sent.
                    if (string.IsNullOrWhiteSpace(sn))
                    {
                        TraceLog(Resources.CP172 + wi.serial_number + Resources.CP193 + sn + Resources.CP187 + JsonExt.SerializeObject(wi, true));
                        weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Error);
                        return;
                    }
                    // The order lookup may return null. The record is still sent, with plan
                    // number, item OID and plan OID left null.
                    var model = orderInfoBll.GetOrderById(sn);
                    TraceLog(Resources.CP177 + (model == null ? null : JsonExt.SerializeObject(model)));

                    // Maps scale fields to the service's field names. A missing deduction weight
                    // is sent as 0, and VenName keeps its empty-string default.
                    var record = new WeighRecord()
                    {
                        WeighInCode = wi.serial_number,
                        SYS_Create = wi.first_weighing_time,
                        TruckNum = wi.car_number,
                        GrossNum = wi.gross_weight.Value,
                        GrossDt = wi.gross_weight_time,
                        TareNum = wi.tare_weight.Value,
                        TareDt = wi.tare_weight_time,
                        Netweight = wi.net_weight.Value,
                        DeductNum = wi?.deduction_weight ?? 0,
                        Plannumber = model?.plan_number,
                        InventoryOID = model?.variety_oid,
                        PurchasePlanOID = model?.order_oid,
                    };
                    var requestJson = JsonExt.SerializeObject(record);
                    var response =
                        HttpHelper.PostText(ApiDomain + ApiUploadWeighInfo, requestJson, HttpContentType.app_json,
                            new System.Collections.Generic.Dictionary<string, string>() { { "hbjcxt_token",currentToken.Code} });//带上授权码

                    // An empty reply is taken as an expired or rejected token. Clearing Code makes
                    // IsValid false, so the next GetTokenWithLog fetches a new one; this record's
                    // status is still decided below from the parsed reply.
                    if (string.IsNullOrWhiteSpace(response))
                    {
                        //授权码过期或错误
                        currentToken.Code = string.Empty;
                    }
                    var result = JsonExt.DeserializeObject<ErpResponse>(response);
                    TraceLog(Resources.CP177 + requestJson + Resources.CP169 + response);
                    // An unparseable reply marks Fail. Code 1 marks Succeed and sets the uploaded
                    // flag checked at the top. Any other code, including the default -1 when the
                    // field is absent, marks Error.
                    if (result != null)
                    {
                        if (result?.code == 1)
                        {
                            weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Succeed);
                            weightInfoBll.UpdateIsUploadFlag(wi.serial_number);
                            TraceLog(Resources.CP177 + wi.serial_number + Resources.CP171);
                        }
                        else
                        {
                            weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Error);
                            TraceLog(Resources.CP177 + wi.serial_number + Resources.CP166 + result?.message);
                        }
                    }
                    else
                    {
                        weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Fail);
                        TraceLog(Resources.CP177 + wi.serial_number + Resources.CP166 + result?.message);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog(Resources.CP183 + ex.Message + Resources.CP187 + (wi == null ? null : JsonExt.SerializeObject(wi)));
            }
        }

        /// <summary>
        /// Asks the service to reweigh one record with data status 3 by posting the whole entity,
        /// with serial number and plan number in the query string. It maps replies to Succeed,
        /// Error or Fail as UploadWeighInfo does. Unlike the upload, success does not set the
        /// uploaded flag and an empty reply does not clear the token. Exceptions go to the trace
        /// log.
        /// </summary>
        public void ReWeigh(weight_informationEntity wi)
        {
            try
            {
                if (wi != null && wi.data_status == ZcStatus.data_status_3.ToString())
                {
                    //重称
                    var sn = wi?.order_serial;
                    // Same rule as the upload: without an order serial the record is marked Error
                    // and no request is made.
                    if (string.IsNullOrWhiteSpace(sn))
                    {
                        weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Error); TraceLog(Resources.CP172 + wi.serial_number + Resources.CP193 + sn + Resources.CP187 + JsonExt.SerializeObject(wi, true));
                        return;
                    }
                    var model = orderInfoBll.GetOrderById(sn);
                    var plansn = model?.plan_number;
                    TraceLog(Resources.CP177 + (model == null ? null : JsonExt.SerializeObject(model)));
                    // If the order is missing, plansn is null and the plannumber parameter is sent
                    // empty.
                    var url = ApiDomain + ApiReWeigh + wi.serial_number + @"&plannumber=" + plansn;
                    var requestJson = JsonExt.SerializeObject(wi);
                    var headers = new System.Collections.Generic.Dictionary<string, string>() { { "hbjcxt_token", currentToken.Code } };//带上授权码

                    // Reuses whatever code currentToken holds, as checked once by ReUpload before
                    // the loop.
                    var response = HttpHelper.PostText(url, requestJson, HttpContentType.app_json, headers);
                    TraceLog(Resources.CP192 + wi.serial_number + @"&plannumber=" + plansn + Resources.CP169 + response);
                    var result = JsonExt.DeserializeObject<ErpResponse>(response);
                    if (result != null)
                    {
                        if (result?.code == 1)
                        {
                            weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Succeed);
                            TraceLog(Resources.CP189 + wi.serial_number + Resources.CP171);
                        }
                        else
                        {
                            weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Error);
                            TraceLog(Resources.CP189 + wi.serial_number + Resources.CP166 + response);
                        }
                    }
                    else
                    {
                        weightInfoBll.UpdateZCStatus(wi.serial_number, (int)ZCStatus.Fail);
                        TraceLog(Resources.CP189 + wi.serial_number + Resources.CP166 + response);
                    }
                }
            }
            catch (Exception ex)
            {
                TraceLog(Resources.CP190 + ex.Message);
            }
        }

        /// <summary>
        /// 令牌
        /// </summary>
        public class Token
        {
            private string code;

            /// <summary>
            /// CODE值
            /// </summary>
            public string Code
            {
                get => code;
                // Every assignment, including clearing to empty, restarts the one-hour lifetime
                // from now. Clearing still invalidates the token, because IsValid also needs a
                // non-blank code.
                set
                {
                    code = value;
                    //一小时过期
                    ExpireTime = DateTime.Now.AddHours(1);
                }
            }

            /// <summary>
            /// Starts one hour after construction, but a new token has no code, so it stays invalid
            /// until Code is assigned.
            /// </summary>
            private DateTime expireTime = DateTime.Now.AddHours(1);

            /// <summary>
            /// Code码有效期
            /// </summary>
            public DateTime ExpireTime
            {
                get { return expireTime; }
                set { expireTime = value; }
            }
            /// <summary>
            /// 令牌是否有效
            /// </summary>
            public bool IsValid => !string.IsNullOrWhiteSpace(code) && DateTime.Now < ExpireTime;
        }
        public class ErpResponse
        {
            /// <summary>
            /// Defaults to -1, so a reply that omits code is never read as the success value 1.
            /// </summary>
            public int code { get; set; } = -1;
            public string message { get; set; }
            public object data { get; set; }
        }
        /// <summary>
        /// 称重入库信息
        /// </summary>
        public class WeighRecord
        {
            /// <summary>
            /// 称重系统单据编码
            /// </summary>
            public string WeighInCode { get; set; }

            /// <summary>
            /// 系统称重及称重将作为单据录入时间填写
            /// </summary>
            public string SYS_Create { get; set; }

            /// <summary>
            /// 车牌号
            /// </summary>
            public string TruckNum { get; set; }

            /// <summary>
            /// 存货ID,必输
            ///  采购计划所采购的存货ID,需对接方开发接口根据采购计划ID带出采购计划使用的存货
            /// </summary>
            public string InventoryOID { get; set; }

            /// <summary>
            /// 供应商,必输， 采购计划所对应的供应商 用于显示, 必传
            /// </summary>
            public string VenName { get; set; } = string.Empty;

            /// <summary>
            /// 采购计划单号 必输 
            /// 系统采购计划单号，存货编码的前提条件。
            /// </summary>
            public string Plannumber { get; set; }

            /// <summary>
            /// 采购计划主KEY
            /// </summary>
            public string PurchasePlanOID { get; set; }

            /// <summary>
            /// 毛重数量,必输
            /// </summary>
            public decimal GrossNum { get; set; }

            /// <summary>
            /// 毛重日期
            /// </summary>
            public string GrossDt { get; set; }

            /// <summary>
            /// 皮重数量,必输
            /// </summary>
            public decimal TareNum { get; set; }

            /// <summary>
            /// 皮重日期
            /// </summary>
            public string TareDt { get; set; }

            /// <summary>
            /// 扣杂
            /// </summary>
            public decimal DeductNum { get; set; }

            /// <summary>
            /// 净重
            /// </summary>
            public decimal Netweight { get; set; }
        }
    }
}
