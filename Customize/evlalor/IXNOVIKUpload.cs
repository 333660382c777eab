/*
 * Registers a station with a remote overload-control platform and uploads weighing tickets to it,
 * using JSON HTTP POSTs to the configured base URL plus an API name. Settings come in through the
 * Option properties. A login token is fetched with the configured user ID and password, cached in
 * the shared Token object, reused until it expires and sent in a "token" header. UploadWeightData
 * and UploadByHand both load a ticket by serial number and pass it to UploadPushWeighBill, which
 * maps the ticket's fields, memo columns and head photo into a WeightData body. They then store
 * state 1 on success or 2 on failure under the customize key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using Color = System.Drawing.Color;
using Image = Weighing.KDImage;

namespace Customize.evlalor
{
    /// <summary>
    /// The key declared in this attribute is read back at run time by CustomizeKey and used to tag
    /// every upload state this class writes.
    /// </summary>
    [CustomizeKeyAttribute("1504ec6c-824b-4c8a-a2ea-c5e85a2fe96b", "惠誉建材治超上传")]
    public class IXNOVIKUpload : Customizer
    {
        /// <summary>
        /// Reads the CustomizeKeyAttribute from the runtime type each time it is used, and yields
        /// null if the attribute is absent.
        /// </summary>
        private string CustomizeKey => ((CustomizeKeyAttribute)Attribute.GetCustomAttribute(GetType(), typeof(CustomizeKeyAttribute)))?.Key;
        #region 配置项

        /// <summary>
        /// Each API name below is appended to this value with no separator, so the base URL must
        /// end with a slash; for example, base plus "addweigh" forms the weighing endpoint.
        /// </summary>
        string hyJCZCURL = "http://zc-platform.example:8080/";
        [Option("HYJCZCURL")]
        public string HYJCZCURL { get => hyJCZCURL; set => hyJCZCURL = value; }

        string ixnoVikTokenAPI = "loginByInner";
        [Option("IXNOVIKTokenAPI")]
        public string IXNOVIKTokenAPI { get => ixnoVikTokenAPI; set => ixnoVikTokenAPI = value; }

        string ixnoVikBaseAPI = "addFactorystation";
        [Option("IXNOVIKBaseAPI")]
        public string IXNOVIKBaseAPI { get => ixnoVikBaseAPI; set => ixnoVikBaseAPI = value; }

        string ixnoVikWeightAPI = "addweigh";
        [Option("IXNOVIKWeightAPI")]
        public string IXNOVIKWeightAPI { get => ixnoVikWeightAPI; set => ixnoVikWeightAPI = value; }

        [Option("IXNOVIKUploadFlag")]
        public bool IXNOVIKUploadFlag { get => ixnoVikUploadFlag; set => ixnoVikUploadFlag = value; }
        bool ixnoVikUploadFlag = false;

        [Option("IXNOVIKReUploadFlag")]
        public bool IXNOVIKReUploadFlag { get => ixnoVikReUploadFlag; set => ixnoVikReUploadFlag = value; }
        bool ixnoVikReUploadFlag = false;

        /// <summary>
        /// Both the user ID and the password must be non-blank, or GetToken sends nothing and
        /// returns null, which makes IsValid return false.
        /// </summary>
        string ixnoVikUserID = "";
        [Option("IXNOVIKUserID")]
        public string IXNOVIKUserID { get => ixnoVikUserID; set => ixnoVikUserID = value; }

        string ixnoVikPassword = "";
        [Option("IXNOVIKPassword")]
        public string IXNOVIKPassword { get => ixnoVikPassword; set => ixnoVikPassword = value; }

        string hyJCZCstationname;
        [Option("IXNOVIKStationname")]
        public string HYJCZCstationname { get => hyJCZCstationname; set => hyJCZCstationname = value; }

        /// <summary>
        /// Required by both UpLoadBase and UploadPushWeighBill; with "001" appended it also forms
        /// stationcode, so a credit code "ABC" gives "ABC001".
        /// </summary>
        string ixnoVikSocialcreditcode;
        [Option("IXNOVIKSocialcreditcode")]
        public string IXNOVIKSocialcreditcode { get => ixnoVikSocialcreditcode; set => ixnoVikSocialcreditcode = value; }

        string ixnoVikAreacode;
        [Option("IXNOVIKAreacode")]
        public string IXNOVIKAreacode { get => ixnoVikAreacode; set => ixnoVikAreacode = value; }

        string ixnoVikState;
        [Option("IXNOVIKState")]
        public string IXNOVIKState { get => ixnoVikState; set => ixnoVikState = value; }

        string ixnoVikLegalname;
        [Option("IXNOVIKLegalname")]
        public string IXNOVIKLegalname { get => ixnoVikLegalname; set => ixnoVikLegalname = value; }

        int ixnoVikOperstatus;
        [Option("IXNOVIKOperstatus")]
        public int IXNOVIKOperstatus { get => ixnoVikOperstatus; set => ixnoVikOperstatus = value; }

        string ixnoVikEnterprisetype;
        [Option("IXNOVIKEnterprisetype")]
        public string IXNOVIKEnterprisetype { get => ixnoVikEnterprisetype; set => ixnoVikEnterprisetype = value; }

        /// <summary>
        /// These four counts default to 0, and UpLoadBase sends them unchecked, unlike the string
        /// settings it validates.
        /// </summary>
        int ixnoVikWeightequipment = 0;
        [Option("IXNOVIKWeightequipment")]
        public int IXNOVIKWeightequipment { get => ixnoVikWeightequipment; set => ixnoVikWeightequipment = value; }

        int ixnoVikWeightequipmentmonitor = 0;
        [Option("IXNOVIKWeightequipmentmonitor")]
        public int IXNOVIKWeightequipmentmonitor { get => ixnoVikWeightequipmentmonitor; set => ixnoVikWeightequipmentmonitor = value; }

        int ixnoVikVideoequipment = 0;
        [Option("IXNOVIKVideoequipment")]
        public int IXNOVIKVideoequipment { get => ixnoVikVideoequipment; set => ixnoVikVideoequipment = value; }

        int ixnoVikVideoequipmentmonitor = 0;
        [Option("IXNOVIKVideoequipmentmonitor")]
        public int IXNOVIKVideoequipmentmonitor { get => ixnoVikVideoequipmentmonitor; set => ixnoVikVideoequipmentmonitor = value; }

        #endregion
        /// <summary>
        /// The static instance is created when the class is first used; callers going through
        /// Instanse share one cached token and one datePoint.
        /// </summary>
        private static IXNOVIKUpload instanse = new IXNOVIKUpload();
        public static IXNOVIKUpload Instanse { get { return instanse; } }

        weight_informationBLL _wiBLL = weight_informationBLL.Instance;

        /// <summary>
        /// Captured once when the instance is created and not changed by the code shown, so
        /// ResetError resets on every call made more than ten minutes after construction.
        /// </summary>
        DateTime datePoint = DateTime.Now;
        /// <summary>
        /// The Code setter restarts the 23-hour expiry, so storing a failed null fetch also moves
        /// ExpireTime, but the blank Code still forces a new fetch on the next check.
        /// </summary>
        Token Token = new Token();

        /// <summary>
        /// 获取token
        /// </summary>
        /// <returns></returns>
        private bool IsValid()
        {
            bool result = false;
            // Fetches a token only when none is cached or the cached one has expired; otherwise it
            // reuses the token without a request. The result is false only when a fetch was needed
            // and produced a blank code.
            if (string.IsNullOrWhiteSpace(Token.Code) || Token.ExpireTime < DateTime.Now)
            {
                Token.Code = GetToken();
                result = !string.IsNullOrWhiteSpace(Token.Code);
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 获取token
        /// </summary>
        /// <returns></returns>
        private string GetToken()
        {
            string data = null;
            try
            {
                // All four settings must be non-blank; otherwise no request is sent and null is
                // returned.
                if (!string.IsNullOrWhiteSpace(HYJCZCURL) && !string.IsNullOrWhiteSpace(IXNOVIKTokenAPI) && !string.IsNullOrWhiteSpace(IXNOVIKUserID) && !string.IsNullOrWhiteSpace(IXNOVIKPassword))
                {
                    string request = Json.ToJson(new TokenData() { userid = IXNOVIKUserID, password = IXNOVIKPassword });
                    string strResult = HttpHelper.PostText(HYJCZCURL + IXNOVIKTokenAPI, request);

                    TokenResponse response = strResult.ToObject<TokenResponse>();
                    LogHelper.Trace("基础台账Response：" + response?.code + "，" + response?.msg);
                    // Only the data field is kept and the reply code is not checked. A reply that
                    // cannot be parsed gives null because ?. short-circuits the whole chain, and a
                    // reply without data throws on ToString, which the catch turns into null.
                    data = response?.data.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any exception, a network failure included, is logged and turned into a null
                // token instead of propagating.
                LogHelper.Error("获取token失败:" + ex.Message);
            }
            return data;
        }

        /// <summary>
        /// 提交基础台账
        /// </summary>
        /// <returns></returns>
        public Response UpLoadBase()
        {
            Response result = new Response();
            try
            {
                // The checks run in a fixed order and only the first missing value is reported; a
                // token is requested only after all six required settings are present.
                if (HYJCZCURL.IsNotNullOrEmpty() && IXNOVIKBaseAPI.IsNotNullOrEmpty())
                {
                    //验证属性
                    if (HYJCZCstationname.IsNullOrEmpty())
                    {
                        result.code = -1;
                        result.msg = "站点名称不能为空";
                    }
                    else if (IXNOVIKSocialcreditcode.IsNullOrEmpty())
                    {
                        result.code = -1;
                        result.msg = "统一社会信用代码不能为空";
                    }
                    else if (IXNOVIKAreacode.IsNullOrEmpty())
                    {
                        result.code = -1;
                        result.msg = "地区码不能为空";
                    }
                    else if (IXNOVIKState.IsNullOrEmpty())
                    {
                        result.code = -1;
                        result.msg = "状态不能为空";
                    }
                    else if (IXNOVIKEnterprisetype.IsNullOrEmpty())
                    {
                        result.code = -1;
                        result.msg = "企业类型不能为空";
                    }
                    else if (IXNOVIKLegalname.IsNullOrEmpty())
                    {
                        result.code = -1;
                        result.msg = "法人姓名不能为空";
                    }
                    else if (IsValid())
                    {
                        // stationcode is derived the same way as in UploadPushWeighBill, so the
                        // registered station and the uploaded tickets carry the same code.
                        string request = Json.ToJson(new BaseData()
                        {
                            stationcode = IXNOVIKSocialcreditcode + "001",
                            stationname = HYJCZCstationname,
                            socialcreditcode = IXNOVIKSocialcreditcode,
                            areacode = IXNOVIKAreacode,
                            state = IXNOVIKState,
                            legalname = IXNOVIKLegalname,
                            operstatus = IXNOVIKOperstatus,
                            weightequipment = IXNOVIKWeightequipment,
                            weightequipmentmonitor = IXNOVIKWeightequipmentmonitor,
                            videoequipment = IXNOVIKVideoequipment,
                            videoequipmentmonitor = IXNOVIKVideoequipmentmonitor,
                            enterprisetype = IXNOVIKEnterprisetype
                        });
                        // The token travels in a header named "token", not in the body, and the
                        // weighing upload sends it the same way.
                        Dictionary<string, string> headers = new Dictionary<string, string>() { { "token", Token.Code } };
                        //发起请求
                        string strResult = HttpHelper.PostText(HYJCZCURL + IXNOVIKBaseAPI, request, headers: headers);
                        Response response = strResult.ToObject<Response>();
                        if (response != null)
                        {
                            // A parsed reply is returned unchanged, so the caller sees the
                            // platform's own code and msg; only code 0 is logged as success.
                            result = response;
                            if (response.code == 0)
                            {
                                LogHelper.Trace($"开始基础台账Response：{response.ToString()}");
                            }
                            else
                            {
                                LogHelper.Error($"基础台账Response错误：{response.ToString()}");
                            }
                        }
                        else
                        {
                            // A reply that cannot be parsed into Response becomes code -1 with a
                            // generic message.
                            result.code = -1;
                            result.msg = "数据交互错误";
                            LogHelper.Error($"没有获取到基础台账基础台账Response");
                        }
                    }
                    else
                    {
                        // Reached when a token fetch was attempted but came back blank, whether
                        // from bad credentials, missing login settings or a failed request.
                        result.code = -1;
                        result.msg = "数据交互错误";
                        LogHelper.Error($"无法获取到Token|账户或密码错误");
                    }
                }
                else
                {
                    // Reached when the base URL or the registration API name is blank.
                    result.code = -1;
                    result.msg = "服务未配置好";
                }
            }
            catch (Exception ex)
            {
                // Request and parsing exceptions become a -1 Response, so callers get a result
                // object instead of an exception.
                result.code = -1;
                result.msg = "数据交互错误";
                LogHelper.Error($"没有获取到基础台账基础台账Response;{ex.Message}");
            }
            return result;
        }

        public override void ReUpload()
        {
        }

        public void UploadWeightData(string sn)
        {
            // The upload outcome is stored as state 1 on success and 2 on failure, each tagged
            // with CustomizeKey.
            weight_informationEntity wi = _wiBLL.Get(w => w.serial_number == sn);
            if (UploadPushWeighBill(wi))
            {
                _wiBLL.SetZcUploadState(sn, 1, CustomizeKey);
                LogHelper.Customize($"惠誉建材治超上传成功:{sn}");
            }
            else
            {
                _wiBLL.SetZcUploadState(sn, 2, CustomizeKey);
                LogHelper.Customize($"惠誉建材治超上传失败:{sn}");
            }
        }

        private void ResetError()
        {
            // Resets only after more than ten minutes have passed since datePoint; for example,
            // five minutes after construction nothing happens, and eleven minutes after it the
            // reset runs.
            if (DateTime.Now > datePoint.AddMinutes(10))
            {
                // The returned count of reset records is only logged.
                int row = _wiBLL.ResetErrorZcUploadState2();
                LogHelper.Trace($"重置{row}个上传错误的过车记录");
            }
        }

        /// <summary>
        /// Performs the same upload and state writes as UploadWeightData, but also reports the
        /// outcome to the caller: on failure Cancel is true and Notify carries the same message
        /// that is logged.
        /// </summary>
        public override CustomizeResponse UploadByHand(string sn)
        {
            weight_informationEntity wi = _wiBLL.Get(w => w.serial_number == sn);
            var res = UploadPushWeighBill(wi);
            CustomizeResponse cr = new CustomizeResponse();
            if (res)
            {
                _wiBLL.SetZcUploadState(sn, 1, CustomizeKey);
                LogHelper.Customize($"惠誉建材治超上传成功:{sn}");
                cr.Cancel = false;
            }
            else
            {
                _wiBLL.SetZcUploadState(sn, 2, CustomizeKey);
                LogHelper.Customize($"惠誉建材治超上传失败:{sn}！请检查授予权限或红绿灯配置！");
                cr.Cancel = true;
                cr.Notify = $"惠誉建材治超上传失败:{sn}！请检查授予权限或红绿灯配置！";
            }
            return cr;
        }

        /// <summary>
        /// 治超推送过磅单（接口层框架）
        /// </summary>
        /// <param name="wi">过磅数据对象</param>
        /// <returns>bool true成功,false失败</returns>
        public bool UploadPushWeighBill(weight_informationEntity wi)
        {
            // True only when the platform answers with code 0; missing settings, a failed token
            // fetch, an unparsable reply or any exception all leave it false.
            bool resultFlag = false;
            try
            {
                // Without the base URL, the weighing API name or the credit code, the method
                // returns false without logging anything.
                if (!string.IsNullOrWhiteSpace(HYJCZCURL) && !string.IsNullOrWhiteSpace(IXNOVIKWeightAPI) && !string.IsNullOrWhiteSpace(IXNOVIKSocialcreditcode))
                {
                    LogHelper.Customize(wi.serial_number + "开始定义治超上传接口层");

                    #region 构建请求对象
                    // memo1 holds the plate colour, memo2 the axle count, memo3 the rated load,
                    // memo4 the overload amount and memo5 the overload rate. The 轴 suffix is
                    // stripped before ToInt32, so "6轴" becomes "6", and a null memo2 becomes 0. A
                    // non-numeric memo3 to memo5 makes Convert.ToDecimal throw, and the catch
                    // returns false. iscxyc is 1 only when memo4 is above 0, so "1.5" gives 1 and
                    // "0" gives 0.
                    WeightData bill = new WeightData()
                    {   //称重过磅单ID/称重记录ID（如：称重流水号）
                        weighid = wi.serial_number,
                        //治超认定库编码（根据实际情况传入）
                        stationcode = IXNOVIKSocialcreditcode + "001",
                        //摥机制砂企业名称
                        stationname = HYJCZCstationname,
                        //摥机制砂企业代码（社会统一信用代码）
                        socialcreditcode = IXNOVIKSocialcreditcode,
                        //车牌号码
                        plantno = wi.car_number,
                        //车牌颜色（枚举：蓝牌、黄牌、白牌、渐变绿牌、黑牌）
                        plantcolor = GetCarColor(wi.memo1),
                        //车辆核准轴数
                        axle = wi.memo2?.Replace("轴", string.Empty).ToInt32() ?? 0,
                        //车辆核准载重
                        limitweight = Convert.ToDecimal(wi.memo3),
                        //称量时间，格式：yyyy-MM-dd HH:mm:ss
                        weighttime = wi.weighing_time,
                        //称量重量
                        grossweight = Convert.ToDecimal(wi.gross_weight),
                        //超重过磅 超载量为0不涉及
                        iscxyc = Convert.ToDecimal(wi.memo4) > 0 ? 1 : 0,
                        //超载量 可选
                        overlimit = Convert.ToDecimal(wi.memo4),
                        //超载率 可选
                        overrate = Convert.ToDecimal(wi.memo5),
                        //治超处理情况（可选）
                        shifycc = "否"
                    };
                    //获取过磅头照
                    var pictures = PictureManager.GetPicturesBySerialNumber(wi.serial_number);
                    // When several picture paths contain the head-photo marker, the last one wins;
                    // when none does, or the ticket has no picture folder (null), befphoto is left null.
                    foreach (var pic in pictures ?? new string[0])
                    {
                        if (pic.Contains("头照"))
                        {
                            bill.befphoto = Image.DecodeToBase64(pic);
                        }
                    }
                    #endregion
                    #region 发起请求
                    // The body is serialised and logged before the token check, so this log line
                    // appears even when no token is available and nothing is sent.
                    string request = Weighing.Json.ToJson(bill);
                    Weighing.LogHelper.Customize("接口层请求报文:" + request);
                    // Without a valid token no request is sent and the method returns false.
                    if (IsValid())
                    {
                        Dictionary<string, string> headers = new Dictionary<string, string>() { { "token", Token.Code } };
                        // 使用HttpClient.PostText调用 (webapi的json接口)
                        var strResult = HttpHelper.PostText(HYJCZCURL + IXNOVIKWeightAPI, request, headers: headers);
                        var result = strResult.ToObject<Response>();
                        if (result != null)
                        {
                            if (result.code == 0)
                            {
                                resultFlag = true;
                                LogHelper.Trace($"过车上传Response：{result.ToString()}");
                            }
                            else
                            {
                                Weighing.LogHelper.Error($"过车上传Response错误：{result.ToString()}");
                            }
                        }
                        else
                        {
                            Weighing.LogHelper.Error($"没有接收到治超平台返回值");
                        }
                        // Logs the raw reply text in every case, including a reply that could not
                        // be parsed.
                        Weighing.LogHelper.Customize("过磅记录:" + wi.serial_number + "接收到治超平台返回值：" + strResult);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, not rethrown, so callers only see the false result.
                Weighing.LogHelper.Error("惠誉建材治超上传失败:" + wi.serial_number + "，定义治超接口层出现异常:" + ex.Message);
            }
            return resultFlag;
        }
        
        /// <summary>
        /// 获取合肥车牌颜色代码
        /// </summary>
        /// <param name="carColor"></param>
        /// <returns></returns>
        public string GetCarColor(string carColor)
        {
            // Maps the recorded colour, with or without the 色 suffix, to the platform's plate
            // names for blue, yellow, green (sent as gradient green) and black. Any other value,
            // null and white included, returns "99".
            var transCarColor = "99";
            switch (carColor)
            {
                case "蓝":
                    transCarColor = "蓝牌";
                    break;
                case "蓝色":
                    transCarColor = "蓝牌";
                    break;
                case "黄":
                    transCarColor = "黄牌";
                    break;
                case "黄色":
                    transCarColor = "黄牌";
                    break;
                case "绿":
                    transCarColor = "渐变绿牌";
                    break;
                case "绿色":
                    transCarColor = "渐变绿牌";
                    break;
                case "黑":
                    transCarColor = "黑牌";
                    break;
                case "黑色":
                    transCarColor = "黑牌";
                    break;
                default:
                    transCarColor = "99";
                    break;
            }
            return transCarColor;
        }
    }
}
