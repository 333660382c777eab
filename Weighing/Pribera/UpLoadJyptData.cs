/*
 * Pushes locally stored weighing records to a remote data platform over HTTP. A one-second Windows
 * Forms timer counts ticks and, about once a minute, starts a background worker. The worker runs
 * ReadParam, which queries the database for pending records and, when uploading is switched on,
 * hands each serial number to JyptUpLoadData. Each upload first calls CheckToken, which either
 * fetches a token with a multipart password request or asks the platform whether the current token
 * is invalid. It then looks up the vehicle's waybill and electronic tag, posts the weight data as
 * JSON, and writes a status back to the local record. The Post and Get helpers return an empty
 * string or the exception text on failure, while HttpRequest rethrows; JyptStart must be called
 * before the timer runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

using System.Data;
using Newtonsoft.Json;
using Weighing.BLL;
using Weighing.Pribera;
using Weighing;

namespace Weighing.Pribera
{
    /// <summary>
    /// 数据平台数据交换  数据推送 
    /// </summary>
    [AopAttribute]
    public partial class UpLoadJyptData
    {
        #region PrivateMembership

        private readonly SysOptions _optionns = SysOptions.Instance;
        /// <summary>
        /// 请求地址
        /// </summary>
        private string requestUrl;

        /// <summary>
        /// 获取Token接口
        /// </summary>
        private string tokenApi;

        /// <summary>
        /// 检查token是否失效接口
        /// </summary>
        private string weightTokenIsInvalidApi;

        /// <summary>
        /// 获取车辆信息接口
        /// </summary>
        private string carInfoApi;

        /// <summary>
        /// 更新绑定卡接口
        /// </summary>
        private string updateCarInfoApi;

        /// <summary>
        /// 订单信息推送接口
        /// </summary>
        private string enterWarehouseNotifyApi;

        /// <summary>
        /// 检查重车皮-并获取运单号接口
        /// </summary>
        private string checkWayBillInfoApi;

        /// <summary>
        /// 刷卡车辆信息回传接口
        /// </summary>
        private string printWarehouseWeightNotifyApi;

        /// <summary>
        /// 上传总重接口
        /// </summary>
        private string grossWeighApi;

        /// <summary>
        /// 通知有车辆入场过磅，操作称重
        /// </summary>
        private string enterWarehouseWeighNotifyApi;

        /// <summary>
        /// 上传皮重接口
        /// </summary>
        private string tareWeighApi;

        /// <summary>
        /// 授权
        /// </summary>
        private string authorization;
        /// <summary>
        /// 授权key
        /// </summary>
        private string keyAccess;
        /// <summary>
        /// 授权Value
        /// </summary>
        private string valueAccess;
        /// <summary>
        /// 过磅点ID
        /// </summary>
        private string stationId;
        /// <summary>
        /// 过磅点名称
        /// </summary>
        private string stationName;

        /// <summary>
        /// 上传线路地址
        /// </summary>
        private string WebServerUrl;

        /// <summary>
        /// 本地计划任务文件
        /// </summary>
        private string UploadTaskJsonPath;

        /// <summary>
        /// 是否启用上传
        /// </summary>
        private bool IsOpenUpLoadData;

        /// <summary>
        /// 过磅点编码
        /// </summary>
        private string stationCode;

        /// <summary>
        /// 过磅点类型
        /// </summary>
        private string stationType;

        /// <summary>
        /// 用户名
        /// </summary>
        private string userName;
        /// <summary>
        /// 密码
        /// </summary>
        private string password;

        /// <summary>
        /// 是否正在获取token
        /// </summary>
        private bool hasTokening;

        /// <summary>
        /// 获取token计数
        /// </summary>
        private int tokenNum;

        /// <summary>
        /// 服务地址
        /// </summary>
        string UploadServerUrl = "";

        /// <summary>
        /// Named "Global" NLog logger, assigned first in the constructor so that ReadParam can
        /// already log during construction.
        /// </summary>
        NLog.Logger logHelper;
        /// <summary>
        /// 计数--线程监控
        /// </summary>
        private int m_TimerIndex = 0;
        /// <summary>
        /// This is a Windows Forms timer, so Tick runs on the UI thread; the uploads it starts run on a background thread.
        /// </summary>
        private Timer m_tmTimer;

        /// <summary>
        /// token
        /// </summary>
        private string Jypttoken;

        /// <summary>
        /// Local time at which the current token was obtained, written by JyptWzServer; CheckToken
        /// asks the server about validity rather than comparing against this value.
        /// </summary>
        private DateTime TokenMinDatetime;
        #endregion

        #region PrivateFunction 
        /// <summary>
        /// 定时器
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_tmTimer_Tick(object sender, EventArgs e)
        {
            // The tick counter wraps at 36000, which is about ten hours with the 1000 ms interval
            // set in the constructor; because 36000 is a multiple of 60, the wrap does not shift
            // the once-a-minute schedule.
            if (m_TimerIndex == (60 * 60 * 10))
            {
                m_TimerIndex = 0;
            }

            // True on ticks 0, 60, 120 and so on, so a pass runs on the very first tick after
            // JyptStart and then roughly every minute.
            if (m_TimerIndex % 60 == 0)
            {
                // hasTokening is set before the worker starts and cleared in the worker's finally
                // block, so a new pass starts only after the previous one has finished.
                if (!hasTokening)
                {
                    tokenNum = 0;
                    hasTokening = true;
                    CreateToken();
                }
                // tokenNum counts the minute checks made while a pass is running. Trace: the start
                // sets it to 0 and the increment below makes it 1; with the worker still busy it
                // reaches 11 and is reset here on the eleventh later check, clearing hasTokening
                // so the following minute starts a fresh worker.
                if (tokenNum > 10)
                {
                    tokenNum = 0;
                    hasTokening = false;
                }
                tokenNum++;
            }


            // Incremented after the checks, so the first tick sees 0.
            m_TimerIndex++;

        }
        /// <summary>
        /// //启动线程
        /// </summary>
        /// <returns></returns>
        public void JyptStart()
        {
            // Only enables the timer; upload passes begin on the next Tick, which needs the
            // creating thread to pump Windows messages.
            this.m_tmTimer.Enabled = true;
        }
        /// <summary>
        /// //关闭线程
        /// </summary>
        /// <returns></returns>
        public void JyptStop()
        {
            // Disabling stops further Ticks but does not end a worker thread already started by
            // CreateToken.
            this.m_tmTimer.Enabled = false;
        }



        /// <summary>
        /// 登录注册
        /// </summary>
        /// <returns></returns>
        public bool JyptLoginRegisterEx()
        {
            // The readiness result is ignored and the method always returns false; JyptUpLoadData
            // calls it without using the return value.
            IsServerReady();
            return false;
        }

        /// <summary>
        /// 服务是否可用
        /// </summary>
        /// <returns></returns>
        private bool IsServerReady()
        {
            // Always reports ready, so the readiness guard in JyptUpLoadData(DataRow) never
            // returns early as written.
            return true;
        }



        /// <summary>
        /// 获取token
        /// </summary>
        /// <returns></returns>
        private void JyptWzServer()
        {
            // Clearing the token first means any failure below leaves it empty, so CheckToken
            // reports it as unusable and tries again on its next call.
            SetToken(string.Empty);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic[CommonLabel.Label_UserName] = userName;
            dic[CommonLabel.Label_Password] = password;
            dic[CommonLabel.Label_GrantType] = CommonLabel.Label_Password;
            dic[CommonLabel.Label_Scope] = CommonLabel.Label_ScopeValue;
            // TrimEnd stops a double slash when requestUrl ends with '/'; for example "base/" and
            // "api" give "base/api".
            string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), tokenApi);

            // Sent as multipart form data with the static access headers, since no bearer token
            // exists yet.
            string retunmsg = Post(url, dic, CommonLabel.English_Post);
            if (!string.IsNullOrEmpty(retunmsg))
            {
                // A body that does not contain the text "code" is read as a token response, while
                // an error body such as {"code":1,"msg":"x"} has "code" at index 2 and takes the
                // error branch. An empty reply, which Post returns on any exception, leaves the
                // token empty without a log entry here.
                if (retunmsg.IndexOf("code") <= 0)
                {
                    // Only access_token is kept, together with the time it was received.
                    UpLoadJyptDataModel.ReturnToken token = JsonConvert.DeserializeObject<UpLoadJyptDataModel.ReturnToken>(retunmsg);
                    SetToken(token.access_token);
                    SetTokenDatetime(System.DateTime.Now.ToLocalTime());
                    return;
                }
                else
                {
                    // The platform's own message is logged and the token stays empty.
                    UpLoadJyptDataModel.ReturnMsg msg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.ReturnMsg>(retunmsg);
                    logHelper.Error(string.Format("获取token失败 ,{0}", msg.msg));
                }



            }
        }
        /// <summary>
        /// 监控
        /// </summary>
        private void GetTokenThreadDoWork()
        {
            try
            {
                // A full pass over pending records; the token is obtained lazily when the uploads
                // call CheckToken.
                ReadParam();
            }
            catch (Exception ex)
            {
                logHelper.Error(ex.Message);
            }
            finally
            {
                // Runs even when ReadParam throws, so the timer can start the next pass a minute
                // later.
                hasTokening = false;
            }
        }


        /// <summary>
        /// 获取车辆信息
        /// </summary>
        /// <returns></returns>
        private UpLoadJyptDataModel.ReturnCarInfo[] GetCarInfo(UpLoadJyptDataModel.sctCarInfo msginfo, out string requestMsg)
        {
            // On failure the caller gets this 1000-slot array of null entries rather than null or
            // an empty array, so requestMsg is what tells a failure apart from a result.
            UpLoadJyptDataModel.ReturnCarInfo[] returnCarInfo = new UpLoadJyptDataModel.ReturnCarInfo[1000];
            requestMsg = string.Empty;
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(CommonLabel.Label_DriverName, msginfo.driverName);
                dic.Add(CommonLabel.Label_ElectronicNumber, msginfo.electronicNumber);
                dic.Add(CommonLabel.Label_DrivePhone, msginfo.driverPhone);
                dic.Add(CommonLabel.Label_VehicleNum, msginfo.vehicleNum);
                // The request dictionary is built before the token check, but nothing is sent
                // unless a token is available.
                if (!CheckToken())
                {
                    requestMsg = "token不可用";
                    return returnCarInfo;
                }

                string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), carInfoApi);


                // Sent as a flat JSON object of the four fields, with the bearer token in the
                // Authorization header.
                string retunmsg = Post(url, GetToken(), dic, true, false);
                if (!string.IsNullOrEmpty(retunmsg))
                {

                    UpLoadJyptDataModel.ReturnCarInfoReturnMsg msg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.ReturnCarInfoReturnMsg>(retunmsg);
                    // This endpoint signals success with code 0; any other code is logged and its
                    // message is passed back through requestMsg.
                    if (msg.code == 0)
                    {
                        returnCarInfo = msg.data;
                    }
                    else
                    {
                        logHelper.Error(string.Format("远程获取运单号出错 ,{0}", msg.msg));
                        requestMsg = msg.msg;
                    }

                }
            }
            catch (Exception ex)
            {

                logHelper.Error(string.Format("远程获取运单号出错 ,{0}", ex.Message));
                requestMsg = ex.Message;
            }


            return returnCarInfo;
        }
        /// <summary>
        /// 获取是 启用的 数据采集点 - 订单生成通知
        /// </summary>
        /// <returns></returns>
        private UpLoadJyptDataModel.WayBillInfo[] GetWayBillInfo(out string requestMsg)
        {
            // Uses the same 1000-slot fallback as GetCarInfo: an empty reply, a token failure or
            // an error all return an array of nulls.
            UpLoadJyptDataModel.WayBillInfo[] WayBillInfo = new UpLoadJyptDataModel.WayBillInfo[1000];
            requestMsg = string.Empty;
            try
            {
                if (!CheckToken())
                {
                    requestMsg = "token不可用";
                    return WayBillInfo;
                }


                string retunmsg;
                Dictionary<string, string> parms = new Dictionary<string, string>();
                string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), enterWarehouseNotifyApi);
                // A GET with no query fields, so the URL ends with the connector and nothing after
                // it; the token travels in the Authorization header.
                retunmsg = Get(url, parms, false, true);
                if (!string.IsNullOrEmpty(retunmsg))
                {

                    UpLoadJyptDataModel.WayBillInfoReturnMsg msg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.WayBillInfoReturnMsg>(retunmsg);
                    // Code 0 means success, and the returned data array replaces the fallback.
                    if (msg.code == 0)
                    {
                        WayBillInfo = msg.data;
                    }
                    else
                    {
                        logHelper.Error(string.Format("远程获取运单号出错 ,{0}", msg.msg));
                        requestMsg = msg.msg;
                    }

                }
            }
            catch (Exception ex)
            {

                logHelper.Error(string.Format("远程获取运单号出错 ,{0}", ex.Message));
                requestMsg = ex.Message;
            }


            return WayBillInfo;
        }
        /// <summary>
        /// 检查重车皮-并获取运单号
        /// 【请求】http://{IP}:{Port}/api/v1/weighManage/checkWayBill
        /// 【请求方式】get
        /// 【content-type】:application/x-www-form-urlencoded
        /// 【请求参数】
        /// vehicleNum	车牌号	true	不能超过20位
        /// electronicNumber	电子标签号	true	不能超过30位
        /// 【返回参数】Json格式
        /// 返回示例：
        /// data {
        /// 	sandSiteCode	电子标签对应的数据采集点编码	String
        /// 	waybillNo	运单号	String
        /// 	vehicleNum	车牌号	String
        /// 	electronicNumber	电子标签号	String
        /// }
        /// 对象	code	返回码	Int	200-表示成功、500-表示出现错误
        /// msg	返回码对应信息	String
        /// </summary>
        /// <param name="electronicNumber"></param>
        /// <param name="vehicleNum"></param>
        /// <param name="requestMsg"></param>
        /// <returns></returns>
        private UpLoadJyptDataModel.CHeckWayBill CheckWayBillInfo(string electronicNumber, string vehicleNum, out string requestMsg)
        {
            // A new empty object is the fallback, so callers receive a non-null value even on
            // failure.
            UpLoadJyptDataModel.CHeckWayBill info = new UpLoadJyptDataModel.CHeckWayBill();
            requestMsg = string.Empty;
            try
            {
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // Only non-empty identifiers become query parameters; if both are empty, the
                // request has no query fields.
                if (!string.IsNullOrEmpty(electronicNumber))
                {
                    dic.Add(CommonLabel.Label_ElectronicNo, electronicNumber);

                }
                if (!string.IsNullOrEmpty(vehicleNum))
                {
                    dic.Add(CommonLabel.Label_VehicleNo, vehicleNum);

                }

                // A token failure returns the empty object and leaves requestMsg empty.
                if (!CheckToken())
                {
                    return info;
                }

                string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), checkWayBillInfoApi);


                string retunmsg;

                retunmsg = Get(url, dic, false, true);
                if (!string.IsNullOrEmpty(retunmsg))
                {

                    UpLoadJyptDataModel.CHeckWayBillReturnMsg msg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.CHeckWayBillReturnMsg>(retunmsg);
                    // Success is taken as code 0; any other code is logged and passed back through
                    // requestMsg.
                    if (msg.code == 0)
                    {
                        info = msg.data;
                    }
                    else
                    {
                        logHelper.Error(string.Format("远程获取订单错误 ,{0}", msg.msg));
                        requestMsg = msg.msg;
                    }

                }
            }
            catch (Exception ex)
            {

                logHelper.Error(string.Format("远程获取订单错误 ,{0}", ex.Message));
                requestMsg = ex.Message;
            }


            return info;
        }

        /// <summary>
        /// 获取需要上传的本地未上传的数据信息--有数据 先保存 待调 --             上传则更新 
        /// </summary>
        /// <param name="SN"></param>
        /// <returns></returns>
        private DataRow GetWeighingInfo(string SN)
        {
            // Returns the first matching row, or null when the serial number matches nothing; any
            // further rows are ignored.
            DataTable ds = BLL.weight_informationBLL.Instance.GetWeightInfo(SN);
            if (ds.Rows.Count > 0)
            {
                return ds.Rows[0];
            }



            return null;
        }

        /// <summary>
        /// 批量更新运单号车辆上传状态（OSS数据采集点及汽车衡定向上传时可用，运单上传不可用）
        /// 【请求】http://{IP}:{Port}/OSS/updateUpLoadStatus
        /// 【请求方式】post
        /// 【content-type】:application/json
        /// 【请求参数】Json格式
        /// [ 运单号 ]
        /// 返回参数：Json格式
        /// 返回示例：
        /// 对象	code	返回码	Int	200-表示成功、500-表示出现错误
        /// msg	返回码对应信息	String
        /// </summary>
        /// <param name="msginfo"></param>
        /// <param name="requestMsg"></param>
        /// <returns></returns>
        private bool UpdateUpLoadStatusByWaybillNo(UpLoadJyptDataModel.UpdateWaybillData msginfo, out string requestMsg)
        {
            bool result = true;
            requestMsg = string.Empty;
            try
            {
                // A null or empty list is rejected before any request, so no call is made without
                // at least one waybill number.
                if (msginfo.waybillNoList == null || msginfo.waybillNoList.Count == 0)
                {
                    requestMsg = "运单号为空";
                    return false;
                }
                if (!CheckToken())
                {
                    requestMsg = "token不可用";
                    return false;
                }
                // The body is a bare JSON array of strings, for example ["W001","W002"].
                string postData = JsonConvert.SerializeObject(msginfo.waybillNoList);
                string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), enterWarehouseWeighNotifyApi);
                // Empty user name and password mean no NetworkCredential is attached, so the
                // bearer token is the only authorization.
                string retunmsg = Post(url, GetToken(), postData, string.Empty, string.Empty);
                if (!string.IsNullOrEmpty(retunmsg))
                {
                    UpLoadJyptDataModel.ReturnMsg msg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.ReturnMsg>(retunmsg);
                    // Only code 1 counts as failure; code 0, any other code, or an empty reply all
                    // return true. A transport error comes back from Post as exception text, which
                    // normally fails to parse as JSON and ends in the catch below.
                    if (msg.code == 1)
                    {
                        logHelper.Error(string.Format("更新运单状态失败 ,{0}", msg.msg));
                        requestMsg = msg.msg;
                        result = false;
                    }

                }
            }
            catch (Exception ex)
            {

                logHelper.Error(string.Format("更新运单状态失败 ,{0}", ex.Message));
                requestMsg = ex.Message;
                result = false;
            }


            return result;
        }
        /// <summary>
        /// 检查是否推送入场称重信息 - 订单入场通知
        /// 【请求方式】post
        /// 【请求参数】Json格式
        /// 返回示例：
        /// 【返回参数】Json格式
        /// 对象	code	返回码	Int	200-表示成功、500-表示出现错误
        /// msg	返回码对应信息	String
        /// data	true/false   是否需要推送入场称重信息
        /// </summary>
        /// <param name="msginfo"></param>
        /// <param name="requestMsg"></param>
        /// <returns></returns>
        private bool WriteEntranceInfo(UpLoadJyptDataModel.WriteEntranceData msginfo, out string requestMsg)
        {
            bool result = true;
            requestMsg = string.Empty;
            try
            {
                // Five fields are mandatory; driverName and sandSite may be empty and are still
                // sent.
                if (string.IsNullOrEmpty(msginfo.createUserName) || string.IsNullOrEmpty(msginfo.electronicNumber) || string.IsNullOrEmpty(msginfo.sandSiteCode) || string.IsNullOrEmpty(msginfo.vehicleNum) || string.IsNullOrEmpty(msginfo.waybillNo))
                {
                    requestMsg = "数据不完整";
                    return false;
                }
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(CommonLabel.Label_createUserName, msginfo.createUserName);
                dic.Add(CommonLabel.Label_DriverName, msginfo.driverName);
                dic.Add(CommonLabel.Label_ElectronicNumber, msginfo.electronicNumber);
                dic.Add(CommonLabel.Label_sandSite, msginfo.sandSite);
                dic.Add(CommonLabel.labelsandSiteCode, msginfo.sandSiteCode);
                dic.Add(CommonLabel.Label_VehicleNum, msginfo.vehicleNum);
                dic.Add(CommonLabel.Label_waybillNo, msginfo.waybillNo);
                if (!CheckToken())
                {
                    requestMsg = "token不可用";
                    return false;
                }
                string postData = JsonConvert.SerializeObject(dic);
                string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), printWarehouseWeightNotifyApi);

                // The dictionary is passed to Post, which serializes it as a flat JSON object and
                // sends it with the bearer token.
                string retunmsg = Post(url, this.GetToken(), dic, true, false);
                if (!string.IsNullOrEmpty(retunmsg))
                {
                    UpLoadJyptDataModel.ReturnMsg msg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.ReturnMsg>(retunmsg);
                    // Only code 1 is treated as failure; every other reply, including an empty
                    // one, returns true.
                    if (msg.code == 1)
                    {
                        logHelper.Error(string.Format("写卡通知结果 ,{0}", msg.msg));
                        requestMsg = msg.msg;
                        result = false;
                    }

                }
            }
            catch (Exception ex)
            {

                logHelper.Error(string.Format("写卡通知结果 ,{0}", ex.Message));
                requestMsg = ex.Message;
                result = false;
            }


            return result;
        }

        /// <summary>
        /// Post 表单数据（multipart/form-data）
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dic"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        protected string Post(string url, Dictionary<string, object> dic, String method = "POST")
        {
            string result = string.Empty;
            try
            {
                // The boundary is the prefix plus the current tick count, so it changes on every
                // call.
                string boundary = CommonLabel.Parameter_BoundaryPrefix + DateTime.Now.Ticks.ToString(CommonLabel.Parameter_BoundaryFormat);
                byte[] boundaryBytes = Encoding.ASCII.GetBytes(CommonLabel.Parameter_BoundaryStart + boundary + CommonLabel.Parameter_BoundaryLine);
                byte[] endBytes = Encoding.ASCII.GetBytes(CommonLabel.Parameter_BoundaryStart + boundary + CommonLabel.Parameter_BoundaryEnd);

                //'建立连接  
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Method = method;
                req.ContentType = CommonLabel.Parameter_Multipart + boundary;
                req.KeepAlive = true;
                req.Accept = CommonLabel.Parameter_Accept;
                // With a 2000 ms timeout, a slow token endpoint makes this return an empty string
                // instead of holding the worker for long.
                req.Timeout = 2000;
                req.UserAgent = CommonLabel.Parameter_UserAgent;
                req.ServicePoint.Expect100Continue = false;
                // Authorization carries the static access value rather than a bearer token,
                // because this overload is the one used to obtain the token.
                req.Headers.Add(CommonLabel.Heard_Authorization, valueAccess);
                req.Headers.Add(CommonLabel.Heard_ClientID, keyAccess);

                Encoding encoding = Encoding.UTF8;
                string formdataTemplate = CommonLabel.Parameter_FormData;
                // Each field is written as a boundary line followed by the formatted part; values
                // go through string.Format, so a null value becomes empty text.
                using (Stream postStream = req.GetRequestStream())
                {
                    // With a null dictionary, only the closing boundary is sent.
                    if (dic != null)
                    {
                        foreach (string key in dic.Keys)
                        {
                            postStream.Write(boundaryBytes, 0, boundaryBytes.Length);
                            string formitem = string.Format(formdataTemplate, key, dic[key]);
                            byte[] formitembytes = encoding.GetBytes(formitem);
                            postStream.Write(formitembytes, 0, formitembytes.Length);
                        }
                    }
                    // The closing boundary must follow the last field; the using block closes the
                    // request stream before the response is read.
                    postStream.Write(endBytes, 0, endBytes.Length);
                }

                // An HTTP error status makes GetResponse throw and ends in the catch, so this
                // overload never returns an error body.
                using (StreamReader sr = new StreamReader(req.GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // The exception is only traced, and the method returns an empty string, which
                // callers treat as no reply.
                NLog.LogManager.GetLogger("Global").Trace(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Post  
        /// </summary>
        /// <param name="url"></param>
        /// <param name="token"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        protected string Post(String url, String token, Dictionary<string, object> dic, Boolean WithJson, Boolean jsonList)
        {
            String result = "";
            try
            {
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                // Without a token, the request falls back to the static access value in the
                // Authorization header; the client ID header is sent in both cases.
                if (string.IsNullOrEmpty(token))
                {
                    req.Headers.Add(CommonLabel.Heard_Authorization, valueAccess);
                    req.Headers.Add(CommonLabel.Heard_ClientID, keyAccess);
                }
                else
                {
                    req.Headers.Add(CommonLabel.Heard_Authorization, CommonLabel.Parameter_Bearer + token);
                    req.Headers.Add(CommonLabel.Heard_ClientID, keyAccess);
                }


                req.Method = CommonLabel.English_Post;

                // WithJson selects both the content type and the body format built below.
                if (WithJson)
                {
                    req.ContentType = CommonLabel.ParameterJson;
                }
                else
                {
                    req.ContentType = CommonLabel.ParameterFrom;
                }

                StringBuilder builder = new StringBuilder();
                int i = 0;
                if (dic != null)
                {
                    foreach (var item in dic)
                    {
                        if (WithJson)
                        {
                            if (i > 0)
                            {
                                builder.Append(',');
                            }
                            // Keys are written raw while each value goes through JsonConvert, so
                            // strings are quoted and escaped, numbers stay bare and null becomes
                            // null; for example the pairs ("a","x") and ("n",5) give
                            // "a":"x","n":5.
                            builder.AppendFormat("\"{0}\":{1}", item.Key, JsonConvert.SerializeObject(item.Value));
                        }
                        else
                        {
                            if (i > 0)
                            {
                                builder.Append('&');
                            }
                            // Pairs are inserted as they are, without URL encoding, and joined by
                            // '&'; for example a=x&n=5.
                            builder.AppendFormat("{0}={1}", item.Key, item.Value);
                        }
                        i++;
                    }
                }

                string QData;
                byte[] data;

                if (WithJson)
                {
                    if (!string.IsNullOrEmpty(builder.ToString()))
                    {
                        QData = @"{" + builder.ToString() + @"}";
                        if (jsonList)
                        {
                            // With jsonList, the same fields become the single element of an array
                            // under the key "0", for example {"0":[{"a":"x"}]}.
                            QData = @"{""0"":[{" + builder.ToString() + @"}]}";
                        }
                    }
                    else
                    {
                        // An empty or null dictionary in JSON mode sends an empty body, not {}.
                        QData = string.Empty;
                    }
                    data = Encoding.UTF8.GetBytes(QData);
                }
                else
                {
                    QData = string.Empty;
                    data = Encoding.UTF8.GetBytes(builder.ToString());
                }

                // ContentLength is set before the request stream is opened, as HttpWebRequest
                // requires.
                req.ContentLength = data.Length;
                HttpWebResponse res;
                try
                {
                    using (Stream reqStream = req.GetRequestStream())
                    {
                        reqStream.Write(data, 0, data.Length);
                        reqStream.Close();
                    }
                    res = (HttpWebResponse)req.GetResponse();
                }
                catch (Exception e)
                {
                    // Failures while sending or waiting for the response return the exception
                    // message itself rather than an empty string, so callers receive text that is
                    // not JSON.
                    return e.Message;
                }


                using (StreamReader sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetLogger("Global").Trace(ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Posts a ready-made JSON string. The bearer and client ID headers are added only when
        /// authorization is non-empty, and basic network credentials only when both user name and
        /// password are given; on any exception the exception message becomes the result.
        /// </summary>
        protected string Post(String url, String authorization, String jsonData, String userName, String passWord)
        {
            string result = string.Empty;
            try
            {
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
                req.Method = CommonLabel.English_Post;
                if (string.IsNullOrEmpty(authorization) == false)
                {
                    req.Headers.Add(CommonLabel.Heard_Authorization, CommonLabel.Parameter_Bearer + authorization);
                    req.Headers.Add(CommonLabel.Heard_ClientID, keyAccess);
                }
                req.ContentType = CommonLabel.ParameterJson;
                byte[] data = Encoding.UTF8.GetBytes(jsonData);
                req.ContentLength = data.Length;
                if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(passWord))
                {
                    System.Net.NetworkCredential networkCredential = new System.Net.NetworkCredential(userName, passWord);
                    req.Credentials = networkCredential;
                }
                using (System.IO.Stream stream = req.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                }
                using (StreamReader sr = new StreamReader(req.GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetLogger(Signal.Global).Trace(ex.Message);
                result = ex.Message;
            }
            return result;
        }
        /// <summary>
        /// Http请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="data"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public string HttpRequest(string url, string data, string method = "PUT", string contentType = "application/json", Encoding encoding = null)
        {
            // The data is encoded before the try, so null data throws ArgumentNullException
            // straight to the caller.
            byte[] b = Encoding.GetEncoding("UTF-8").GetBytes(data);
            if (encoding == null) encoding = Encoding.UTF8;
            HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url);
            req.Method = method;//可以按照情况把post换成delete、put等方法
            // 150000 ms is 150 seconds, far longer than the 2000 ms used for the token request.
            req.Timeout = 150000;
            // Uses whatever token is current without calling CheckToken, so callers check first.
            req.Headers.Add(CommonLabel.Heard_Authorization, CommonLabel.Parameter_Bearer + GetToken());
            req.Headers.Add(CommonLabel.Heard_ClientID, keyAccess);
            req.AllowAutoRedirect = false;
            if (!string.IsNullOrEmpty(contentType))
            {
                req.ContentType = contentType;
            }
            string result = null;

            try
            {
                if (b != null)
                {
                    req.ContentLength = b.Length;
                    var postData = req.GetRequestStream();
                    postData.Write(b, 0, b.Length);
                    postData.Close();
                }
                else
                {
                    req.ContentLength = 0;
                }
                //请求远程HTTP
                using (System.Net.HttpWebResponse res = (System.Net.HttpWebResponse)req.GetResponse())
                {
                    Stream sr = res.GetResponseStream();
                    // The whole response is read into bytes and decoded as UTF-8, whatever
                    // encoding argument was passed.
                    byte[] bs = ReadFully(sr);
                    sr.Close();
                    result = Encoding.UTF8.GetString(bs);
                }

            }
            catch (Exception)
            {
                // Unlike Post and Get, errors reach the caller, so UpdateCarInfo relies on its own
                // catch.
                throw;
            }
            finally
            {
                req = null;
            }
            return result;
        }
        /// <summary>
        /// 将流读取为字节数组
        /// </summary>
        /// <param name="stream">字节流</param>
        /// <returns></returns>
        public static byte[] ReadFully(Stream stream)
        {
            // Reads in 512-byte chunks until Read returns 0; the buffer size limits each read, not
            // the total length.
            byte[] arrayOfByte = new byte[512];
            using (MemoryStream localByteArrayOutputStream = new MemoryStream())
            {
                while (true)
                {
                    // Read may return fewer bytes than requested, so only the i bytes actually
                    // read are copied.
                    int i = stream.Read(arrayOfByte, 0, arrayOfByte.Length);
                    if (i <= 0)
                    {
                        return localByteArrayOutputStream.ToArray();
                    }
                    else
                    {
                        localByteArrayOutputStream.Write(arrayOfByte, 0, i);
                    }
                }
            }
        }
        /// <summary>
        /// GET请求
        /// </summary>
        /// <param name="url"></param>
        /// <param name="dic"></param>
        /// <param name="WithJson"></param>
        /// <param name="WithToken"></param>
        /// <returns></returns>
        protected string Get(string url, Dictionary<string, string> dic, bool WithJson, bool WithToken = false)
        {
            String result = "";
            try
            {
                var builder = new StringBuilder();
                int i = 0;
                // A null dictionary throws here and is caught below, returning the exception
                // message; values are appended without URL encoding.
                foreach (var item in dic)
                {
                    if (i > 0)
                        builder.Append('&');
                    builder.AppendFormat("{0}={1}", item.Key, item.Value);
                    i++;
                }

                Encoding myEncoding = Encoding.GetEncoding(CommonLabel.TypeEncodingUTF8);

                //建立连接  
                HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(url + CommonLabel.HTTPconnector + builder.ToString());
                req.Method = CommonLabel.English_Get;

                // IsTokeConning passes WithToken false, so the token check sends no Authorization
                // header.
                if (WithToken)
                {
                    req.Headers.Add(CommonLabel.Heard_Authorization, CommonLabel.Parameter_Bearer + GetToken());
                    req.Headers.Add(CommonLabel.Heard_ClientID, keyAccess);
                }
                // A content type is set even though a GET sends no body.
                if (WithJson)
                {
                    req.ContentType = CommonLabel.ParameterJson;

                }
                else
                {
                    req.ContentType = CommonLabel.ParameterFrom;

                }
                using (StreamReader sr = new StreamReader(req.GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    result = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                NLog.LogManager.GetLogger(Signal.Global).Trace(ex.Message);
                // The exception message is returned as the result, and callers then try to parse
                // it as JSON.
                result = ex.Message;
            }
            return result;
        }
        #endregion
        #region Verify 
        /// <summary>
        /// 做成UTF-8编码的Base64
        /// </summary>
        /// <param name="src">源码</param>
        /// <returns>UTL-8/Base64</returns>
        static string Base64Encode(string src)
        {
            string srcEval = string.Empty;
            byte[] bitAry = Encoding.UTF8.GetBytes(src);
            try
            {
                // If encoding fails, the input is returned unchanged.
                srcEval = Convert.ToBase64String(bitAry);
            }
            catch
            {
                srcEval = src;
            }
            return srcEval;
        }
        /// <summary>
        /// 解码UTF-8编码的Base64
        /// </summary>
        /// <param name="src">UTL-8/Base64</param>
        /// <returns>源码</returns>
        static string Base64Decode(string src)
        {
            string srcEval = string.Empty;
            // The Base64 conversion sits outside the try, so invalid Base64 throws FormatException
            // to the caller; only the UTF-8 decoding falls back to returning the input.
            byte[] bitAry = Convert.FromBase64String(src);
            try
            {
                srcEval = Encoding.UTF8.GetString(bitAry);
            }
            catch
            {
                srcEval = src;
            }
            return srcEval;
        }
        private void CreateToken()
        {
            // The thread runs GetTokenThreadDoWork, which is a full upload pass; as a background
            // thread it does not keep the process alive.
            new System.Threading.Thread(this.GetTokenThreadDoWork) { IsBackground = true }.Start();

        }
        private void ReadParam()
        {
            string configPath = string.Empty;
            // The query text depends on the database type. SQLite and any unlisted type use the
            // form stamped with the current date, while MySql and SQL Server use their own
            // templates around stationId.
            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.SQLITE:
                    configPath = CommonLabel.uploadTaskSqlHead + DateTime.Now.ToString(CommonLabel.configSqlDateFormart) + CommonLabel.uploadTaskSqlStation + stationId + CommonLabel.uploadTaskSqlLimit;
                    break;
                case DatabaseType.MySql:
                    configPath = CommonLabel.uploadTaskMySql + stationId + CommonLabel.uploadTaskSqlEnd;
                    break;
                case DatabaseType.SQLServer:
                    configPath = CommonLabel.uploadTaskSqlServer + stationId + CommonLabel.uploadTaskSqlEnd;
                    break;
                default:
                    configPath = CommonLabel.uploadTaskSqlHead + DateTime.Now.ToString(CommonLabel.configSqlDateFormart) + CommonLabel.uploadTaskSqlStation + stationId + CommonLabel.uploadTaskSqlLimit;
                    break;
            }

            // Despite its name, configPath holds SQL text, which is executed through the BLL.
            System.Data.DataTable datatable = BLL.weight_informationBLL.Instance.GetDataTable(configPath);
            foreach (System.Data.DataRow ssr in datatable.Rows)
            {
                // The upload switch is tested per row, so when it is off the query still runs but
                // nothing is uploaded.
                if (IsOpenUpLoadData)
                {
                    // Each row is uploaded by its serial number, and JyptUpLoadData looks the
                    // record up again before sending.
                    JyptUpLoadData(ssr[CommonLabel.NOs].ToString());
                }
            }
        }
        #endregion


        #region Verify
        /// <summary>
        /// 构造函数
        /// </summary>
        public UpLoadJyptData()
        {
            logHelper = NLog.LogManager.GetLogger("Global");
            // Init runs before ReadParam, so the first query and upload pass happens during
            // construction, on the constructing thread, before the timer exists.
            Init();
            ReadParam();
            this.m_tmTimer = new Timer();
            this.m_tmTimer.Tick += this.m_tmTimer_Tick;
            // 1000 ms per tick; m_tmTimer_Tick counts its schedule in these ticks.
            this.m_tmTimer.Interval = 1000;
            // The timer stays off until JyptStart.
            this.m_tmTimer.Enabled = false;
        }

        /// <summary>
        /// 获取token 
        /// </summary>
        /// <returns></returns>
        private string GetToken()
        {
            // The token field is shared by the worker thread started from the timer and by any
            // other caller of these methods.
            return this.Jypttoken;
        }
        /// <summary>
        /// 设置token 
        /// </summary>
        /// <param name="value"></param>
        private void SetToken(string value)
        {
            this.Jypttoken = value;
        }
        /// <summary>
        /// 检测token是否过期
        /// </summary>
        /// <returns></returns>
        private bool CheckToken()
        {
            // An empty token triggers a fresh token request.
            if (string.IsNullOrEmpty(GetToken()))
            {
                JyptWzServer();
                if (string.IsNullOrEmpty(GetToken()))
                {
                    logHelper.Trace("token不可用");
                    return false;
                }
            }
            else if (IsTokeConning())
            {
                // A non-empty token is checked with the platform on every call, so each checked
                // request costs one extra GET; if the platform reports it invalid, or the check
                // fails, a new token is requested.
                JyptWzServer();
                if (string.IsNullOrEmpty(GetToken()))
                {
                    logHelper.Trace("token不可用");
                    return false;
                }
            }




            // Returns true without testing a freshly obtained token.
            return true;
        }

        /// <summary>
        /// token 失效时间
        /// </summary>
        /// <returns></returns>
        private DateTime GetTokenDatetime()
        {
            return TokenMinDatetime;
        }
        /// <summary>
        /// 设置 token 失效时间
        /// </summary>
        /// <param name="value"></param>
        private void SetTokenDatetime(DateTime value)
        {
            TokenMinDatetime = value;
        }
        /// <summary>
        /// 写卡和打印  更新的状态
        /// </summary>
        /// <param name="SN"></param>
        /// <returns></returns>
        public bool JyptUpLoadData(string SN)
        {
            // Called only for its side effect; its false return does not stop the upload.
            JyptLoginRegisterEx();
            // A missing service address is logged but does not stop the upload, since the requests
            // use requestUrl and not this value.
            if (string.IsNullOrEmpty(UploadServerUrl))
            {
                logHelper.Error(CommonTips.CommonTips_Error_GetServiceAddressFail);
            }
            // Returns false when no local record matches SN.
            DataRow info = GetWeighingInfo(SN);
            if (info is object)
            {
                return JyptUpLoadData(info);
            }

            return false;
        }
        /// <summary>
        /// 数据上传--地磅二层 
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool JyptUpLoadData(DataRow dr)
        {
            UpLoadJyptDataModel.VehicleDataBean uploginfo;

            String SN = "";
            UpLoadJyptDataModel.CHeckWayBill MsgInfo = null;
            decimal vdec = 0;


            string tBarcode = "";
            string tSandSiteCode = "";
            string tWaybill = "";
            bool IsComplete = true;




            try
            {
                if (!IsServerReady())
                {
                    return false;
                }

                // The serial number is read first so that the catch block can log it and mark this
                // record.
                SN = dr[CommonLabel.NOs].ToString();

                Dictionary<string, object> webMsg = new Dictionary<string, object>
        {
            { CommonLabel.NOs, SN }
        };


                // Without a token, nothing is written back to the record, and a later pass can try
                // it again.
                if (!CheckToken())
                {
                    return false;
                }
                string msg = string.Empty;

                UpLoadJyptDataModel.UpdateWaybillData printUpdateData = new UpLoadJyptDataModel.UpdateWaybillData();
                printUpdateData.waybillNoList = new List<string>();

                // The car number column is used as the vehicle identifier for the waybill lookup,
                // despite the variable name.
                string waybillNo = dr.Field<string>(CommonLabel.Label_CarNumber);
                MsgInfo = null;
                Dictionary<string, string> parms = new Dictionary<string, string>();
                parms.Add(CommonLabel.Label_VehicleNo, waybillNo);
                string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), checkWayBillInfoApi);

                // '检查车辆信息 若重车先换卡
                UpLoadJyptDataModel.CHeckWayBillReturnMsg checkmsg;
                // Only the vehicle number is sent; the reply carries the electronic tag, the
                // data-collection site code and the waybill number.
                string retunmsg = Get(url, parms, false, true);

                if (!string.IsNullOrEmpty(retunmsg))
                {
                    checkmsg = (UpLoadJyptDataModel.CHeckWayBillReturnMsg)JsonConvert.DeserializeObject(retunmsg, typeof(UpLoadJyptDataModel.CHeckWayBillReturnMsg));

                    // An empty reply skips this block, leaving the three values empty so that the
                    // completeness check below fails.
                    if (checkmsg.code == 0)
                    {
                        MsgInfo = checkmsg.data;
                        if (MsgInfo is object)
                        {

                            tBarcode = MsgInfo.electronicNumber;
                            tSandSiteCode = MsgInfo.sandSiteCode;
                            tWaybill = MsgInfo.waybillNo;
                        }
                    }
                    else
                    {
                        logHelper.Error(string.Format("获取电子标签失败 ,{0}", waybillNo, checkmsg.msg));
                        IsComplete = false;
                    }
                }

                // All three values are required, so a success reply with null data or missing
                // fields also fails here.
                if (string.IsNullOrEmpty(tBarcode) || string.IsNullOrEmpty(tSandSiteCode) || string.IsNullOrEmpty(tWaybill))
                {
                    logHelper.Error(string.Format("获取 电子标签： {0} 运单信息失败 ！", waybillNo));
                    IsComplete = false;
                }


                // An incomplete lookup stamps the record through uploadDaySql with the value 2,
                // the current date and SN, then returns false.
                if (IsComplete == false)
                {
                    vdec = 2;
                    string failSql = string.Format(CommonLabel.uploadDaySql, vdec, DateTime.Now.ToString(CommonLabel.configSqlDateFormart), SN);
                    BLL.weight_informationBLL.Instance.Execute(failSql);
                    return false;
                }

                // The waybill status update runs before the weight upload and its result is not
                // checked, so the weight data is posted even if that update fails.
                printUpdateData.waybillNoList.Add(tWaybill);
                this.UpdateUpLoadStatusByWaybillNo(printUpdateData, out msg);


                // The entity combines the identifiers returned by the platform with the columns of
                // the local record.
                uploginfo = new UpLoadJyptDataModel.VehicleDataBean();
                uploginfo.Entity = new UpLoadJyptDataModel.UploadWeightData();
                uploginfo.Entity.waybillNo = tWaybill;
                uploginfo.Entity.vehicleNum = dr.Field<string>(CommonLabel.Label_CarNumber);

                uploginfo.Entity.electronicNumber = tBarcode;
                uploginfo.Entity.sandSiteCode = tSandSiteCode;

                uploginfo.Entity.stationId = stationId;
                uploginfo.Entity.stationName = stationName;
                uploginfo.Entity.serialNumber = dr.Field<string>(CommonLabel.NOs);
                uploginfo.Entity.carNumber = dr.Field<string>(CommonLabel.Label_CarNumber);

                uploginfo.Entity.poundType = dr[CommonLabel.UploadTaskJsonPoundType].ToString(); //磅单类型 过皮或者过毛
                uploginfo.Entity.consigner = dr[CommonLabel.UploadTask_consigner].ToString();
                uploginfo.Entity.consignee = dr[CommonLabel.UploadTask_consignee].ToString();
                uploginfo.Entity.variety = dr[CommonLabel.UploadTask_Variety].ToString();
                uploginfo.Entity.specification = dr[CommonLabel.UploadTask_Specification].ToString();
                // TryParse sets its out value to 0 on failure, so reusing muString cannot carry a
                // number over: a gross of "12.5" and an empty tare give 12.5 and 0. Parsing
                // follows the current culture.
                decimal muString = 0;
                decimal.TryParse(dr[CommonLabel.UploadTask_GrossWeight].ToString(), out muString);
                uploginfo.Entity.grossWeight = Convert.ToDecimal(muString);
                decimal.TryParse(dr[CommonLabel.UploadTask_TareWeight].ToString(), out muString);
                uploginfo.Entity.tareWeight = Convert.ToDecimal(muString);
                decimal.TryParse(dr[CommonLabel.UploadTask_NetWeight].ToString(), out muString);
                uploginfo.Entity.netWeight = Convert.ToDecimal(muString);
                decimal.TryParse(dr[CommonLabel.UploadTask_Price].ToString(), out muString);
                uploginfo.Entity.price = muString;
                decimal.TryParse(dr[CommonLabel.UploadTask_Money].ToString(), out muString);
                uploginfo.Entity.money = muString;
                uploginfo.Entity.coefficient = dr[CommonLabel.UploadTask_Coefficient].ToString();
                uploginfo.Entity.capacity = dr[CommonLabel.UploadTask_Capacity].ToString();
                uploginfo.Entity.weighingCharges = dr[CommonLabel.UploadTask_weighingCharges].ToString();
                uploginfo.Entity.grossWeighman = dr[CommonLabel.UploadTask_Gross_Man].ToString();
                uploginfo.Entity.tareWeighman = dr[CommonLabel.UploadTask_Tare_Man].ToString();
                uploginfo.Entity.grossWeightTime = dr[CommonLabel.UploadTask_GrossDate].ToString();
                uploginfo.Entity.tareWeightTime = dr[CommonLabel.UploadTask_TareDate].ToString();
                uploginfo.Entity.firstWeighingTime = dr[CommonLabel.UploadTask_FirstDate].ToString();
                uploginfo.Entity.secondWeighingTime = dr[CommonLabel.UploadTask_SecondDate].ToString();
                uploginfo.Entity.weighingTime = dr[CommonLabel.UploadTask_InDate].ToString();
                uploginfo.Entity.updateTime = dr[CommonLabel.UploadTask_UpDateTime].ToString();
                uploginfo.Entity.updateUser = dr[CommonLabel.UploadTask_UpLoadUSER_Name].ToString();
                uploginfo.Entity.timesOfPrints = dr[CommonLabel.UploadTask_PrintCount].ToString();
                uploginfo.Entity.sign = CommonLabel.YesOrNo_False;



                // The trimmed operation text sets the two weighing-way fields; a value matching
                // neither constant leaves them at the entity's defaults.
                string mlgross_weingth_way = dr[CommonLabel.UploadTask_Operation].ToString();
                if (string.Compare(mlgross_weingth_way.Trim(), Tips.Operation_Manual) == 0)
                {
                    uploginfo.Entity.grossWeightWay = CommonLabel.YesOrNo_False;
                    uploginfo.Entity.tareWeightWay = CommonLabel.YesOrNo_False;
                }
                else if (string.Compare(mlgross_weingth_way.Trim(), Tips.Operation_CarNo) == 0)
                {
                    uploginfo.Entity.grossWeightWay = CommonLabel.Status_Prepare;
                    uploginfo.Entity.tareWeightWay = CommonLabel.Status_Prepare;
                }

                uploginfo.Entity.grossIdStatus = CommonLabel.YesOrNo_False;
                uploginfo.Entity.tareIdStatus = CommonLabel.YesOrNo_False;


                string turl = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), grossWeighApi);

                // The entity is serialized as one JSON object and posted with the bearer token.
                string jsonSet = JsonConvert.SerializeObject(uploginfo.Entity);


                string retunweighmsg = Post(turl, GetToken(), jsonSet, string.Empty, string.Empty);


                if (!string.IsNullOrEmpty(retunweighmsg))
                {
                    UpLoadJyptDataModel.ReturnMsg weighingMsg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.ReturnMsg>(retunweighmsg);
                    // Only code 0 counts as success, and only then is the local record marked as
                    // uploaded.
                    if (weighingMsg.code == 0)
                    {
                        string sql = string.Format(CommonLabel.uploadSuccessSql, DateTime.Now.ToString(CommonLabel.configSqlDateFormart), SN);
                        // Returns true only if the status update changed at least one row;
                        // otherwise the error is logged and the method falls through to false.
                        if (BLL.weight_informationBLL.Instance.Execute(sql) > 0)
                        {
                            return true;
                        }
                        else
                        {
                            logHelper.Error(string.Format("数据上传成功，更新数据库状态失败[{0}]", SN));
                        }
                    }
                    else
                    {
                        // A rejected upload is logged, but unlike the incomplete-lookup and
                        // exception paths it does not change the record's status.
                        logHelper.Error(string.Format("数据上传失败[{0}]，错误原因[{1}]", SN, weighingMsg.msg));
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a JSON parse error on exception text returned by Post,
                // marks the record through uploadDaySql with the value 2.
                logHelper.Error(string.Format("数据上传失败[{0}]，错误原因[{1}]", SN, ex.Message));
                vdec = 2;
                string sql = string.Format(CommonLabel.uploadDaySql, vdec, DateTime.Now.ToString(CommonLabel.configSqlDateFormart), SN);
                BLL.weight_informationBLL.Instance.Execute(sql);
            }

            // Reached for an empty upload reply, a rejected upload or a failed status update.
            return false;
        }

        /// <summary>
        /// 更新磅上信息-绑定数据开启
        /// </summary>
        /// <param name="msginfo"></param>
        /// <param name="requestMsg"></param>
        /// <returns></returns>
        private bool UpdateCarInfo(UpLoadJyptDataModel.UpdateCarInfoData msginfo, out string requestMsg)
        {
            // The result starts as true, and only code 1 or an exception turns it false.
            bool result = true;
            requestMsg = string.Empty;
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add(CommonLabel.Label_ElectronicNumber, msginfo.electronicNumber);
                dic.Add(CommonLabel.Label_VehicleNum, msginfo.vehicleNum);
                dic.Add(CommonLabel.Label_writeCard, msginfo.writeCard);
                if (!CheckToken())
                {
                    requestMsg = "token不可用";
                    return result;
                }
                string postData = JsonConvert.SerializeObject(dic);
                string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), updateCarInfoApi);

                // Sends a PUT with a JSON body through HttpRequest, which rethrows transport
                // errors, so those end in the catch below.
                string retunmsg = HttpRequest(url, postData, CommonLabel.Parameter_Put, CommonLabel.ParameterJson, null);


                if (!string.IsNullOrEmpty(retunmsg))
                {
                    UpLoadJyptDataModel.ReturnMsg msg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.ReturnMsg>(retunmsg);
                    // Only code 1 is treated as failure.
                    if (msg.code == 1)
                    {
                        logHelper.Error(string.Format("更新绑定卡信息结果 ,{0}", msg.msg));
                        requestMsg = msg.msg;
                        result = false;
                    }

                }
            }
            catch (Exception ex)
            {

                logHelper.Error(string.Format("更新绑定卡信息结果 ,{0}", ex.Message));
                requestMsg = ex.Message;
                result = false;
            }


            return result;
        }



        /// <summary>
        /// token 是否失效. True-失效
        /// </summary>
        /// <returns></returns>
        private bool IsTokeConning()
        {
            bool isuse = false;
            try
            {
                // The current token is sent as a query parameter rather than a header.
                Dictionary<string, string> dicurl = new Dictionary<string, string>{
                { CommonLabel.Label_token, GetToken() }
            };
                string url = string.Format("{0}/{1}", requestUrl.TrimEnd('/'), weightTokenIsInvalidApi);
                // An empty reply leaves isuse false, so the current token is kept.
                string retunmsg = Get(url, dicurl, false, false);
                if (!string.IsNullOrEmpty(retunmsg))
                {
                    UpLoadJyptDataModel.ReturnMsg msg = JsonConvert.DeserializeObject<UpLoadJyptDataModel.ReturnMsg>(retunmsg);
                    // A data value that converts to true means the platform considers the token
                    // invalid.
                    if (System.Convert.ToBoolean(msg.data))
                    {
                        isuse = true;
                    }
                }

            }
            catch (Exception ex)
            {
                logHelper.Error(CommonTips.tokenErrorTip + ex.Message);
                // Any failure, such as an unparseable reply, counts as invalid, so CheckToken then
                // requests a new token.
                isuse = true;
            }


            return isuse;
        }
        #endregion
    }
}
