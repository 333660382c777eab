/*
 * Runs a weighbridge station through plate recognition, an appointment lookup, card swipes and a
 * weight request from an outside system. BeforeTheProcess clears the card state and checks that
 * the platform is empty. It then posts the plate to the scanCardNo endpoint and keeps the reply in
 * the static scRes, which later decides whether a security card is needed. AfterCardReceived only
 * stores the card number that was read. BeforeWeighing then sends that number to the securitySwipe
 * or driverSwipe endpoint at most once per five seconds, and apart from a few early exits it lets
 * weighing go on only when the required authorization flags are set. GetStableWeight, exposed as a
 * text API, reads a stable weight and starts manual saving, and AfterSaved and Reset clear the
 * card fields for the next vehicle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Entity;
using ALVIMEX.Devices;

namespace Customize.abc
{
    /// <summary>
    /// Customizer hooked into the weighing pipeline; the attributes attach a key and display name
    /// and place its text APIs under api/sys. Per-vehicle state lives in instance fields, except
    /// MyCardNo and scRes, which are static and therefore shared by every instance.
    /// </summary>
    [CustomizeKey("0A654B73-AA0F-4F7E-B639-13F0DAA64C10", "华川大地磅")]
    [WebApi("api/sys")]
    public class RalroRoBigScale : Customizer
    {
        /// <summary>
        /// Set true when GetStableWeight finds no stable weight and false when a pre-check passes.
        /// While true, ExcludeRedSignal returns Cancel=true, and later weight requests may use the
        /// five-sample fallback.
        /// </summary>
        private bool state_IsRedTff = false;
        /// <summary>
        /// Counts GetStableWeight calls since the last successful one and is reset only on success;
        /// above 10 it allows the sampled-weight fallback even when a plate is on the form.
        /// </summary>
        private int getweight_num = 0;
        /// <summary>
        /// 是否已开闸
        /// </summary>
        private bool openFlag_Driver = false;
        /// <summary>
        /// True once the security swipe endpoint returned status 0. Despite their names,
        /// plateNumber_SecuritySwipe then holds the accepted security card number and
        /// plateNumber_DriverSwipe holds the accepted driver card number.
        /// </summary>
        private bool openFlag_SecuritySwipe = false;
        /// <summary>
        /// Set when a driver swipe is refused while security checks are off, and cleared by Reset.
        /// </summary>
        private bool need_preview;
        /// <summary>
        /// True only while GetStableWeight runs IMain.ManualSaving, so a BeforeWeighing call made
        /// in that window lets weighing proceed without any card checks.
        /// </summary>
        private bool isGetWeightSuccess = false;


        /// <summary>
        /// Tip text stored by SetRunningTipMessage after a refused driver swipe.
        /// </summary>
        private string returnTip = "";
        /// <summary>
        /// Last card read, set by AfterCardReceived. It is cleared whenever a swipe is refused,
        /// after saving, on Reset and at the start of each pre-check.
        /// </summary>
        private static string _MyCardNo;
        //车牌
        private string Plate = string.Empty;
        //安保卡号
        private string plateNumber_SecuritySwipe = string.Empty;
        //司机卡号
        private string plateNumber_DriverSwipe = string.Empty;

        private readonly weight_informationBLL bll_WeightInformation = weight_informationBLL.Instance;


        /// <summary>
        /// Throttles card processing in BeforeWeighing: a stored card is sent to an endpoint only
        /// when more than five seconds have passed since the last attempt. It starts at
        /// construction time, so nothing is processed in the first five seconds.
        /// </summary>
        private DateTime lastSecuritySwipeScanTime = DateTime.Now;
        private DateTime lastDriverSwipeScanTime = DateTime.Now;
        /// <summary>
        /// Shared throttle for the swipe reminders: one is shown only after ApiTipTime seconds
        /// since the previous one, whichever card it asked for.
        /// </summary>
        private DateTime lastRemindTime = DateTime.Now;
        #region 属性
        public RalroRoBigScale()
        {
            // Registers this instance with ApiHelper so the TextApi methods stableWeight and
            // stableWeight2 can be called from outside.
            ApiHelper.Instance.RegisterApi(this);
            IMain.ILedShowColorType = LedShowColorType.外显不限颜色;
        }
        /// <summary>
        /// The static instance runs the constructor, and with it the API registration and LED
        /// setting, when the type is initialized.
        /// </summary>
        private static RalroRoBigScale _instance = new RalroRoBigScale();
        /// <summary>
        /// 获取实例
        /// </summary>
        public static RalroRoBigScale Instanse
        {
            get
            {
                return _instance;
            }

        }

        /// <summary>
        /// 二维码信息
        /// </summary>
        public static Response scRes = null;


        /// <summary>
        /// 接口域名
        /// </summary>
        [Option("MDDDBApiDomain")]
        public string ApiDomain
        {
            get { return _ApiDomain; }
            set { _ApiDomain = value; }
        }
        /// <summary>
        /// Base for all three endpoints: each call appends a path starting with '/', e.g. ApiDomain
        /// + "/scanCardNo", with nothing in between, so a value ending in '/' gives '//' in the
        /// URL.
        /// </summary>
        private string _ApiDomain;

        /// <summary>
        /// 刷安保卡回调信息
        /// </summary>
        public static string MyCardNo
        {
            get { return _MyCardNo; }
            set { _MyCardNo = value; }
        }

        /// <summary>
        /// 称台编号
        /// </summary>
        [Option("MDDDBApiWeighbridgeNumber")]
        public string ApiWeighbridgeNumber
        {
            get { return _ApiWeighbridgeNumber; }
            set { _ApiWeighbridgeNumber = value; }
        }
        /// <summary>
        /// Weighbridge number copied unchanged into every request body.
        /// </summary>
        private string _ApiWeighbridgeNumber;

        /// <summary>
        /// 提示时间间隔（秒）
        /// </summary>
        [Option("MDDDBTipTime")]
        public string ApiTipTime
        {
            get { return _ApiTipTime; }
            set { _ApiTipTime = value; }
        }
        /// <summary>
        /// Reminder interval in seconds, kept as text and parsed with double.TryParse after Trim
        /// each time a reminder is considered; "20" means at most one reminder every 20 seconds.
        /// </summary>
        private string _ApiTipTime = "20";
        #endregion 属性

       /// <summary>
        /// 扫描二维码
        /// </summary>
        /// <returns></returns>
        public Response ScanCardNo(PlateInfo info)
        {
            // Returns null when the request or parsing throws, or when the reply parses to null;
            // BeforeTheProcess treats null as a failed lookup.
            Response response = null;

            try
            {
                LogHelper.Customize($"{info.Plate}扫描二维码！！");

                const string commandText = "/scanCardNo";

                // weighTime is the current UTC instant in Unix milliseconds; casting
                // DateTime.UtcNow to DateTimeOffset gives a zero offset.
                ScanCardNo_Request scanCardNo_Request = new ScanCardNo_Request() { plateNumber = info.Plate, weighbridgeNumber = ApiWeighbridgeNumber, weighTime = ((DateTimeOffset)DateTime.UtcNow).ToUnixTimeMilliseconds() };

                string url = $"{ApiDomain}{commandText}";
                LogHelper.Customize($"扫描二维码url:{url}");
                string postText = Json.ToJson(scanCardNo_Request);
                LogHelper.Customize($"{info.Plate}扫描二维码请求参数：{postText}");
                // The JSON body is posted with content type application/json, and the raw reply is
                // logged before it is parsed.
                string rsp = HttpHelper.PostText(url, postText, "application/json");
                LogHelper.Customize($"{info.Plate}扫描二维码返回结果：{rsp}");

                // A status of 0 is only logged here; BeforeTheProcess decides what each status
                // means.
                response = Json.ToObject<Response>(rsp);
                if (response != null)
                {
                    if (response.data?.status == 0)
                    {
                        LogHelper.Customize($"{info.Plate}扫描二维码成功！！");
                    }
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"{info.Plate}扫描二维码接口调用失败：" + e.Message);
            }

            return response;

        }

        /// <summary>
        /// 调用安保刷卡Api
        /// </summary>
        public Response SecuritySwipe()
        {
            // Sends the plate from the last pre-check with the stored card as securityCard.
            // Returns the parsed reply, or null on an exception or a null parse.
            Response response = null;
            try
            {
                LogHelper.Customize($"{Plate}安保卡刷卡！！");
                const string commandText = "/securitySwipe";

                SecuritySwipe_Request securitySwipe_Request = new SecuritySwipe_Request() { plateNumber = Plate, securityCard = MyCardNo, weighbridgeNumber = ApiWeighbridgeNumber, swipeTime = ((DateTimeOffset)DateTime.UtcNow).ToUnixTimeMilliseconds() };

                string url = $"{ApiDomain}{commandText}";
                LogHelper.Customize($"安保卡刷卡url:{url}");
                string postText = Json.ToJson(securitySwipe_Request);
                LogHelper.Customize($"{Plate}安保卡刷卡,请求参数：{postText}");
                string rsp = HttpHelper.PostText(url, postText, "application/json");
                LogHelper.Customize($"{Plate}安保卡刷卡,返回结果：{rsp}");

                response = Json.ToObject<Response>(rsp);
                LogHelper.Customize($"{Plate}安保卡刷卡,转换后结果：{response}");
                if (response != null)
                {
                    if (response != null)
                    {
                        // On status 0 the USB camera takes a snapshot keyed by the card number;
                        // the reply is returned whatever its status.
                        if (response.data?.status == 0)
                        {
                            //抓拍
                            IMain.SnapByUsbCamera(MyCardNo);
                            LogHelper.Customize($"{Plate}安保卡刷卡已抓拍！！");
                        }
                    }

                    return response;
                }

            }
            catch (Exception e)
            {
                LogHelper.Error($"{Plate}安保卡接口调用失败：" + e.Message);
            }
            return null;

        }

        /// <summary>
        /// 调用司机刷卡Api
        /// </summary>
        public Response DriverSwipe()
        {
            
            try
            {
                LogHelper.Customize($"{Plate}司机卡刷卡！！");
                const string commandText = "/driverSwipe";
                // weight is the current stable weight and may be null when the platform is
                // unsettled; the float? converts implicitly to double?.
                DriverSwipe_Request driverSwipe_Request = new DriverSwipe_Request
                {
                    plateNumber = Plate,
                    idCardNumber = MyCardNo,
                    weighbridgeNumber = ApiWeighbridgeNumber,
                    weight = IMain.GetStableWeight()
                };

                driverSwipe_Request.swipeTime = ((DateTimeOffset)DateTime.UtcNow).ToUnixTimeMilliseconds();

                string url = $"{ApiDomain}{commandText}";
                LogHelper.Customize($"司机卡刷卡url:{url}");
                string postText = Json.ToJson(driverSwipe_Request);
                LogHelper.Customize($"{Plate}司机卡刷卡,请求参数：{postText}");
                string rsp = HttpHelper.PostText(url, postText, "application/json");
                LogHelper.Customize($"{Plate}司机卡刷卡,返回结果：{rsp}");

                Response res = Json.ToObject<Response>(rsp);
              
                if (res != null)
                {
                    // openFlag must be exactly the string "true" (case-sensitive) to count as
                    // already authorized; that case only logs and takes no snapshot.
                    if (res?.data?.openFlag == "true")
                    {
                        LogHelper.Customize($"{Plate}司机卡刷卡司机已授权通行！！");
                    }
                    else if (res != null)
                    {
                        // Otherwise a status of 0 triggers the snapshot, as in SecuritySwipe.
                        if (res.data?.status == 0)
                        {
                            //抓拍

                            IMain.SnapByUsbCamera(MyCardNo);
                            LogHelper.Customize($"{Plate}司机卡刷已抓拍！！");
                        }
                    }
                    
                    // Any non-null reply is returned as is; Invoke_DriverSwipe interprets its
                    // status and openFlag.
                    return res;
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"{Plate}司机卡刷卡接口调用失败：" + e.Message);
            }
            return null;

        }



        //系统启动, 称台状态为WeighingStatus.WaitingWeight 每次车牌识别成功, 预设称量方式前触发 一次
        public override CustomizePlateResponse BeforeTheProcess(PlateInfo info)
        {
            // Builds the pre-check verdict. Cancel ends true on every path except the one where
            // the appointment lookup succeeds.
            CustomizePlateResponse Response = new CustomizePlateResponse();
            try
            {
                // Clears the card numbers and the driver flag so a new plate does not inherit the
                // previous vehicle's swipes; openFlag_SecuritySwipe is left for AfterSaved or a
                // failed security swipe to clear.
                GoFunc();

                // Drops any leftover saving marker before a new vehicle is handled.
                isGetWeightSuccess = false;

                var flag = true;
                var stableWeight = IMain.GetStableWeight();
                // The threshold comes from the settings of weighbridge number 1; without that
                // record the pre-check is refused.
                var setting = WeighbridgeSettingBLL.Instance.Get(w => w.WeighbridgeNum == 1);
                if (setting == null)
                {
                    flag = false;
                }

                // Morethan is the empty-platform limit; if it does not parse, money stays 0.
                var isMorethanValid = double.TryParse(setting?.Morethan, out var money);
                // The limit applies only when a stable weight exists, so an unstable (null)
                // reading passes. Example: Morethan "200" with a stable 350 cancels, a stable 150
                // continues, and an unparsable Morethan with any stable weight cancels.
                if (setting != null && stableWeight.HasValue)
                {
                    if (!isMorethanValid)
                    {
                        flag = false;
                    }

                    if (isMorethanValid)
                    {
                        if (stableWeight > money)
                        {
                            flag = false;
                        }
                    }
                }

                if (!flag)
                {
                    LogHelper.Trace("称台上有车辆或物件，无法预检");

                    Response.Led = string.Empty;
                    Response.Cancel = true;
                    return Response;
                }

                //空白预约单预检，不满足快速预检条件使用人工流程
                if (info == null)
                {
                    LogHelper.Trace("空白预约单预检，不满足快速预检条件使用人工");

                    Response.Cancel = true;
                    return Response;
                }
                else
                {
                    // CheckCarInfo1_IsAlaremArea is one-shot: when it is set and the weight is
                    // over the limit or a plate is present, the car is told to back off and the
                    // flag is cleared, so the next recognition is not stopped by it again.
                    if (IMain.CheckCarInfo1_IsAlaremArea)
                    {
                        if (stableWeight > money || !string.IsNullOrEmpty(info.Plate))
                        {
                            LogHelper.Trace("快速预检发现称台上有物件，提示拉开1米");

                            string str = "称台有物件，请退后1米";

                            Response.Voice = "称台有物件,请退后1米";

                            Response.Cancel = true;

                            IMain.LedDisplayLines2(str.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 0, LedShowColorType.分段控制);

                            IMain.CheckCarInfo1_IsAlaremArea = false;

                            return Response;
                        }
                    }
                }

                // A null plate is refused before any endpoint call; an empty plate passes this
                // check.
                if (info.Plate == null)
                {
                    LogHelper.Trace("系统无该车,\n请退后一米");

                    Response.Cancel = true;
                    return Response;
                }


                //请求接口，查询预检信息
                scRes = ScanCardNo(info);

                // Plate is the shared value used by the swipe requests and messages until the next
                // pre-check replaces it.
                Plate = info?.Plate;

                // Lookup results are acted on only when IMain.Step is below 1; otherwise the
                // method ends with Cancel=true. The order is checkWeigh "0" first (a null scRes
                // gives a null checkWeigh and falls through), then a missing reply, then a
                // non-zero or missing status, and only status 0 reaches the allowing branch.
                if (IMain.Step < 1)
                {
                        string cmdMessage2 = string.Empty;
                        // The server message, or a default, goes to the LED and the notification;
                        // the voice copy has the plate replaced by its digit-converted form.
                        if (scRes?.data?.data?.checkWeigh == "0")
                        {
                            cmdMessage2 = scRes?.data?.msg;
                            if (string.IsNullOrEmpty(cmdMessage2))
                            {
                                cmdMessage2 = "不允许进厂";
                            }

                            LogHelper.Trace($"{Plate}{cmdMessage2}");

                            string returnTip2 = DigitalConversion(Plate);

                            // Example: with plate A12, a message containing 'A12' is voiced with
                            // 'A幺二' in its place.
                            string VoiceMsg2 = cmdMessage2.Replace(Plate, returnTip2);

                            Response.Cancel = true;

                            Response.Led = string.Empty;
                            Response.Voice = VoiceMsg2 ?? "";
                            Response.Notify = cmdMessage2 ?? "";
                            Response.LedDelay = 10;
                            // Lines are split on CRLF, CR or LF. CRLF is listed first, so "a\r\nb"
                            // gives two lines rather than an empty middle one, and
                            // StringSplitOptions.None keeps blank lines.
                            IMain.LedDisplayLines2(cmdMessage2.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 0, LedShowColorType.分段控制);

                            return Response;
                        }
                        else if (scRes == null)
                        {
                            // This and the next branch do not return; they fall through to the
                            // final Cancel=true.
                            LogHelper.Trace(Plate + "-快速预检调用Api查询预约单失败");

                            Response.Cancel = true;
                            string ledmsg2 = Plate + "，查询不到预约";
                            Response.Led = string.Empty;
                            Response.Voice = "查询不到预约单，请退后1米";
                            Response.Notify = Plate + "-快速预检调用Api查询预约单失败";
                            Response.LedDelay = 10;

                            IMain.LedDisplayLines2(ledmsg2.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 0, LedShowColorType.分段控制);


                        }
                        else if (scRes.data?.status != 0)
                        {
                            // A missing status also lands here, because Data1.status defaults to
                            // -1 and a null int? is also unequal to 0.
                            LogHelper.Trace(Plate + "-快速预检调用Api查询预约单，停止快速预检使用人工方式");

                            string cmdMessage3 = scRes?.data?.msg;
                            if (string.IsNullOrEmpty(cmdMessage3))
                            {
                                cmdMessage3 = "没有预约信息，请退后5米，重新取号";
                            }

                            string returnTip3 = DigitalConversion(Plate);
                            string VoiceMsg3 = cmdMessage3.Replace(Plate, returnTip3);

                            Response.Cancel = true;
                            var str = cmdMessage3 ?? "";

                            Response.Voice = VoiceMsg3 ?? "";
                            Response.Notify = cmdMessage3 ?? "";
                            Response.LedDelay = 2;

                            IMain.LedDisplayLines2(str.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 0, LedShowColorType.分段控制);
                        }
                        else
                        {
                            LogHelper.Trace(Plate + "-快速预检调用Api查询预约单");

                            // This is the only allowing path: Cancel=false lets the platform
                            // continue to weighing.
                            Response.Cancel = false;

                            var str = Plate + "-请称重";
                            Response.Led = string.Empty;
                            Response.Voice = DigitalConversion(Plate) + "，请称重";
                            Response.Notify = Plate + "-快速预检调用Api查询预约单";

                            IMain.LedDisplayLines2(str.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), LEDColor.黄色, LedShowColorType.分段控制);



                            // Clears the traffic light flag and state_IsRedTff for this vehicle,
                            // then jwu copies the lookup fields onto the form before returning.
                            IMain.Itrafficlightopen1 = false;
                            state_IsRedTff = false;
                            jwu();
                            return Response;
                        }

                }

            }
            catch (Exception e)
            {
                // Any exception ends in the final Cancel=true.
                LogHelper.CustomizeError($"信息采集-预检失败，发生异常{e.Message}");
            }

            Response.Cancel = true;
            return Response;
        }

        /// <summary>
        /// 后台读卡器刷卡触发事件
        /// </summary>
        /// <param name="cardId"></param>
        /// <returns></returns>
        public override CustomizePlateResponse AfterCardReceived(string cardId)
        {
            CustomizePlateResponse Response = new CustomizePlateResponse();

            // The card number is only stored here; BeforeWeighing sends it to an endpoint on its
            // next call. Cancel=true is returned for every card.
            MyCardNo = cardId;
            Response.Cancel = true;
            return Response;
        }

        private string GetRunningTipMessage()
        {
            return returnTip;
        }

        private void SetRunningTipMessage(string tip)
        {
            returnTip = tip;
        }

        /// <summary>
        /// 称重前显示预检提示
        /// </summary>
        /// <returns></returns>
        public override CustomizeResponse BeforeWeighing(WeighEventArgs e)
        {
            LogHelper.Trace($"称重前,调用刷卡接口,安保：{scRes?.data?.data?.checkSecurityCard}司机授权标志：{openFlag_Driver},司机卡号：{plateNumber_DriverSwipe},卡号:{MyCardNo},安保卡号:{plateNumber_SecuritySwipe}");

            CustomizeResponse Response = new CustomizeResponse();
            // The alarm-area check runs first and may set Cancel=true, which stops here before any
            // card handling.
            GetRunningTipMessage(ref Response);

            if (Response.Cancel)
            {
                LogHelper.Trace("称重前，检验logo步骤时出现异常，终止称重");
                return Response;
            }

            // Steps -1, 3 and 4 let weighing continue at once without checking cards.
            var step = IMain.Step;

            //称重中 || 称重完成 || 清空料斗 || 移动料斗 (返回false)
            if (step == -1 || step == 3 || step == 4)
            {
                LogHelper.Trace($"{Plate} - 称重中或清空料斗中,step:{step}");
                Response.Cancel = false;
                return Response;
            }

            // This flag is set only during ManualSaving in GetStableWeight, so the save started by
            // the outside weight request is not blocked here.
            if (isGetWeightSuccess)
            {
                LogHelper.Trace(Plate + "-重量获取成功,当前状态是出门流程，放行");
                Response.Cancel = false;
                return Response;
            }

            // Prompt phase: asks for whichever card is still missing and switches the card reader.
            // The reminder text is throttled by lastRemindTime, but the reader call and the 200 ms
            // pause happen on every call.
            if (scRes?.data?.data?.checkSecurityCard == "true")
            {
                if (string.IsNullOrWhiteSpace(plateNumber_SecuritySwipe))
                {
                    LogHelper.Trace("该预检单，安保卡刷卡：--安保卡未授权");

                    double ApiTipTime_Double = 40;
                    double.TryParse(this.ApiTipTime.Trim(), out ApiTipTime_Double);

                    if (lastRemindTime.AddSeconds(ApiTipTime_Double) < DateTime.Now)
                    {
                        lastRemindTime = DateTime.Now;

                        string ledText = Plate + "请刷安保卡";
                        Response.Led = string.Empty;
                        Response.Voice = "请刷安保卡";
                        Response.Notify = "请刷安保卡";
                        IMain.LedDisplayLines2(ledText.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), LEDColor.黄色, LedShowColorType.分段控制);
                    }

                    LogHelper.Trace("安保卡号未授权,触发读卡");
                    // The reader is called with false only while the security card is awaited;
                    // every other prompt path passes true.
                    IMain.TriggerIdCardReading(false);
                    System.Threading.Thread.Sleep(200);
                }
                else
                {
                    LogHelper.Trace("安保卡号已授权,关闭读卡");
                    IMain.TriggerIdCardReading(true);
                    System.Threading.Thread.Sleep(200);
                }
            }
            else if (openFlag_Driver == false)
            {
                // Reached only when no security card is required.
                LogHelper.Trace("该预检单，司机授权：--司机刷卡未授权");

                double ApiTipTime_Double = 20;
                double.TryParse(this.ApiTipTime.Trim(), out ApiTipTime_Double);

                if (lastRemindTime.AddSeconds(ApiTipTime_Double) < DateTime.Now)
                {
                    lastRemindTime = DateTime.Now;
                    string ledText = Plate + "，请刷司机卡";
                    Response.Led = string.Empty;
                    Response.Voice = "请刷司机卡";
                    Response.Notify = "请刷司机卡";
                    IMain.LedDisplayLines2(ledText.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), LEDColor.黄色, LedShowColorType.分段控制);
                   
                }

                LogHelper.Trace("司机卡未授权,触发读卡");
                IMain.TriggerIdCardReading(true);
                System.Threading.Thread.Sleep(200);
            }

            // With no card read yet, the request is refused and waits for a later call.
            if (string.IsNullOrWhiteSpace(MyCardNo))
            {
                LogHelper.Trace(Plate + "-AfterSaved-车卡信息不存在，放行");
                Response.Cancel = true;
                return Response;
            }
            else
            {
                // Card handling runs at most once per five seconds; calls inside that window skip
                // to the final flag-based decision.
                if (lastSecuritySwipeScanTime.AddSeconds(5) < DateTime.Now)
                {
                    LogHelper.Trace($"{Plate}-刷安保卡5秒,");
                    lastSecuritySwipeScanTime = DateTime.Now;

                    if (scRes?.data?.data?.checkSecurityCard == "true")
                    {
                        LogHelper.Trace($"{Plate}-安保系统启用");
                        // Case one: a card is present and no security card has been accepted, so
                        // this card is tried as the security card.
                        if (!string.IsNullOrWhiteSpace(MyCardNo) && string.IsNullOrWhiteSpace(plateNumber_SecuritySwipe))
                        {
                            LogHelper.Trace("该预检单，安保刷卡未授权，请求安保刷卡");

                            //授权安保刷卡
                            Response = Invoke_SecuritySwipe();
                            // On failure, Invoke_SecuritySwipe has already cleared MyCardNo and
                            // put the server message in Response.Led, which is reused below.
                            if (openFlag_SecuritySwipe)
                            {
                                LogHelper.Trace($"{Plate}安保授权通过");
                                string ledText2 = Plate + "，请刷司机卡";
                                Response.Led = string.Empty;
                                Response.Voice = "请刷司机卡";
                                Response.Notify = "请刷司机卡";
                                IMain.LedDisplayLines2(ledText2.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), LEDColor.黄色, LedShowColorType.分段控制);

                                
                            }
                            else
                            {
                                Response.Cancel = true; //不开闸
                                string ledText3 = Response.Led;
                                if (string.IsNullOrEmpty(ledText3))
                                {
                                    ledText3 = "未找到预约信息,请退后一米";
                                }
                                string returnTip3 = DigitalConversion(Plate);
                                string VoiceMsg3 = ledText3.Replace(Plate, returnTip3);

                                Response.Led = string.Empty;
                                Response.Voice = VoiceMsg3 ?? "";
                                Response.Notify = ledText3 ?? "";
                                IMain.LedDisplayLines2(ledText3.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 0, LedShowColorType.分段控制);
                                // Sets the traffic light flag and clears the card fields, so the
                                // next read starts a fresh security attempt.
                                IMain.Itrafficlightopen1 = true;
                                plateNumber_SecuritySwipe = string.Empty;
                                MyCardNo = string.Empty;
                            }
                        }
                        else if (!string.IsNullOrWhiteSpace(MyCardNo) && plateNumber_SecuritySwipe != MyCardNo)
                        {
                            // Case two: a card that differs from the accepted security card is
                            // treated as the driver card. If a driver card is already recorded,
                            // the driver counts as authorized without another request.
                            if (string.IsNullOrEmpty(plateNumber_DriverSwipe))
                            {
                                LogHelper.Trace($"安保卡刷卡成功，请求司机刷卡");
                                //授权司机卡刷卡
                                Response = Invoke_DriverSwipe();
                            }
                            else
                            {
                                openFlag_Driver = true;
                                LogHelper.Trace($"司机已授权，本次请求结束");
                            }
                            if (!openFlag_Driver)
                            {
                                Response.Cancel = true; //不开闸
                                string ledText4 = Response.Led;
                                if (string.IsNullOrEmpty(ledText4))
                                {
                                    ledText4 = "司机卡未授权";
                                }
                                string returnTip4 = DigitalConversion(Plate);
                                string VoiceMsg4 = ledText4.Replace(Plate, returnTip4);

                                string ledText5 = ledText4 ?? "";
                                if (ledText4.Contains("请清物件"))
                                {
                                    Response.Led = ledText5;
                                }
                                Response.Voice = VoiceMsg4 ?? "";
                                Response.Notify = ledText4 ?? "";
                                IMain.LedDisplayLines2(ledText5.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 0, LedShowColorType.分段控制);
                                // Clearing MyCardNo means the refused driver card must be read
                                // again; the message is also written into the MyCardNo form field.
                                IMain.Itrafficlightopen1 = true;
                                MyCardNo = string.Empty;
                                IMain.SetFieldText("MyCardNo", ledText4);
                            }

                        }
                        else if (!openFlag_Driver)
                        {
                            // Case three: the same security card read again while the driver is
                            // unauthorized only repeats the throttled driver-card reminder.
                            double ApiTipTime_Double = 20;
                            double.TryParse(this.ApiTipTime.Trim(), out ApiTipTime_Double);

                            if (lastRemindTime.AddSeconds(ApiTipTime_Double) < DateTime.Now)
                            {
                                lastRemindTime = DateTime.Now;

                                string ledText3 = Plate + "，请刷司机卡";
                                Response.Led = string.Empty;
                                Response.Voice = "请刷司机卡";
                                Response.Notify = "请刷司机卡";
                                IMain.LedDisplayLines2(ledText3.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), LEDColor.黄色, LedShowColorType.分段控制);
                            }
                        }

                        // After a successful security swipe, the current card is stored as the
                        // accepted security card.
                        if (openFlag_SecuritySwipe && !string.IsNullOrWhiteSpace(MyCardNo))
                        {
                            plateNumber_SecuritySwipe = MyCardNo;
                        }
                    }
                    else
                    {
                        // Security checks are off: a read card is tried as the driver card unless
                        // one is already recorded.
                        if (string.IsNullOrEmpty(plateNumber_DriverSwipe))
                        {
                            LogHelper.Trace($"安保系统不启用，请求司机刷卡");
                            //授权司机卡刷卡
                            Response = Invoke_DriverSwipe();
                        }
                        else
                        {
                            openFlag_Driver = true;
                            LogHelper.Trace($"司机已授权，本次请求结束");
                        }
                        // On authorization, any text from Invoke_DriverSwipe (for example a '请清物件'
                        // request) is shown in yellow and removed from Response.Led.
                        if (openFlag_Driver)
                        {
                            if (!string.IsNullOrEmpty(Response.Led))
                            {
                                string ledText5 = Response.Led;
                                Response.Led = string.Empty;
                                IMain.LedDisplayLines2(ledText5.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), LEDColor.黄色, LedShowColorType.分段控制);
                            }
                        }
                        else
                        {
                            bool isWarnLed = false;
                            Response.Cancel = true; //不开闸
                            string ledText4 = Response.Led;
                            LogHelper.Trace("司机卡授权返回消息：" + Response.Led);
                            if (string.IsNullOrEmpty(ledText4))
                            {
                                ledText4 = "司机卡未授权";
                                isWarnLed = true;
                            }
                            string returnTip4 = DigitalConversion(Plate);
                            string VoiceMsg4 = ledText4.Replace(Plate, returnTip4);

                            string ledText5 = ledText4 ?? "";
                            if (ledText4.Contains("请清物件"))
                            {
                                Response.Led = ledText5;
                            }
                            Response.Voice = VoiceMsg4 ?? "";
                            Response.Notify = ledText4 ?? "";

                            SetRunningTipMessage("司机卡未授权");
                            // isWarnLed depends only on whether the text contains '无预约记录': such
                            // text is displayed with colour argument 0, and other text in yellow.
                            isWarnLed = ledText5.Contains("无预约记录");

                            IMain.LedDisplayLines2(ledText5.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), isWarnLed ? 0 : LEDColor.黄色, LedShowColorType.分段控制);
                          

                            need_preview = true;
                            MyCardNo = string.Empty;
                            IMain.SetFieldText("MyCardNo", ledText4);
                        }
                    }
                }
            }

            // The final verdict overrides any Cancel set above: with security required both flags
            // must be true, otherwise the driver flag alone decides. Example: security required,
            // security accepted, driver not yet accepted gives Cancel=true.
            if (scRes?.data?.data?.checkSecurityCard == "true")
            {
                LogHelper.Trace($"{Plate}-安保系统启用");
                if (openFlag_SecuritySwipe && openFlag_Driver)
                {
                    Response.Cancel = false;
                }
                else
                {
                    Response.Cancel = true;
                }
            }
            else
            {
                LogHelper.Trace($"{Plate}-安保系统未启用");
                if (openFlag_Driver)
                {
                    Response.Cancel = false;
                }
                else
                {
                    Response.Cancel = true;
                }
            }

            return Response;


        }

        /// <summary>
        /// 每次称重后调用Api保存称量信息
        /// </summary>
        /// <param name="serialNumber"></param>
        public override SavedResponse AfterSaved(string serialNumber)
        {

            // Clears the card numbers and both authorization flags once a record is saved, so the
            // next vehicle must swipe again; Plate and scRes remain until the next pre-check, and
            // Cancel=true is always returned.
            LogHelper.Trace($"{Plate}称重保存后调用");
            SavedResponse Response = new SavedResponse();

            Response.Cancel = true;

            LogHelper.Trace($"{Plate}称重保存后调用-已复位卡号信息");
            //刷卡数据相关复位
            plateNumber_SecuritySwipe = string.Empty;
            plateNumber_DriverSwipe = string.Empty;
            MyCardNo = string.Empty;
            openFlag_SecuritySwipe = false;
            openFlag_Driver = false;

            return Response;

        }

        /// <summary>
        /// 安保刷卡处理逻辑
        /// </summary>
        /// <returns></returns>
        public CustomizeResponse Invoke_SecuritySwipe()
        {
            // Turns the raw security reply into LED, voice and notification text and updates the
            // security state read by BeforeWeighing.
            CustomizeResponse Response = new CustomizeResponse();

            Response response = SecuritySwipe();

            // A null reply, a missing status (default -1) or any non-zero status counts as a
            // refusal.
            if (response == null || response.data?.status != 0)
            {
                var ledText2 = response?.data?.msg;
                if (string.IsNullOrEmpty(ledText2))
                {
                    ledText2 = "未找到预约信息,请退后一米";
                }
                string returnTip2 = DigitalConversion(Plate);
                string VoiceMsg2 = ledText2.Replace(Plate, returnTip2);

                //返回led数据 播报声音 通知服务器
                Response.Led = ledText2 ?? "";
                Response.Voice = VoiceMsg2 ?? "";
                Response.Notify = ledText2 ?? "";

                openFlag_SecuritySwipe = false;

                // Clearing the card forces a new read before another attempt.
                MyCardNo = string.Empty;
            }
            else
            {
                Response.Led = Plate + "-请刷司机卡";
                Response.Voice = "请刷司机卡";
                Response.Notify = Plate + "-请刷司机卡";
                openFlag_SecuritySwipe = true;
                // Records the accepted card and shows it in the '安保卡号' form field.
                plateNumber_SecuritySwipe = MyCardNo;
                IMain.SetFieldText("安保卡号", MyCardNo);
            }
            return Response;
        }

        /// <summary>
        /// 司机刷卡处理逻辑
        /// </summary>
        public CustomizeResponse Invoke_DriverSwipe()
        {
            // Sets openFlag_Driver and plateNumber_DriverSwipe from the driver reply;
            // BeforeWeighing reads both to decide the verdict.
            CustomizeResponse Response = new CustomizeResponse();
            Response response;

            var weight = IMain.GetStableWeight();
            // A stable weight of zero or less stops before any request and asks for the card
            // again. A null weight does not stop it, because a lifted comparison with null is
            // false, so the request is sent with a null weight.
            if (weight <= 0)
            {
                LogHelper.Customize($"{weight}出厂，地磅要求必须称到1级不稳定数据后，才允许刷司机IC卡");
                Response.Led = Plate + "请刷司机卡";
                Response.Voice = "请刷司机卡";
                Response.Notify = Plate + "-请刷司机卡";
                openFlag_Driver = false;
                plateNumber_DriverSwipe = string.Empty;

                return Response;
            }

            response = DriverSwipe();
            // A refused reply can still authorize the driver when openFlag is "true"; the card is
            // then recorded and LedDelay drops from 2 to 1.
            if (response == null || response.data?.status != 0)
            {
                var ledText2 = response?.data?.msg;
                LogHelper.Trace("司机刷卡返回消息：" + ledText2);
                if (string.IsNullOrEmpty(ledText2))
                {
                    LogHelper.Trace("司机卡未授权");
                    ledText2 = "司机卡未授权";
                }
                string returnTip2 = DigitalConversion(Plate);
                string VoiceMsg2 = ledText2.Replace(Plate, returnTip2);

                //返回led数据 播报声音 通知服务器
                Response.Led = ledText2 ?? "";
                Response.Voice = VoiceMsg2 ?? "";
                Response.Notify = ledText2 ?? "";
                Response.LedDelay = 2;
            
                if (response?.data?.openFlag == "true")
                {
                    Response.LedDelay = 1;
                    openFlag_Driver = true;
                    plateNumber_DriverSwipe = MyCardNo;
                    IMain.SetFieldText("司机卡号", MyCardNo);
                    LogHelper.Customize($"司机已授权，返回状态{response?.data?.status}");
                }
                else
                {
                    openFlag_Driver = false;
                    // A refusal without openFlag clears the card, so the next read is treated as a
                    // new attempt.
                    MyCardNo = string.Empty;
                    plateNumber_DriverSwipe = string.Empty;
                }
             
            }
            //===========司机卡已授权  但需要清物件===============
            else
            {
                // Status 0 always authorizes. The message is passed on, with LedDelay 0, only when
                // it contains '请清物件'; otherwise all three texts are emptied so nothing is shown.
                var ledText2 = response?.data?.msg;
                if (ledText2 != null && ledText2.Contains("请清物件"))
                {
                    LogHelper.Trace("司机授权要求清物件");
                    string returnTip2 = DigitalConversion(Plate);
                    string VoiceMsg2 = ledText2.Replace(Plate, returnTip2);
                    Response.Led = ledText2 ?? "";
                    Response.Voice = VoiceMsg2 ?? "";
                    Response.Notify = ledText2 ?? "";
                    Response.LedDelay = 0;
                }
                else
                {
                    Response.Led = string.Empty;
                    Response.Voice = string.Empty;
                    Response.Notify = string.Empty;
                }

                openFlag_Driver = true;
                plateNumber_DriverSwipe = MyCardNo;
                IMain.SetFieldText("司机卡号", MyCardNo);
            }

            return Response;
        }
        
        /// <summary>
        /// 重置
        /// </summary>
        public override void Reset()
        {
            // Clears the card fields, the saving marker, need_preview and the traffic light flag,
            // then calls the base reset. The two openFlag fields are not touched here; GoFunc,
            // AfterSaved and the swipe handlers change them.
            LogHelper.Trace($"{Plate}-系统复位卡信息复位");

            //刷卡数据相关复位
            plateNumber_SecuritySwipe = string.Empty;
            plateNumber_DriverSwipe = string.Empty;
            MyCardNo = string.Empty;
            isGetWeightSuccess = false;
            need_preview = false;
            IMain.Itrafficlightopen1 = false;
            base.Reset();
        }

        public override CustomizeResponse ExcludeRedSignal(string carNumber)
        {
            // The answer depends only on state_IsRedTff, not on carNumber. It is true after a
            // failed weight request and stays so until the next successful pre-check.
            CustomizeResponse Response = new CustomizeResponse()
            {
                Cancel = state_IsRedTff
            };
            return Response;
        }

        /// <summary>
        /// 渲染字段
        /// </summary>
        private void jwu()
        {


            // Copies the stored lookup reply onto form fields; with a null scRes every value
            // passed is null.
            IMain.SetFieldText("车牌号", Plate);
            IMain.SetFieldText("预约单号", scRes?.data?.data?.reserveNumber);
            IMain.SetFieldText("进厂订单号", scRes?.data?.data?.applyNumber);
            IMain.SetFieldText("预约类型", scRes?.data?.data?.reserveType);
            IMain.SetFieldText("是否到厂称重", scRes?.data?.data?.checkWeigh);
            IMain.SetFieldText("货物类型", scRes?.data?.data?.itemType);
            IMain.SetFieldText("是否到厂拍照", scRes?.data?.data?.checkPhoto);
            IMain.SetFieldText("是否验证安保系统", scRes?.data?.data?.checkSecurityCard);
            IMain.SetFieldText("核定轴数", scRes?.data?.data?.carAxle);
            IMain.SetFieldText("查验载重量", scRes?.data?.data?.loadLimit);
            IMain.SetFieldText("备注", scRes?.data?.data?.memo);
            IMain.SetFieldText("预留字段1", scRes?.data?.data?.attribute1);
            IMain.SetFieldText("预留字段2", scRes?.data?.data?.attribute2);
            IMain.SetFieldText("预留字段3", scRes?.data?.data?.attribute3);
            IMain.SetFieldText("预留字段4", scRes?.data?.data?.attribute4);
            IMain.SetFieldText("预留字段5", scRes?.data?.data?.attribute5);
            // Logs the whole reply as JSON, or null when there is none.
            LogHelper.Customize($"华川大地磅信息:{(scRes == null ? null : Json.ToJson(scRes))}");
        }

        #region 扩展方法

        /// <summary>
        /// 称台有物件时提示退后
        /// </summary>
        /// <param name="Response"></param>
        private void GetRunningTipMessage(ref CustomizeResponse Response)
        {
            // One-shot alarm handling like the check in BeforeTheProcess, but with no weight or
            // plate condition: a set flag cancels, shows the back-off text and is cleared.
            if (IMain.CheckCarInfo1_IsAlaremArea)
            {
                Response.Led = "称台有物件，请退后1米";
                Response.Voice = "称台有物件,请退后1米";
                Response.Cancel = true;

                IMain.LedDisplayLines2(Response.Led.Split(new string[] { "\r\n", "\r", "\n" }, StringSplitOptions.None), 0, LedShowColorType.分段控制);
                IMain.CheckCarInfo1_IsAlaremArea = false;

            }
        }

        private void GoFunc()
        {
            // Runs at the start of every pre-check. It resets the driver flag and all card numbers
            // but leaves openFlag_SecuritySwipe as it is.
            openFlag_Driver = false;
            plateNumber_DriverSwipe = string.Empty;
            MyCardNo = string.Empty;
            plateNumber_SecuritySwipe = string.Empty;

            LogHelper.Trace($"卡号参数复位");

        }
        #endregion 扩展方法

        /// <summary>
        /// 获取稳定重量
        /// </summary>
        /// <param name="json"></param>
        /// <returns></returns>
        [TextApi("stableWeight", "")]
        public GetWeight_Response GetStableWeight(string json)
        {
            // The skip flag is set for the whole call and cleared in finally, so it is reset on
            // early returns and on exceptions alike.
            IMain.IsSkipBrasaLorBigScaleSavingCheck = true;
            LogHelper.Trace(Plate + "-获取华川大地磅重量流程");
            // The response starts as a failure with status "1"; only the stable path changes
            // status to "0".
            var response = new GetWeight_Response
            {
                weighTime = DateTime.Now,
                status = "1",
                msg = "系统错误"
            };
            try
            {
                if (string.IsNullOrWhiteSpace(json)) {
                    LogHelper.Trace(Plate + "-进入请求体为null");
                    response.msg = "请求体为空";
                    return response;
                }
                // JSON that parses to null gives '请求体异常'; an exception from the parser is reported
                // through the catch with its own message.
                GetWeight_Request getWeight_Request = Json.ToObject<GetWeight_Request>(json);
                if (getWeight_Request == null)
                {
                    LogHelper.Trace(Plate + "-进入请求体转换异常");
                    response.msg = "请求体异常";
                    return response;
                }
                response.weighbridgeNumber = getWeight_Request.weighbridgeNumber;
                var orderSerial = getWeight_Request.orderSerial;
                var isStable = false;
                float? stableWeight = null;
                // The counter is bumped before the weight is read, so the 11th call since the last
                // success sees 11 and enables the fallback.
                getweight_num++;

                // A stable reading from IMain is used directly and skips sampling.
                stableWeight = IMain.GetStableWeight();
                if (stableWeight.HasValue)
                {
                    isStable = true;
                    LogHelper.Trace($"获取到稳定重量:{stableWeight.HasValue}");
                }
                else if (state_IsRedTff)
                {
                    //车牌为空或多次获取失败时，监测5次当前重量，与首次重量差在20kg内视为稳定
                    if (string.IsNullOrEmpty(IMain.GetFieldText("车牌号")) || getweight_num > 10)
                    {
                        // Fallback: up to five current-weight samples 200 ms apart, each within
                        // ±20 of the first. Example: 1000, 1012, 985, 1020, 996 gives five entries
                        // and counts as stable, while 1000 then 1025 stops after one entry. The
                        // weight returned is the last sample, not the first.
                        var waitToFiveTimesMax = 5;
                        var countList = new Dictionary<int, float>();
                        for (var i = 0; i < waitToFiveTimesMax; i++)
                        {
                            stableWeight = IMain.GetCurrentWeight();
                            if (!stableWeight.HasValue)
                            {
                                LogHelper.Trace(Plate + "-获取当前重量为空");
                                break;
                            }
                            if (countList.Count > 0)
                            {
                                // The range is inclusive at both ends and always measured from
                                // countList[0], so drift that stays within 20 of the first sample
                                // is accepted.
                                if (stableWeight.Value >= countList[0] - 20 && stableWeight.Value <= countList[0] + 20)
                                {
                                    LogHelper.Trace($"{Plate}-当前重量{stableWeight.Value}与首次重量{countList[0]}差值在{20}kg内");
                                }
                                else
                                {
                                    LogHelper.Trace($"{Plate}-当前重量{stableWeight.Value}与首次重量{countList[0]}差值大于{20}kg,重量未稳定");
                                    break;
                                }
                            }

                            // A sample is stored only after it passes the check, so Count reaches
                            // 5 only when all five samples fit.
                            countList[i] = stableWeight.Value;
                            Thread.Sleep(200);
                        }

                        if (countList.Count >= waitToFiveTimesMax)
                        {
                            isStable = true;
                            LogHelper.Trace("-取得的重量" + Json.ToJson(countList));
                        }
                    }
                }

                // A failure sets state_IsRedTff, which makes the fallback available to later calls
                // and turns on the cancel in ExcludeRedSignal.
                if (!isStable)
                {
                    LogHelper.Trace(Plate + "-获取称重未稳定重量");
                    response.msg = "称台无稳定重量";
                    state_IsRedTff = true;
                }
                else
                {
                    LogHelper.Trace(Plate + "-存在外来订单号");
                    // The plate in the response comes from the form field that jwu filled during
                    // the pre-check.
                    string plateNumber = IMain.GetFieldText("车牌号");
                    response.plateNumber = plateNumber;
                    if (!string.IsNullOrWhiteSpace(orderSerial))
                    {
                        LogHelper.Trace(Plate + "-存在外来订单号");
                        IMain.SetFieldText("外来单号", orderSerial);
                    }
                    // A formatted DateTime is never blank, so this field is always written; a
                    // default requestTime formats as 00010101000000.
                    string requestTime = getWeight_Request.requestTime.ToString("yyyyMMddHHmmss");
                    if (!string.IsNullOrWhiteSpace(requestTime))
                    {
                        LogHelper.Trace(Plate + "-存入请求时间");
                        IMain.SetFieldText("美的大地磅请求时间", requestTime);
                    }
                    LogHelper.Trace(Plate + "-最后一次保存流程是满足条件的，开始称量保《存》结算流程");
                    // isGetWeightSuccess is true only for the duration of ManualSaving, which lets
                    // BeforeWeighing pass during that save.
                    isGetWeightSuccess = true;
                    IMain.ManualSaving();
                    response.status = "0";
                    response.msg = "成功";
                    response.weight = stableWeight.Value;
                    isGetWeightSuccess = false;
                    // Success resets the call counter; state_IsRedTff is left unchanged until the
                    // next successful pre-check.
                    getweight_num = 0;
                }
            }
            catch (Exception e)
            {
                // Any exception is reported through msg. status keeps "1", because it is set to
                // "0" only after ManualSaving returns.
                response.msg = e.Message;
            }
            finally
            {
                IMain.IsSkipBrasaLorBigScaleSavingCheck = false;
            }

            return response;
        }

        /// <summary>
        /// 获取稳定重量字符串
        /// </summary>
        /// <returns></returns>
        [TextApi("stableWeight2", "")]
        public string GetStableWeight2(string json)
        {
            // Runs the same logic as stableWeight and passes the serialized result through
            // Json.JsonpCallBack.
            return Json.JsonpCallBack(Json.ToJson(GetStableWeight(json)));
        }

        #region 类

        /// <summary>
        /// 数字转换
        /// </summary>
        /// <param name="carnum"></param>
        /// <returns></returns>
        public static string DigitalConversion(string carnum)
        {
            // Replaces each ASCII digit with a Chinese numeral and leaves other characters alone,
            // with '1' becoming '幺'. Example: 'A120B' becomes 'A幺二零B'. The result is used to build
            // voice text from plates.
            if (carnum.IsEmpty())
            {
                return string.Empty;
            }
            return carnum.Replace('1', '幺').Replace('2', '二').Replace('3', '三').Replace('4', '四').Replace('5', '五').Replace('6', '六').Replace('7', '七').Replace('8', '八').Replace('9', '九').Replace('0', '零');
        }
        #endregion 类

        #region 接口请求体Model
        /// <summary>
        /// 总计
        /// </summary>
        public class Response
        {
            /// <summary>
            /// 成功
            /// </summary>
            public string success { get; set; }
            /// <summary>
            /// info
            /// </summary>
            public string msg { get; set; }
            /// <summary>
            /// 空
            /// </summary>
            public string authorityMap { get; set; }
            /// <summary>
            /// ip
            /// </summary>
            public string webIpAddress { get; set; }
            /// <summary>
            /// 空
            /// </summary>
            public string providerSpans { get; set; }
            /// <summary>
            /// 空
            /// </summary>
            public string traceId { get; set; }

            /// <summary>
            /// Inner result: every decision in this class reads status, msg, openFlag or data from
            /// here, not the outer fields.
            /// </summary>
            public Data1 data { get; set; }
            /// <summary>
            /// 0次
            /// </summary>
            public string callTimes { get; set; }
        }


        /// <summary>
        /// 分类
        /// </summary>
        public class Data1
        {
            /// <summary>
            /// Defaults to -1, so a reply without a status never equals 0 and is treated as a
            /// failure.
            /// </summary>
            public int? status { get; set; } = -1;
            public string msg { get; set; }
            public Data2 data { get; set; }
            /// <summary>
            /// Compared with the exact string "true"; any other value, including null, means the
            /// driver is not already authorized.
            /// </summary>
            public string openFlag { get; set; }
        }

        /// <summary>
        /// 获取预约单（到厂以后）
        /// </summary>
        public class Data2
        {
            /// <summary>
            /// 车牌
            /// </summary>
            public string plateNumber { get; set; }

            /// <summary>
            /// 预约单号
            /// </summary>
            public string reserveNumber { get; set; }

            /// <summary>
            /// 进厂订单号
            /// </summary>
            public string applyNumber { get; set; }

            /// <summary>
            /// 预约类型
            /// </summary>
            public string reserveType { get; set; }

            /// <summary>
            /// 是否到厂称重
            /// </summary>
            public string checkWeigh { get; set; }

            /// <summary>
            /// 货物类型
            /// </summary>
            public string itemType { get; set; }

            /// <summary>
            /// 是否到厂拍照
            /// </summary>
            public string checkPhoto { get; set; }

            /// <summary>
            /// 是否验证安保系统
            /// </summary>
            public string checkSecurityCard { get; set; }

            /// <summary>
            /// 车辆轴数
            /// </summary>
            public int? carAxle { get; set; } = null;

            /// <summary>
            /// 载重量
            /// </summary>
            public decimal? loadLimit { get; set; } = null;

            /// <summary>
            /// 备注
            /// </summary>
            public string memo { get; set; }

            /// <summary>
            /// 预留
            /// </summary>
            public string attribute1 { get; set; }

            /// <summary>
            /// 预留
            /// </summary>
            public string attribute2 { get; set; }

            /// <summary>
            /// 预留
            /// </summary>
            public string attribute3 { get; set; }

            /// <summary>
            /// 预留
            /// </summary>
            public string attribute4 { get; set; }

            /// <summary>
            /// 预留
            /// </summary>
            public string attribute5 { get; set; }
        }

        /// <summary>
        /// 获取预约单请求体
        /// </summary>
        public class ScanCardNo_Request
        {
            /// <summary>
            /// 车牌
            /// </summary>
            public string plateNumber { get; set; }

            /// <summary>
            /// 称台编号
            /// </summary>
            public string weighbridgeNumber { get; set; }

            /// <summary>
            /// 请求时间
            /// </summary>
            public long? weighTime { get; set; }
        }

        /// <summary>
        /// 安保刷卡请求体
        /// </summary>
        public class SecuritySwipe_Request
        {
            /// <summary>
            /// 车牌
            /// </summary>
            public string plateNumber { get; set; }

            /// <summary>
            /// 安保卡号
            /// </summary>
            public string securityCard { get; set; }

            /// <summary>
            /// 称台编号
            /// </summary>
            public string weighbridgeNumber { get; set; }

            /// <summary>
            /// 刷卡时间
            /// </summary>
            public long? swipeTime { get; set; }
        }

        /// <summary>
        /// 司机刷卡请求体
        /// </summary>
        public class DriverSwipe_Request
        {
            /// <summary>
            /// 车牌
            /// </summary>
            public string plateNumber { get; set; }

            /// <summary>
            /// 司机卡号
            /// </summary>
            public string idCardNumber { get; set; }

            /// <summary>
            /// 称台编号
            /// </summary>
            public string weighbridgeNumber { get; set; }

            /// <summary>
            /// 当前重量
            /// </summary>
            public double? weight { get; set; }

            /// <summary>
            /// 刷卡时间
            /// </summary>
            public long? swipeTime { get; set; }
        }

        /// <summary>
        /// 获取称台稳定重量响应体
        /// </summary>
        public class GetWeight_Response
        {
            /// <summary>
            /// 车辆车牌
            /// </summary>
            public string plateNumber { get; set; }

            /// <summary>
            /// 称重重量
            /// </summary>
            public double weight { get; set; }

            /// <summary>
            /// 秤台编号
            /// </summary>
            public string weighbridgeNumber { get; set; }

            /// <summary>
            /// 称重时间
            /// </summary>
            public DateTime weighTime { get; set; }

            /// <summary>
            /// 状态,0-成功,1-失败
            /// </summary>
            public string status { get; set; }

            /// <summary>
            /// 消息
            /// </summary>
            public string msg { get; set; }

        }

        /// <summary>
        /// 获取称台稳定重量请求体
        /// </summary>
        public class GetWeight_Request
        {
            /// <summary>
            /// 称台编号
            /// </summary>
            public string weighbridgeNumber { get; set; }

            /// <summary>
            /// 请求时间
            /// </summary>
            public DateTime requestTime { get; set; }

            /// <summary>
            /// 外来订单号
            /// </summary>
            public string orderSerial { get; set; }

        }
        #endregion 接口请求体Model
    }

}
