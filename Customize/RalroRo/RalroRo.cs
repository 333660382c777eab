/*
 * Sends finished weighing records to an external HTTP API and retries them in batches. ReUpload
 * resets error states at most every ten minutes, fetches pending serial numbers from
 * weight_informationBLL and passes each to UploadWeightData. UploadWeightData loads the record,
 * calls UploadPushWeighBill and stores status 1 on success or 2 on failure. UploadPushWeighBill
 * first makes sure the shared Token holds a usable code through VerifyToken, which calls GetToken
 * when the code is empty or expired. It then posts the record as JSON with that code in an
 * Access-Token header; addresses, credentials, organisation and source values come from
 * Option-bound properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.RalroRo
{
    [CustomizeKeyAttribute("0A654B73-AA0F-4F7E-B639-13F0DAA64C39", "示例家电公司")]
    public class RalroRo : Customizer
    {
        #region 初始化
        /// <summary>
        /// Turns on the Customizer reupload flag for every instance, including the shared one
        /// created below.
        /// </summary>
        public RalroRo()
        {
            this.ReuploadEnable = true;
        }
        #endregion
        #region 配置

        /// <summary>
        /// Created when the class is first used; its token cache and reset timer are shared by
        /// every caller of Instanse.
        /// </summary>
        private static RalroRo instanse = new RalroRo();
        /// <summary>
        /// RalroRo实例，单实例
        /// </summary>
        public static RalroRo Instanse
        {
            get { return instanse; }
        }
        /// <summary>
        /// Token and push URLs are ApiDomain and the path joined with no separator, so one of them
        /// must supply the slash, e.g. a domain without a trailing slash plus a path starting with
        /// '/'.
        /// </summary>
        string apiDomain;
        /// <summary> 接口域名</summary>
        [Option("GZMDApiDomain")]
        public string ApiDomain
        {
            set { apiDomain = value; }
            get { return apiDomain; }
        }

        string apiGetToken;
        /// <summary> 获取Token接口地址</summary>
        [Option("GZMDApiGetToken")]
        public string ApiGetToken
        {
            set { apiGetToken = value; }
            get { return apiGetToken; }
        }

        string apiPushWeighBill;
        /// <summary> 推送称重单据接口地址</summary>
        [Option("GZMDApiPushWeighBill")]
        public string ApiPushWeighBill
        {
            set { apiPushWeighBill = value; }
            get { return apiPushWeighBill; }
        }

        /// <summary> 接口用户名</summary>
        string user;
        /// <summary>
        /// User and Pwd go into the token request body as userName and pwd.
        /// </summary>
        [Option("GZMDUser")]
        public string User
        {
            set { user = value; }
            get { return user; }
        }
        /// <summary> 接口密码</summary>
        string pwd;
        [Option("GZMDPwd")]
        public string Pwd
        {
            set { pwd = value; }
            get { return pwd; }
        }
        /// <summary>
        /// Sent unchanged as src_system in every pushed bill.
        /// </summary>
        string srcSystem;

        /// <summary> 系统来源</summary>
        [Option("SrcSystem")]
        public string SrcSystem
        {
            set { srcSystem = value; }
            get { return srcSystem; }
        }

        /// <summary>
        /// Copied into every bill's invOrgId; if never configured it sends null, not
        /// PushWeighBill's default of "0", because the initializer always assigns it.
        /// </summary>
        string invOrgIdValue;

        /// <summary> 库存组织</summary>
        [Option("invOrgId")]
        public string invOrgId
        {
            set { invOrgIdValue = value; }
            get { return invOrgIdValue; }
        }
        #endregion

        #region 补发

        readonly weight_informationBLL bll = weight_informationBLL.Instance;
        /// <summary>
        /// Starts at construction, so the first error reset happens no earlier than ten minutes
        /// after the instance is created.
        /// </summary>
        DateTime lastCheckZcStateTime = DateTime.Now;
        public override void ReUpload()
        {
            // The reset runs before the fetch, so any records it changes are already changed when
            // the list is read.
            CheckZcStateTimeOut();
            var list = bll.GetZcUploadSerialNumbers(100, true,false);
            // A null list means nothing is sent this round.
            if (list != null)
            {
                foreach (var sn in list)
                {
                    // Each record has its own try, so an exception from loading or status-updating
                    // one record is logged and the loop moves on to the next.
                    try
                    {
                        UploadWeightData(sn);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("重传(UploadWeightDatas)单据(" + sn + ")异常:" + ex.Message);
                    }
                }
            }
           
        }
        
        /// <summary>
        /// 获取Token
        /// </summary>
        public string GetToken()
        {

            // Stays null when ApiDomain or ApiGetToken is blank, the reply does not parse, or
            // anything throws, including a reply whose Data is null.
            string token=null;
            try
            {
                if (!string.IsNullOrWhiteSpace(this.ApiDomain) && !string.IsNullOrWhiteSpace(this.ApiGetToken))
                {
                    string url = this.ApiDomain + this.ApiGetToken;

                    string json = Json.ToJson(new Dictionary<string, string>
                    {
                        { "userName",User},
                        { "pwd",Pwd },
                    });

                    var data= HttpHelper.PostText(url, json, contentType: "application/json");
                    // Only the reply length is logged, so the token text does not reach the log.
                    LogHelper.Customize("获取Token:" + (string.IsNullOrEmpty(data) ? "空" : "已返回" + data.Length + "字符"));

                    var response = Json.ToObject<Response>(data);
                    if (response != null)
                    {
                        token = response.Data.Token;
                        // Code is set after ExpireTime, and its setter moves ExpireTime to 29
                        // minutes from now whenever the code changes, so a new token's server
                        // expiry is replaced: e.g. Expired two hours ahead becomes now plus 29
                        // minutes; only a repeated identical token keeps the server value.
                        this.token.ExpireTime = response.Data.Expired;
                        this.token.Code = response.Data.Token;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("getToken异常:" + ex.Message);

            }
            return token;
        }
        #endregion

        #region 推送称重单
        /// <summary>
        /// 推送称重单
        /// </summary>
        public bool UploadPushWeighBill(weight_informationEntity wi)
        {
            var utcStartDateTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            bool result = false;
            try
            {
                // VerifyToken may itself fetch a new token; if that fails, nothing is posted and
                // false is returned.
                if (!string.IsNullOrWhiteSpace(this.ApiDomain) && !string.IsNullOrWhiteSpace(this.ApiPushWeighBill) && VerifyToken())
                {
                    LogHelper.Customize(wi.serial_number + "签发流水号");
                    string url = this.ApiDomain + this.ApiPushWeighBill;

                    // Null weights and print counts stay null instead of "0"; the memo2 cast
                    // throws InvalidCastException when wi is not a MemoModel, and the catch below
                    // then returns false.
                    PushWeighBill req = new PushWeighBill()
                    {
                        serialNo = wi.serial_number,
                        invOrgId= this.invOrgId,
                        weightType = wi.pound_type,
                        grossWeight = wi.gross_weight?.ToString(),
                        tareWeight = wi.tare_weight?.ToString(),
                        netWeight = wi.net_weight?.ToString(),
                        actualWeight = wi.actual_weight?.ToString(),
                        plateNo = wi.car_number,
                        transportUnit = ((MemoModel)wi).memo2,
                        forwardingUnit = wi.consigner,
                        consigneeUnit = wi.consignee,
                        grossMan = wi.gross_weighman,
                        tareMan = wi.tare_weighman,
                        grossTime = wi.gross_weight_time,
                        tareTime = wi.tare_weight_time,
                        firstTime = wi.first_weighing_time,
                        secondTime = wi.second_weighing_time,
                        updateTime = wi.update_time,
                        printNum = wi.times_of_prints?.ToString(),
                        isCancle = "0",
                        remark = wi.remarks,
                        goodsName = wi.variety,
                        goodsSpec = wi.specification,
                        weightUnit = wi.unit1,
                        src_system = SrcSystem
                    };
                    // Only an exact "无效" status marks the bill cancelled; every other status sends
                    // "0".
                    if (wi.data_status == "无效")
                    {
                        req.isCancle = "1";
                    }


                    string json = Json.ToJson(req);
                    LogHelper.Customize("推送称重单:" + wi.serial_number + " JsonData:" + json);


                    Dictionary<string, string> headers = new Dictionary<string, string>();
                    // Uses the code cached in token, which VerifyToken has just checked or
                    // refreshed.
                    headers["Access-Token"] = "Bearer " + token.Code;
                    var data = HttpHelper.PostText(url, json, contentType: "application/json", headers: headers);
                    LogHelper.Customize("推送称重单:" + wi.serial_number + " Return:" + data);


                    var response = Json.ToObject<Response>(data);
                    // Success needs a reply that parses to a Response with IsError false; anything
                    // else, including an exception, leaves false.
                    if (response != null && !response.IsError)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("补发称重单-失败:" + wi.serial_number + "异常:" + ex.Message);
            }
            return result;
        }
        #endregion






        #region 上传称重单据
        /// <summary>
        /// 上传称重单据
        /// </summary>
        /// <param name="sn"></param>
        public void UploadWeightData(string sn)
        {
            
            // Status 1 marks an accepted upload and 2 a failed one; both are written through
            // UpdateZCStatus with an empty message.
            var wi = bll.Get(w => w.serial_number == sn);
            if (UploadPushWeighBill(wi))
            {
                bll.UpdateZCStatus(sn, 1, string.Empty);
                LogHelper.Customize("补发称重单-成功:" + sn);
            }
            else
            {
                bll.UpdateZCStatus(sn, 2, string.Empty);
                LogHelper.Customize("补发称重单-失败:" + sn + ",因为上传API没有返回可用数据(code看返回值data)");
            }
        }


        void CheckZcStateTimeOut()
        {
            // Throttled by time only: with the last reset at 10:00, a call at 10:05 does nothing
            // and one at 10:11 resets and moves the mark to 10:11.
            if (DateTime.Now > lastCheckZcStateTime.AddMinutes(10))
            {
                lastCheckZcStateTime = DateTime.Now;
                int count = bll.ResetErrorZcUploadState();
                LogHelper.Trace($"重置补发单据上传{count}");
            }

        }
        #endregion

        #region 请求头Token获取处理
        /// <summary>
        /// 请求头Token
        /// </summary>
        Token token = new Token();
        /// <summary>
        /// 验证token
        /// </summary>
        bool VerifyToken()
        {
            bool state = false;
            // Refreshes when the code is blank or ExpireTime has passed; GetToken already stores
            // the new code, so this assignment repeats it and the setter leaves the expiry alone,
            // while a failed fetch stores null.
            if (string.IsNullOrWhiteSpace(this.token.Code) || this.token.ExpireTime < DateTime.Now)
            {
                this.token.Code = GetToken();
                state = !string.IsNullOrWhiteSpace(this.token.Code);
            }
            else
            {
                state = true;
            }

            return state;
        }
        #endregion
        #region API相关实体类定义
        /// <summary>
        /// Serialized as the push request body, so property names are the wire field names; every
        /// value is a string, including weights, times and counts.
        /// </summary>
        public class PushWeighBill
        {
            public string serialNo { get; set; }
            public string invOrgId { get; set; }="0";
            public string weightType { get; set; }
            public string grossWeight { get; set; }
            public string tareWeight { get; set; }
            public string netWeight { get; set; }
            public string actualWeight { get; set; }
            public string plateNo { get; set; }
            public string transportUnit { get; set; }
            public string forwardingUnit { get; set; }
            public string consigneeUnit { get; set; }
            public string grossMan { get; set; }
            public string tareMan { get; set; }
            public string grossTime { get; set; }
            public string tareTime { get; set; }
            public string firstTime { get; set; }
            public string secondTime { get; set; }
            public string updateTime { get; set; }
            public string printNum { get; set; }
            public string isCancle { get; set; }
            public string remark { get; set; }
            public string goodsName { get; set; }
            public string goodsSpec { get; set; }
            public string weightUnit { get; set; }
            public string src_system { get; set; }
        }

        /// <summary>
        /// Shape of both the token reply and the push reply; only the token path reads Data.
        /// </summary>
        public class Response
        {
            public bool IsError { get; set; }
            public string Message { get; set; }
            public int ErrorCode { get; set; }

            public ResponseArray Data { get; set; }
        }

        public class ResponseArray
        {
            public DateTime Expired { get; set; }
            public string Token { get; set; }

            public string TokenType { get; set; }
        }

        /// <summary>
        /// Cached bearer code with a local expiry; ExpireTime starts 29 minutes after construction,
        /// but a null Code makes VerifyToken fetch anyway.
        /// </summary>
        public class Token
        {
            private string code;
            public string Code
            {
                get { return this.code; }
                set
                {
                    // Assigning the same value keeps the current expiry; any different value,
                    // including null, restarts the 29-minute window.
                    if(value != this.code)
                    {
                        this.code = value;
                        this.ExpireTime = DateTime.Now.AddMinutes(29);
                    }
                }
            }
            public DateTime ExpireTime { get; set; } = DateTime.Now.AddMinutes(29);
        }
        #endregion
    }

    #region 测试函数
    /// <summary>
    /// Static sample message strings held for tests; the class has no logic of its own.
    /// </summary>
    public static class UnitTest
    {

        public static string ScanCardNo1 = "~P41310{\"cardType\":1,\"cardNumber\":\"UT-ScanCardNo1\",\"tracePage\":\"1\",\"boundType\":\"1\",\"stationNumber\":\"1\"}##";
        public static string ScanCardNo2 = "~P41310{\"cardType\":1,\"cardNumber\":\"UT-ScanCardNo2\",\"tracePage\":\"1\",\"boundType\":\"1\",\"stationNumber\":\"1\"}##";
        public static string ScanCardNo3 = "~P41310{\"cardType\":1,\"cardNumber\":\"UT-ScanCardNo3\",\"tracePage\":\"1\",\"boundType\":\"1\",\"stationNumber\":\"1\"}##";
        public static string ScanCardNo4 = "~P41310{\"cardType\":1,\"cardNumber\":\"UT-ScanCardNo4\",\"tracePage\":\"1\",\"boundType\":\"1\",\"stationNumber\":\"1\"}##";
        public static string SecuritySwipe1 = "~P52311-P31310-0010,0010,0010-11405508530,11405508530##";
        public static string DriverSwipe1 = "~P52311-P31310-0010,0010,0010-11405508530,11405508530##";
        public static string error = "~12000001-P52301-000,A11320308014##";
        public static string GetWeight1 = "~11000001-P53412-000,000000777,1000,0,1661342416,A11320308014,800,2023-03-26 15:40:00##";
        public static string GetWeight2 = "~11000001-P53412-000,000000777,0,0,1661342416,A11320308014,0,2023-03-26 15:40:00##";

    }
    #endregion

}
