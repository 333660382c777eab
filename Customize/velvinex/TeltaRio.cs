/*
 * Connects the weighing program to an appointment service and a MES endpoint. When a plate is
 * read, AfterNewPlate can require a matching downloaded plan, check its approval and type, and
 * copy plan fields into OrderInfo. After a record is saved complete, AfterSaved marks the plan
 * used and runs two uploads: a visitor sign-off for sales plans and an arrival report for purchase
 * plans. OnTimer drives the appointment download into plan rows and a sweep of pending sign-offs,
 * each throttled by its own timestamp field. Every call to the appointment service first fetches a
 * token through GetToken, and upload outcomes are written back as state 1 for success and 2 for
 * failure.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.velvinex
{
    /// <summary>
    /// 二次开发客户化底层支持代码
    /// </summary>
    [CustomizeKey("F1E3D978-DD75-418E-AB06-28C646B490AE", "velvinex")]
    public class TeltaRio : Customizer
    {
        /// <summary>
        /// Private constructor with one static Instance: the throttling timestamps below live on
        /// that single object, so every hook and timer tick shares them.
        /// </summary>
        private TeltaRio() {}
        public static TeltaRio Instance = new TeltaRio();

        /// <summary>
        /// Both start at DateTime.MinValue, so the first download and the first sign-off sweep are
        /// never held back by their interval.
        /// </summary>
        DateTime lastDownloadTime;
        DateTime lastUploadTime;
        private Weighing.BLL.weight_informationBLL weight_informationBLL = Weighing.BLL.weight_informationBLL.Instance;

        #region 可配置属性

        /// <summary>
        /// 平板是否要求强绑定预约单
        /// </summary>
        [Option("TeltarioIsAppointmentVeryfy")]
        public bool IsAppointmentVeryfy { get; set; } = false;

        /// <summary>
        /// 是否需要确认预约单审核状态
        /// </summary>
        [Option("TeltarioIsAppointmentChecked")]
        public bool IsAppointmentChecked { get; set; } = false;

        /// <summary>
        /// 是否回传签退状态
        /// </summary>
        [Option("TeltarioIsSignOffState")]
        public bool IsSignOffState { get; set; } = false;

        /// <summary>
        /// 是否下载预约单数据
        /// </summary>
        [Option("TeltarioIsSyncAppointment")]
        public bool IsSyncAppointment { get; set; } = true;

        /// <summary>
        /// 是否MES数据回传
        /// </summary>
        [Option("TeltarioIsMESBackTransmit")]
        public bool IsMESBackTransmit { get; set; } = true;

        /// <summary>
        /// 预约单下载间隔
        /// </summary>
        [Option("AppointmentSyncInterval")]
        public int AppointmentSyncInterval { get; set; } = 300;

        /// <summary>
        /// 杭州安全中心服务器ip
        /// </summary>
        [Option("TeltarioSecureCenterIP")]
        public string SecureCenterIP { get; set; }

        /// <summary>
        /// 杭州安全中心服务端口号
        /// </summary>
        [Option("TeltarioSecureCenterPort")]
        public int SecureCenterPort { get; set; } = 443;

        /// <summary>
        /// 杭州安全中心服务器是否https
        /// </summary>
        [Option("TeltarioSecureCenterIsHttps")]
        public bool SecureCenterIsHttps { get; set; } = true;

        /// <summary>
        /// 杭州安全中心AppKey
        /// </summary>
        [Option("TeltarioHikAppKey")]
        public string HikAppKey { get; set; }

        /// <summary>
        /// 杭州安全中心AppSecret
        /// </summary>
        [Option("TeltarioHikAppSecret")]
        public string HikAppSecret { get; set; }

        /// <summary>
        /// 预约单接口 /api/tvs/v1/visitor/page
        /// </summary>
        [Option("TeltarioApiAppointmentRecords")]
        public string ApiAppointmentRecords { get; set; } = "/artemis/api/tvs/v1/visitor/page";

        /// <summary>
        /// 获取token /api/tvs/v1/oauth/token
        /// </summary>
        [Option("TeltarioApiOauthToken")]
        public string ApiOauthToken { get; set; } = "/artemis/api/tvs/v1/oauth/token";

        /// <summary>
        /// 签退接口 /api/tvs/v1/visitor/SignOut
        /// </summary>
        [Option("TeltarioApiSignOffPath")]
        public string ApiSignOffPath { get; set; } = "/artemis/api/tvs/v1/visitor/SignOut";

        /// <summary>
        /// mes url http://10.10.10.200
        /// </summary>
        [Option("TeltarioApiMesUrl")]
        public string ApiMesUrl { get; set; } = "https://mes.example";

        /// <summary>
        ///  到货信息 /api/TransferRegister/AdmissionList
        /// </summary>
        [Option("TeltarioApiArrivalData")]
        public string ApiArrivalData { get; set; } = "/api/TransferRegister/AdmissionList";
        #endregion

        /// <summary>
        /// Checks a freshly read plate against downloaded plans before weighing. Null means nothing
        /// to add, and a response with Cancel and the three message texts set rejects the plate.
        /// Otherwise the first matched plan row is copied into OrderInfo, where AfterSaved later
        /// reads serial_number as the plan id.
        /// </summary>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo pi)
        {
            LogHelper.Trace("AfterNewPlate");

            if (IsAppointmentVeryfy == false)
            {
                LogHelper.Trace("配置为平板不强绑定预约单，平板直接办理毛重");
                return null; //保留原逻辑，平板权重的车也要做完毛重流程。
            }

            var response = new CustomizePlateResponse();

            try
            {
                string plate = pi.Plate;

                LogHelper.Trace($"AfterNewPlate 平板磅 根据身份证采集到车牌号为：{plate}");

                //先直接根据车牌匹配预约车辆
                int count;
                // Only row 0 of the matched table is used below; count is not read.
                DataTable dt = car_planBLL.Instance.MathPlanCarNo(plate, out count, true);

                if (dt == null || dt.Rows.Count <= 0)
                {
                    response.Led = plate + (" 未预约");
                    response.Notify = plate + (" 未预约");
                    response.Voice = plate + (" 未预约");
                    response.Cancel = true;
                    return response;
                }


                #region 配置：去检测审核状态
                // "审核通过" is the status the downloader writes for visitorStatus 1, so with this
                // option on only plans downloaded as approved pass.
                if (IsAppointmentChecked)
                {
                    //不等于“审核通过”
                    if (dt.Rows[0]["status"].ToString() != ("审核通过"))
                    {
                        response.Led = plate + ("审核未通过");
                        response.Notify = plate + ("审核未通过");
                        response.Voice = plate + ("审核未通过");
                        response.Cancel = true;
                        return response;
                    }
                }
                #endregion

                #region "销售的时，强制要求去预约单绑定二维码"。
                // The downloader writes pound_type "1" for every purpose other than "采购", so with
                // binding on, any matched sales plan is rejected here and only purchase plans
                // reach the plate comparison and OrderInfo.
                if (dt != null && dt.Columns.Contains("pound_type") && dt.Rows[0]["pound_type"].ToString() == ("1"))
                {
                    response.Led = plate + ("销售 未绑定二维码"); //"请刷二维码获取预约单"
                    response.Notify = plate + ("销售 请刷二维码"); //"请刷二维码获取预约单"
                    response.Voice = plate + ("销售 请刷二维码"); ////"请刷二维码获取预约单"
                    response.Cancel = true;
                    return response;
                }
                #endregion

                // With loose plate matching on, the matched plan may carry a different plate. If
                // that plate has a linked record, CarPlate swaps it in; otherwise the response is
                // cancelled. In both cases the code goes on to fill OrderInfo below.
                if (opt.MatchOneWrongNum || opt.MatchTwoWrongNum) //全局数据： 尝试最多匹配1或2个不同车牌
                {
                    var icPlate = dt.Rows[0]["car_number"].ToString();
                    if (plate != icPlate)
                    {
                        if (PresetInfo10BLL.Instance.GetByCar(icPlate) != null) //身份证采集的车牌已是关联过的，使用匹配的车牌
                        {
                            response.CarPlate = icPlate;
                            LogHelper.Customize("平板磅 预约单[" + plate + "]匹配的身份证关联车牌已存在，根据预约单车牌[" + icPlate + "]登录");
                        }
                        else  //否则提示请去身份证登记绑定车牌
                        {
                            response.Led = plate + ("未匹配");
                            response.Notify = plate + ("请先去身份证登记绑定车牌");
                            response.Voice = plate + ("请先去身份证登记绑定车牌");
                            response.Cancel = true;
                        }
                    }
                }

                //动态属性赋值，兼容化处理...
                OrderInfo["carno"] = dt.Rows[0]["car_number"].ToString();
                // serial_number and car_serial both hold the plan id; AfterSaved falls back to
                // serial_number when the saved record has no car_serial.
                OrderInfo["serial_number"] = dt.Rows[0]["id"].ToString();
                // memo14 holds the received quantity taken from the extension field shsl, used
                // here as the forecast weight.
                OrderInfo["forecast_weight"] = dt.Rows[0]["memo14"].ToString();
                OrderInfo["pound_plate"] = dt.Rows[0]["car_number"].ToString();
                OrderInfo["驾驶人"] = dt.Rows[0]["driver"].ToString();
                OrderInfo["memo2"] = dt.Rows[0]["memo2"].ToString();
                OrderInfo["variety"] = dt.Rows[0]["variety"].ToString();
                OrderInfo["销售"] = dt.Rows[0]["memo3"].ToString();
                OrderInfo["car_serial"] = dt.Rows[0]["id"].ToString();
                OrderInfo["memo10"] = dt.Rows[0]["memo10"].ToString();
            }
            catch (Exception e)
            {
                // A failure is only logged, and the response is returned as it stood at the
                // exception, so OrderInfo may be partly filled and Cancel left unset.
                LogHelper.Error(e.Message);
            }

            return response;
        }

        /// <summary>
        /// 称重完成保存，获取到流水之后,增补订单，回写预约单签退状态
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public override SavedResponse AfterSaved(string sn)
        {
            // Every path returns null, failures included, since exceptions are caught and logged;
            // the work here is the side effects on plan and upload states.
            try
            {
                LogHelper.Trace("AfterSaved");

                var info = weight_informationBLL.Instance.GetModelByNo(sn);
                if (info != null)
                    LogHelper.Trace("保存完成后获取到流水号[" + info.serial_number + "]状态[" + info.data_status + "]");
                else
                {
                    LogHelper.Trace("保存完成后未获取到流水，返回");
                    return null;
                }

                // A complete record marks the appointment as used and sends the visitor
                // sign-off (sales plans), and sends the arrival to MES (purchase plans).
                if (info.data_status == weight_statusEnum.complete)//完成
                {
                    LogHelper.Trace("销售回传签退状态：进站预约单号");
                    string carSerial = info.car_serial;
                    // Falls back to the plan id that AfterNewPlate stored in OrderInfo, that is,
                    // the id from the most recent plate check.
                    if (string.IsNullOrEmpty(carSerial) && OrderInfo.Keys.Contains("serial_number"))
                    {
                        carSerial = OrderInfo["serial_number"].ToString();
                    }

                    LogHelper.Trace("car_serial:" + carSerial);
                    if (!string.IsNullOrWhiteSpace(carSerial))
                    {
                        // Marks the plan used before the sign-off; UploadSignOffData draws its
                        // work from used plans, so this plan also becomes a candidate for that
                        // sweep.
                        var res1 = car_planBLL.Instance.UpdateUsedState(carSerial);
                        LogHelper.Trace($"【{sn}】签退流水，回写预约单[{carSerial}]已驶离，结果：[{res1}]");
                        var plan = car_planBLL.Instance.Get(t => t.id == carSerial);
                        if (plan != null)
                        {
                            LogHelper.Trace("开始调用预约单签退");
                            // This overload is the sales sign-off and returns without any request
                            // for a plan whose pound_type is not "1".
                            Upload(plan);
                            LogHelper.Trace("预约单签退调用结束");
                        }
                    }

                }
                // Same condition as the block above, so a complete record also goes through the
                // MES arrival path. That path keeps only pound_type "2", so each record is sent by
                // at most one of the two uploads.
                if (info.data_status == weight_statusEnum.complete)//驶离
                {
                    LogHelper.Trace("进厂预约单回传签退状态：直接传serial_number给系统回调，我tm不会偷懒");
                    Upload(info);
                }

            }
            catch (Exception e)
            {
                LogHelper.Error($"AfterSaved:[{e}]");

            }
            return null;
        }

        /// <summary>
        /// Both jobs run on every tick and throttle themselves: downloads by
        /// AppointmentSyncInterval seconds, 300 by default, and sign-off sweeps by 20 seconds.
        /// </summary>
        protected override void OnTimer()
        {
            if (IsSyncAppointment) DownloadAppointments();
            if (IsSignOffState) UploadSignOffData();
        }

        /// <summary>
        /// Posts to the token path with no body and parses the reply. Network or parse failures are
        /// logged and give null, and callers still check for code "0" and a non-empty access_token
        /// before using it.
        /// </summary>
        private TokenResponse GetToken()
        {
            try
            {
                LogHelper.Trace("杭州安全认证开始鉴权");

                var hikHttpUtil = new HikHttpUtil(SecureCenterIP, SecureCenterPort, HikAppKey, HikAppSecret, SecureCenterIsHttps);
                LogHelper.Trace($"http工具：{SecureCenterIP}:{SecureCenterPort}");

                //api接口
                var url = ApiOauthToken;
                LogHelper.Trace($"url：" + url);

                var responseString = hikHttpUtil.Post(url);
                LogHelper.Trace($"返回Url：[{url}]返回Json: [{responseString}]");

                return Json.ToObject<TokenResponse>(responseString);

            }
            catch (Exception ex)
            {
                LogHelper.Trace($"错误：" + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// 下载预约单
        /// </summary>
        public void DownloadAppointments()
        {
            LogHelper.Trace($"杭州安全中心 预约单下载 【DownloadAppointments】");
            // Without a server address there is nothing to call, and this returns before the
            // timestamp is touched.
            if (string.IsNullOrWhiteSpace(this.SecureCenterIP))
            {
                LogHelper.Trace("没有录入IP地址参数，不知道怎么同步 - 示例单位");
                return;
            }

            LogHelper.Trace($"正在调用地址：{this.SecureCenterIP}");

            // With the default 300-second interval, a run stamped at 10:00:00 blocks further runs
            // until 10:05:00.
            if (DateTime.Now < this.lastDownloadTime.AddSeconds(this.AppointmentSyncInterval))
            {
                return; //小于联网间隔时间，返回
            }

            // The token is fetched before the try whose finally stamps lastDownloadTime, so a
            // token failure leaves the stamp unchanged and the next tick tries again instead of
            // waiting a full interval.
            var resp = GetToken();
            if (resp == null || resp.data == null || string.IsNullOrEmpty(resp.data.access_token))
            {
                LogHelper.Trace($"杭州安全中心预约单下载获取Token失败");
                return;
            }
            if (resp.code != "0")
            {
                LogHelper.Trace($"杭州安全中心预约单下载获取Token失败,code={resp.code}，msg={resp.msg}");
                return;
            }

            LogHelper.Trace($"获取Token成功");

            try
            {
                //api接口
                var url = this.ApiAppointmentRecords;

                // DateTime.Today is local midnight, so every run asks for all visits from the
                // start of the current day, and records from earlier runs that day are fetched and
                // saved again.
                var beginTimeStr = DateTime.Today.ToString("yyyy-MM-dd HH:mm:ss");
                LogHelper.Trace($"预约单的起始时间参数为：{beginTimeStr}");

                var query = new AppointmentQuery
                {
                    visitStartTimeBegin = beginTimeStr,
                    pageNo = 0,
                    pageSize = 1000
                };
                // totalPage is never changed inside the loop, so it makes one pass: pageNo goes
                // from 0 to 1 and a single page of up to 1000 records is requested.
                var totalPage = 1;
                query.pageNo = 0;

                var savedDataCount = 0;
                var hikHttpUtil = new HikHttpUtil(this.SecureCenterIP, this.SecureCenterPort, this.HikAppKey, this.HikAppSecret, this.SecureCenterIsHttps);

                while (query.pageNo < totalPage)
                {
                    query.pageNo++;
                    var requestBody = Json.ToJson(query, "yyyy-MM-dd HH:mm:ss");
                    LogHelper.Trace($"查询条件：" + requestBody);

                    var responseString = hikHttpUtil.Post(url, requestBody, resp?.data?.access_token);

                    LogHelper.Trace("返回Json: " + responseString);

                    var appointments = Json.ToObject<AppointmentResponse>(responseString);

                    // A failing page code is only logged; savedDataCount grows only from pages
                    // with code "0".
                    if (appointments?.code == "0")
                    {
                        var pageData = appointments?.data;
                        if (pageData != null)
                        {
                            LogHelper.Trace($"总记录数为:{pageData.total} , 当前页号为:{pageData.pageNo}");
                            var backList = pageData.list;
                            if (backList != null && backList.Count() > 0)
                            {
                                foreach (var item in backList)
                                {
                                    var plan = new car_planEntity();
                                    // Key and id are the invoice id followed by the visitor id, so
                                    // invoice "A1" and visitor "V7" give "A1V7", and the same pair
                                    // downloaded again yields the same key.
                                    plan.KeyId = item.invoiceId + item.visitorId;//钥匙牌号，我这边重新设置
                                    plan.id = item.invoiceId + item.visitorId;//主键，钥匙牌号和业务号的组合
                                    plan.memo1 = item.invoiceId;//预约单ID
                                    plan.created_time = item.beginTime?.ToString("yyyy-MM-dd HH:mm:ss");
                                    plan.entry_time = item.beginTime?.ToString("yyyy-MM-dd HH:mm:ss");
                                    plan.expire_time = item.finishTime?.ToString("yyyy-MM-dd HH:mm:ss");
                                    plan.download_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    plan.update_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                    plan.order_serial = item.invoiceNo;
                                    plan.memo2 = item.visitPurposeId;
                                    plan.memo3 = item.visitPurpose;
                                    // Only the exact purpose text "采购" makes a purchase plan, with
                                    // pound_type "2" and the supplier in consigner. Any other
                                    // purpose, null included, becomes a sales plan with the party
                                    // in consignee. This code later decides which upload path the
                                    // plan takes.
                                    if (item.visitPurpose == "采购")
                                    {
                                        plan.pound_type = "2";//2是采购
                                        plan.consignee = "_";
                                        plan.consigner = item.extensions?.field002;
                                    }
                                    else
                                    {
                                        plan.pound_type = "1";//1是销售
                                        plan.consigner = "_";
                                        plan.consignee = item.extensions?.field002;
                                    }

                                    plan.variety = item.extensions?.field001;
                                    // Keeps the text after the last dash when there is one, so
                                    // "P01-Yarn" becomes "Yarn", and the whole text otherwise;
                                    // memo18 and memo19 keep the full values for the MES upload.
                                    plan.memo11 = !string.IsNullOrEmpty(item.extensions?.hwmcjbh) && item.extensions.hwmcjbh.Contains("-") ? item.extensions.hwmcjbh.Split('-').LastOrDefault() : item.extensions?.hwmcjbh;
                                    plan.memo12 = !string.IsNullOrEmpty(item.extensions?.ghgsmcjbh) && item.extensions.ghgsmcjbh.Contains("-") ? item.extensions.ghgsmcjbh.Split('-').LastOrDefault() : item.extensions?.ghgsmcjbh;
                                    plan.memo13 = item.extensions?.gysscrq;
                                    plan.memo14 = item.extensions?.shsl;
                                    plan.memo15 = item.extensions?.sfsccgdhd;
                                    plan.memo16 = item.extensions?.shr;
                                    plan.memo17 = item.extensions?.gysph;
                                    plan.memo18 = item.extensions?.hwmcjbh;
                                    plan.memo19 = item.extensions?.ghgsmcjbh;
                                    plan.memo22 = item.extensions?.sfcz;
                                    // visitTime?.ToString() gives null when the visit time is
                                    // missing, and ToString() on a null invoicesStatus gives an
                                    // empty string; the status check below treats both as absent.
                                    plan.memo20 = item.visitTime?.ToString();
                                    plan.memo21 = item.invoicesStatus.ToString();

                                    plan.memo4 = item.visitorId;//供应商应用此参数存储这个

                                    // Status 2 with a visit time and invoicesStatus "1" breaks out
                                    // before any assignment, so status keeps the entity's own
                                    // default; every other status 2 becomes "未使用".
                                    switch (item.visitorStatus)
                                    {
                                        case 0: //0 待预约
                                            plan.status = "0";
                                            break;
                                        case 1: //1审核通过
                                            plan.status = "审核通过";
                                            break;
                                        case 2: // 2已离开
                                            if (!string.IsNullOrWhiteSpace(plan.memo20))//到站日期
                                            {
                                                if (plan.memo21 == "1")
                                                {
                                                    LogHelper.Trace("未强制称重，只做采集，强行设置为异常离开：" + plan.memo1);
                                                    LogHelper.Trace($"到站日期：{plan.memo20}，保存场次：{plan.memo21}");

                                                    LogHelper.Trace("状态：离开"); //有到站日期、保存场次为1的不给打印。这批IC卡只能用一次
                                                    break;
                                                }
                                            }
                                            //其他情况直接
                                            plan.status = "未使用";
                                            break;
                                        default:
                                            plan.status = "0";
                                            break;
                                    }
                                    //訪客狀態 0 待審核 1審核通過 2已離開
                                    plan.memo10 = item.visitorStatus.ToString();

                                    plan.car_number = item.plateNo;//车牌号 ok
                                    plan.phone = item.phoneNo;//手机号 ok
                                    plan.driver = item.visitorName;//驾驶员 ok
                                    plan.icid = item.certificateNo;//这个玩意就是身份证号码 ok


                                    // The return value of SaveCarPlan is summed as the count of
                                    // saved plans for the closing log line.
                                    savedDataCount += car_planBLL.Instance.SaveCarPlan(plan);
                                }
                            }
                            else
                            {
                                LogHelper.Trace("预约单列表为空");
                            }
                        }
                        else
                        {
                            LogHelper.Trace("预约单返回结果为空");
                        }
                    }
                    else
                    {
                        LogHelper.Trace($"杭州安全中心预约单下载失败:code={appointments?.code},msg={appointments?.msg}");
                    }
                }

                if (savedDataCount > 0)
                {
                    LogHelper.Trace($"成功保存了{savedDataCount}条预约单");
                }
                else
                {
                    LogHelper.Trace("预约单返回结果为空");
                }
            }
            catch (Exception e)
            {
                // An exception drops the remaining records of the run, and the finally still
                // stamps the time, so the next attempt waits a full interval.
                LogHelper.Error($"【精炼二期需求适配】PIS预约单下载处理失败：[{e}]");
                LogHelper.Trace($"到底失败了什么：" + e.Message);
                LogHelper.Trace($"到底报了什么错呢：" + e.StackTrace);
            }
            finally
            {
                this.lastDownloadTime = DateTime.Now;
            }
        }
        /// <summary>
        /// Sends the visitor sign-off for one plan. It returns without a request unless pound_type
        /// is "1", the translated memo15 flag reads "是", and memo4, the visitor id saved at
        /// download, is set. After a fresh token it posts the invoice id and records upload state 1
        /// on success or 2 on any failure.
        /// </summary>
        private void Upload(car_planEntity item)
        {
            // The reply's data must equal this true value for success, so false or a missing data
            // value counts as failure.
            var changeStatus = true;
            LogHelper.Trace("杭州安全中心 预约单回传 【Upload】");
            if (item == null)
            {
                LogHelper.Trace($"杭州安全中心预约单回传,预约单为NULL=】");
                return;
            }

            LogHelper.Trace("预约单回传Pound type:" + item.pound_type);

            if (item.pound_type?.Trim() != "1") //只处理销售
            {
                LogHelper.Trace("不处理的称重类型，预约单：" + item.KeyId);
                return;
            }
            LogHelper.Trace("预约单 - 是否需要回传状态:" + item.memo15);

            // memo15 holds the extension flag sfsccgdhd; here it goes through MultiLanguage before
            // the comparison, whereas the MES path compares the trimmed raw text.
            if (MultiLanguage.Instance.Trans(item.memo15) != "是") //使用配置做判断
            {
                LogHelper.Trace($"预约单不需要回传状态：{item.KeyId}");
                return;
            }

            if (string.IsNullOrEmpty(item.memo4))
            {
                LogHelper.Trace($"预约单未保存MES返回的入厂单PONo{item.KeyId}");
                return;
            }
            LogHelper.Trace("即将进行预约单回传~~");
            var resp = GetToken();
            if (resp == null || resp.data == null || string.IsNullOrEmpty(resp.data.access_token))
            {
                LogHelper.Trace($"杭州安全中心签退回传获取Token失败");
                return;
            }
            if (resp.code != "0")
            {
                LogHelper.Trace($"杭州安全中心签退回传获取Token失败,code={resp.code}，msg={resp.msg}");
                return;
            }

            try
            {
                // The body carries only the invoice id that was stored in memo1 at download.
                var signOffData = new
                {
                    visitorInvoiceId = item.memo1
                };

                //api接口
                var url = this.ApiSignOffPath;

                var requestBody = Json.ToJson(signOffData, "yyyy-MM-dd HH:mm:ss");
                // uri is built only for logging; the request itself goes through HikHttpUtil with
                // the configured address, port and scheme.
                string host = this.SecureCenterIsHttps ? "https://" : "http://";
                string uri = string.Format("{0}{1}:{2}{3}", host, this.SecureCenterIP, this.SecureCenterPort, url);
                LogHelper.Trace($"uri：[{uri}]");
                LogHelper.Trace($"请求信息：[{requestBody}]");

                var token = resp.data.access_token;
                // Only whether a token exists is logged; its value is masked.
                LogHelper.Trace("token:" + (string.IsNullOrEmpty(token) ? "" : "******"));
                LogHelper.Trace("visitorInvoiceId:" + item.memo1);
                LogHelper.Trace($"url: {url} , requestdata:{requestBody}");


                #region 启动杭州请求
                var hikHttpUtil = new HikHttpUtil(this.SecureCenterIP, this.SecureCenterPort, this.HikAppKey, this.HikAppSecret, this.SecureCenterIsHttps);
                var responseString = hikHttpUtil.Post(url, requestBody, token);
                #endregion
                LogHelper.Trace($"预约单Upload：[{item.KeyId}]返回Json: [{responseString}]");

                var signOffResult = Json.ToObject<SignOffResponse>(responseString);
                if (signOffResult?.code == "0" && signOffResult.data == changeStatus)
                {
                    // State 1 marks the sign-off as sent. State 2 marks a failed attempt, whether
                    // the service refused, the reply could not be read, or the call threw.
                    car_planBLL.Instance.SetUploadStateByKeyId(item.KeyId, 1);
                    LogHelper.Trace($"预约单签退上传成功：{item.KeyId}");
                }
                else
                {
                    car_planBLL.Instance.SetUploadStateByKeyId(item.KeyId, 2);
                    LogHelper.Error($"预约单签退上传失败：{item.KeyId},msg:{signOffResult?.msg}");
                }
            }
            catch (Exception ex)
            {
                car_planBLL.Instance.SetUploadStateByKeyId(item.KeyId, 2);
                LogHelper.Error($"预约单签退上传失败：{item.KeyId},msg:{ex}");
            }

        }
        /// <summary>
        /// 回传已过磅预约单的签退状态
        /// </summary>
        public void UploadSignOffData()
        {
            //检查更新时间 间隔 20秒回传一次预约单
            DateTime now = DateTime.Now;
            // Twenty-second throttle; the skip message is logged only on ticks whose seconds are a
            // multiple of ten, to limit repeats.
            if (now < this.lastUploadTime.AddSeconds(20))
            {
                if (now.Second % 10 == 0) //太刷屏了，我取余10s打印一次
                    LogHelper.Trace($"预约单签退上传，上次执行时间：[{ this.lastUploadTime}]，太短不处理。[{now}]");
                    
                return;
            }

            //预约上传查询的IsUsed字段为是（表示这张卡已经过磅）
            IEnumerable<string> unUploaded = car_planBLL.Instance.GeIsUsedToUpload(100);
            // Count() on a null result gives a null count, and null > 0 is false, so a null result
            // is handled like an empty one.
            var unUploadedCount = unUploaded?.Count();

            // The timestamp moves only after a sweep that found work, so an empty result starts no
            // 20-second wait and the next tick queries again.
            if (unUploadedCount > 0)
            {
                LogHelper.Trace($"杭州安全中心预约单签退上传信息,查询到需上传签退的预约单数量{unUploadedCount}");

                foreach (var item in unUploaded)
                {
                    // Each key leads to its own plan lookup and its own token request inside
                    // Upload.
                    this.UploadCarPlanSignOff(item);
                }

                //这个是更新时间
                this.lastUploadTime = DateTime.Now;
            }
        }
        /// <summary>
        /// 回传单个预约单的签退状态
        /// </summary>
        /// <param name="keyId"></param>
        public void UploadCarPlanSignOff(string keyId)
        {
            // Loads the plan by key and hands it to the sales sign-off; a key that no longer
            // resolves is logged and skipped.
            LogHelper.Trace($"杭州安全中心预约单签退进场");

            var item = car_planBLL.Instance.GetPlanByKeyId(keyId);

            if (item == null)
            {
                LogHelper.Trace($"杭州安全中心预约单签退进场，未找到可上传的预约单,KeyId={keyId}");
                return;
            }
            LogHelper.Trace("开始向安全中心回传签退信息");
            Upload(item);
            LogHelper.Trace($"向安全中心回传签退信息出厂出场");
        }

        #region 下载预约，签退回传


        /// <summary>
        /// 其实有两个回传点，1称重完毕的保存回调   2、记录记录修改保存结果
        /// </summary>
        /// <param name="e"></param>
        private void Upload(weight_informationEntity e)
        {
            // Entry for the MES arrival report of one weighing record, reached from AfterSaved and
            // the manual resend. It stops without touching upload state if the switch is off, the
            // record is null, it has no linked plan, the plan is missing, the plan's pound_type is
            // not "2", or its memo15 flag is not "是".
            LogHelper.Trace("MES回传信息 【Upload】" + (e?.serial_number ?? "空流水"));
            if (IsMESBackTransmit == false)
            {
                LogHelper.Trace("全局参数-MES回传未打开，不做回传");
                return;
            }

            if (e == null)
            {
                LogHelper.Error("参数为空");
                return;
            }

            LogHelper.Trace($"称重信息Upload--MES到港信息回传--到站信息回传：[{e.serial_number}]");

            if (string.IsNullOrWhiteSpace(e.car_serial)) //car_serial
            {
                LogHelper.Trace("无关联预约单数据，不执行回传，流水号为：" + e.serial_number);
                return;
            }

            LogHelper.Trace($"预约单号为：[{e.car_serial}]，流水号：" + e.serial_number);
            var arriPlan = car_planBLL.Instance.GetPlanById(e.car_serial);
            if (arriPlan == null)
            {
                LogHelper.Error($"预约单号为：[{e.car_serial}]无法查询，不执行回传，流水号：" + e.serial_number);
                return;
            }
            LogHelper.Trace($"预约单信息，id={arriPlan.id}，pound_type={arriPlan.pound_type}，memo15={arriPlan.memo15}，流水号：" + e.serial_number);

            if (arriPlan.pound_type?.Trim() != "2") //只处理购进
            {
                LogHelper.Trace($"预约单：{arriPlan.pound_type?.Trim()}，是销售的不做回传，流水号：" + e.serial_number);
                return;
            }

            // Raw trimmed comparison, unlike the translated comparison used in the sales sign-off.
            if (arriPlan.memo15?.Trim() == "是") //使用配置做判断
            {
                LogHelper.Trace($"后台开关配置判断预约单需要回传状态[{e.serial_number}]");

                this.Upload(e, arriPlan);

                LogHelper.Trace($"预约单[{e.serial_number}]MES过站回传完毕");
            }
            else
            {
                LogHelper.Trace($"配置判断预约单无需回传状态：[{arriPlan.memo15?.Trim()}]，[{e.serial_number}]");
            }
        }

        /// <summary>
        /// Builds the arrival body from the weighing record and the plan's extension fields and
        /// posts it to ApiMesUrl joined with ApiArrivalData. The outcome goes into the record's
        /// uploadZcState2 field: 1 for a reply code of 200, and 2 for an empty reply, an unparsable
        /// reply, any other code or an exception.
        /// </summary>
        private void Upload(weight_informationEntity w, car_planEntity plan)
        {
            LogHelper.Trace($"开始向MES回传到站信息[{w.serial_number}]");

            #region 下载 信息组装
            // memo18 and memo19 hold the full downloaded texts, and only a text with exactly one
            // dash is cut to its second part: "P01-Yarn" gives "Yarn", while "A-B-C" is sent
            // whole, unlike the last-part rule used for memo11 at download.
            string jillno = plan.memo18, cucname = plan.memo19;
            if (!string.IsNullOrEmpty(plan.memo18))
            {
                string[] jillstr = plan.memo18.Split('-');
                if (jillstr.Length == 2)
                {
                    jillno = jillstr[1];
                }
            }
            if (!string.IsNullOrEmpty(plan.memo19))
            {
                string[] cucstr = plan.memo19.Split('-');
                if (cucstr.Length == 2)
                {
                    cucname = cucstr[1];
                }
            }

            // Rewrites an eight-digit yyyyMMdd production date to yyyy-MM-dd on the in-memory
            // plan; any other format is sent as downloaded, and the plan object is not saved here.
            if (DateTime.TryParseExact(plan.memo13, "yyyyMMdd", null, System.Globalization.DateTimeStyles.None, out DateTime parsedDateTime))
            {
                var outputDateString = parsedDateTime.ToString("yyyy-MM-dd");
                plan.memo13 = outputDateString;
            }
            #endregion
            string data;
            try
            {
                // Bill type, organisation, department, warehouse and operator codes are sent
                // empty; arrival time is the first weighing time, formatted by the serializer as
                // yyyy-MM-dd HH:mm:ss.
                data = Json.ToJson(new
                {
                    billType = "",
                    orgCode = "",
                    deptCode = "",
                    warehouseCode = "",
                    batchNo = plan.memo17,//供应商批号
                    operatorCode = "",
                    remark = "",
                    arrivalTime = w.first_weighing_time,//毛重时间
                    supplierName = cucname,//供应商名称
                    details = new[]
                    {
                        new
                        {
                            // One detail line per record, with lineType fixed at "2", carrying the
                            // received quantity from memo14 and the plate of the weighing record.
                            lineType = "2",
                            quantity = plan.memo14,//实收数量
                            materialName = jillno,//物料名称
                            productionDate = plan.memo13,//供应商生产日期
                            vehicleNo = w.car_number//车牌号
                        }
                    }
                }, "yyyy-MM-dd HH:mm:ss");
                // Plain concatenation, so a trailing slash on the base URL and the leading slash
                // of the path both end up in the address.
                var url = ApiMesUrl + ApiArrivalData;
                LogHelper.Trace($"开始请求MES：[{w.serial_number}],[{url}]");
                LogHelper.Trace($"请求数据：[{w.serial_number}],[{data}]");
                // Unlike the appointment calls, this request goes through HttpHelper and sends no
                // token.
                var mes_resp = HttpHelper.PostText(url, data);
                LogHelper.Trace($"请求MES返回信息：[{w.serial_number}],[{mes_resp}]");
                if (string.IsNullOrEmpty(mes_resp))
                {
                    this.weight_informationBLL.SetZcUploadState(w.serial_number, 2, "uploadZcState2", string.Empty);
                    LogHelper.Error($"请求错误，MES无法返回信息" + w.serial_number);
                    return;
                }
                var mes_data = Json.ToObject<MesResponse>(mes_resp);
                if (mes_data == null)
                {
                    this.weight_informationBLL.SetZcUploadState(w.serial_number, 2, "uploadZcState2", string.Empty);
                    LogHelper.Error($"[{w.serial_number}],MES返回内容无法解析：[{mes_resp}]");
                    return;
                }
                LogHelper.Trace($"请求结果回传：[{w.serial_number}],[{mes_data.code}],[{mes_data.message}]");
                // Success is judged only by the code field in the parsed body.
                if (mes_data.code == 200)
                {

                    this.weight_informationBLL.SetZcUploadState(w.serial_number, 1, "uploadZcState2", string.Empty);
                    LogHelper.Trace($"[{w.serial_number}]到港信息MES回传结果：[成功][{mes_data.message}]");
                }
                else
                {
                    this.weight_informationBLL.SetZcUploadState(w.serial_number, 2, "uploadZcState2", string.Empty);
                    LogHelper.Error($"[{w.serial_number}]到港信息MES回传：[失败][返回Code：{mes_data.code}][错误信息：{mes_data.message}]");
                }

            }
            catch (Exception ex)
            {
                this.weight_informationBLL.SetZcUploadState(w.serial_number, 2, "uploadZcState2", string.Empty);
                LogHelper.Error($"[{w.serial_number}]到港信息MES回传错误:{ex.Message},{ex.StackTrace}");
            }

        }

        /// <summary>
        /// 手动重传单个记录
        /// </summary>
        /// <param name="sn">净重状态的过磅单号</param>
        public void ManualResendPurchaseDelivery(string sn)
        {
            // Resends unless the record already has uploadZcState2 equal to 1. A resend still
            // passes every check in Upload, so it can end without changing the state; a missing or
            // already-sent record is reported in a message box instead.
            var w = this.weight_informationBLL.GetModelByNo(sn);
            if (w != null && w.uploadZcState2 != 1)
            {
                Upload(w);
            }
            else
            {
                if (w == null)
                {
                    MessageBox.Show("找不到该记录");
                    return;
                }
                MessageBox.Show($"重传记录[{sn}][state = {w.uploadZcState2}]");
            }
        }

        /// <summary>
        /// Imports pasted appointment JSON of the same shape and with the same field mapping as the
        /// timed download, with no token or request. It returns true when the list has at least one
        /// record, even if none were saved. It returns false for a failing code, a missing page, an
        /// empty list or a parse error.
        /// </summary>
        public bool DownloadAppointments(string jsonData)
        {
            LogHelper.Trace($"手工下载MES预约单数据开始");
            car_planEntity plan;

            try
            {
                var appointments = Json.ToObject<AppointmentResponse>(jsonData);

                if (appointments?.code == "0")
                {
                    var pageData = appointments?.data;
                    if (pageData != null)
                    {
                        LogHelper.Trace($"磅房平板联网调用成功");
                        LogHelper.Trace($"总记录数为:{pageData.total} , 当前页号为:{pageData.pageNo}");
                        var backList = pageData.list;
                        var savedDataCount = 0;
                        if (backList != null && backList.Count() > 0)
                        {
                            foreach (var item in backList)
                            {
                                plan = new car_planEntity();
                                plan.KeyId = item.invoiceId + item.visitorId;//钥匙牌号，我这边重新设置
                                plan.id = item.invoiceId + item.visitorId;//主键，钥匙牌号和业务号的组合
                                plan.memo1 = item.invoiceId;//预约单ID
                                plan.created_time = item.beginTime?.ToString("yyyy-MM-dd HH:mm:ss");
                                plan.entry_time = item.beginTime?.ToString("yyyy-MM-dd HH:mm:ss");
                                plan.expire_time = item.finishTime?.ToString("yyyy-MM-dd HH:mm:ss");
                                plan.download_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                plan.update_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                plan.order_serial = item.invoiceNo;
                                plan.memo2 = item.visitPurposeId;
                                plan.memo3 = item.visitPurpose;
                                if (item.visitPurpose == "采购")
                                {
                                    plan.pound_type = "2";//2是采购
                                    plan.consignee = "_";
                                    plan.consigner = item.extensions?.field002;
                                }
                                else
                                {
                                    plan.pound_type = "1";//1是销售
                                    plan.consigner = "_";
                                    plan.consignee = item.extensions?.field002;
                                }

                                plan.variety = item.extensions?.field001;
                                plan.memo11 = !string.IsNullOrEmpty(item.extensions?.hwmcjbh) && item.extensions.hwmcjbh.Contains("-") ? item.extensions.hwmcjbh.Split('-').LastOrDefault() : item.extensions?.hwmcjbh;
                                plan.memo12 = !string.IsNullOrEmpty(item.extensions?.ghgsmcjbh) && item.extensions.ghgsmcjbh.Contains("-") ? item.extensions.ghgsmcjbh.Split('-').LastOrDefault() : item.extensions?.ghgsmcjbh;
                                plan.memo13 = item.extensions?.gysscrq;
                                plan.memo14 = item.extensions?.shsl;
                                plan.memo15 = item.extensions?.sfsccgdhd;
                                plan.memo16 = item.extensions?.shr;
                                plan.memo17 = item.extensions?.gysph;
                                plan.memo18 = item.extensions?.hwmcjbh;
                                plan.memo19 = item.extensions?.ghgsmcjbh;
                                // Without the null-conditional, ToString() on a missing visit time
                                // gives an empty string here, where the timed download stores
                                // null; both count as blank in the status check. memo22 is not
                                // filled on this path.
                                plan.memo20 = item.visitTime.ToString();
                                plan.memo21 = item.invoicesStatus.ToString();
                                LogHelper.Trace($"日期[{item.visitTime}],invoicesStatus[{item.invoicesStatus}]");

                                plan.memo4 = item.visitorId;//供应商应用此参数存储这个


                                switch (item.visitorStatus)
                                {
                                    case 0: //0 待预约
                                        plan.status = "0";
                                        break;
                                    case 1: //1审核通过
                                        plan.status = "审核通过";
                                        break;
                                    case 2: // 2已离开
                                        if (!string.IsNullOrWhiteSpace(plan.memo20))//到站日期
                                        {
                                            if (plan.memo21 == "1")
                                            {
                                                LogHelper.Trace("未强制称重，只做采集，强行设置为异常离开"); //有到站日期、保存场次为1的不给打印。这批IC卡只能用一次
                                                break;
                                            }
                                        }
                                        //其他情况直接
                                        plan.status = "未使用";
                                        break;
                                    default:
                                        plan.status = "0";
                                        break;
                                }
                                plan.memo10 = item.visitorStatus.ToString();

                                plan.car_number = item.plateNo;//车牌号 ok
                                plan.phone = item.phoneNo;//手机号 ok
                                plan.driver = item.visitorName;//驾驶员 ok
                                plan.icid = item.certificateNo;//这个玩意就是身份证号码 ok


                                // Counts the plans saved from the pasted list. Each one is rebuilt
                                // on the next loop pass.
                                savedDataCount += car_planBLL.Instance.SaveCarPlan(plan);
                            }
                            LogHelper.Trace($"本次下载MES[{savedDataCount}]个预约单");
                            return true;
                        }
                        else
                        {

                            LogHelper.Trace($"预约单列表为空");
                            return false;
                        }
                    }
                    else
                    {
                        LogHelper.Trace($"预约单返回结果为空");
                        return false;
                    }
                }
                else
                {
                    LogHelper.Trace($"杭州安全中心预约单下载失败:code={appointments?.code},msg={appointments?.msg}");
                    return false;
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"预约单下载处理失败：[{e}]");
                LogHelper.Trace($"报错原因：" + e.Message);
                LogHelper.Trace($"报错原因：" + e.StackTrace);
                return false;
            }
            finally
            {
                // Stamping the time here also holds back the next timed download for a full
                // interval after a manual import, whether or not it succeeded.
                this.lastDownloadTime = DateTime.Now;
            }
        }
        #endregion
    }
}
