/*
 * Connects a weighing station to an external order system through HTTP form posts. When a plate is
 * read, AfterNewPlate looks up the order and fills OrderInfo and the LED, voice and notify texts.
 * After a record is saved and before the vehicle leaves, ASyncSendApiData uploads the first weight
 * or the final result with pictures, then asks for a compliance verdict and decides whether to
 * cancel. The instance keeps per-vehicle state in l_ApiOnece, l_ApiResult and l_sn. Reset clears
 * that state, first passing the last serial number to the int overload of ASyncSendApiData when no
 * passing verdict was stored. Each request is signed by GenerateSecret before reflection turns its
 * properties into form fields.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

using Weighing;
using Weighing.BLL;
using Weighing.Comm;
using Weighing.Comm.HardwareControl;
using Weighing.Entity;

namespace Customize.fenredex
{
    /// <summary>
    /// The single instance is shared, so the l_ fields and tm below hold state for one vehicle at a
    /// time across every call.
    /// </summary>
    [CustomizeKey("75E24099-F49D-4CCA-8DCD-D4EAC3CEEF4E", "fenredex")]
    public class SymeVan : Customizer
    {
        readonly DateTime now = DateTime.Now;
        /// <summary>
        /// Shared data-access object that loads records by serial number, writes upload status and
        /// runs the SQL in the int overload.
        /// </summary>
        weight_informationBLL weightBll = weight_informationBLL.Instance;

        /// <summary>
        /// Private, so Instance is the only object this class creates. It disables the base
        /// reupload and sets the gate-open delay flag on IMain.
        /// </summary>
        private SymeVan()
        {
            ReuploadEnable = false;
            IMain.IsGateOpenDelay = true;
        }
        public static readonly SymeVan Instance = new SymeVan();

        /// <summary>
        /// Each endpoint URL is ApiDomain plus a path joined by plain concatenation, so any
        /// separating slash must be in one of the two values. When ApiDomain is blank, every API
        /// method returns without sending.
        /// </summary>
        string _ApiDomain;
        [Option("ZENDANEXApiDomain")]
        public string ApiDomain { get => _ApiDomain; set => _ApiDomain = value; }

        /// <summary>
        /// A blank path disables only its own call.
        /// </summary>
        string _ApiGetInfo = bi.ady(-284376208);
        [Option("ZENDANEXApiApiGetInfo")]
        public string ApiGetInfo { get => _ApiGetInfo; set => _ApiGetInfo = value; }

        string _ApiFirstWeigh = bi.ady(-284376403);
        [Option("ZENDANEXApiFirstWeigh")]
        public string ApiFirstWeigh { get => _ApiFirstWeigh; set => _ApiFirstWeigh = value; }

        string _ApiWeightResult = bi.ady(-284376443);
        [Option("ZENDANEXApiWeightResult")]
        public string ApiWeightResult { get => _ApiWeightResult; set => _ApiWeightResult = value; }

        string _ApiIsCompliant = bi.ady(-284376325);
        [Option("ZENDANEXApiIsCompliant")]
        public string ApiIsCompliant { get => _ApiIsCompliant; set => _ApiIsCompliant = value; }

        /// <summary>
        /// When true, a record whose weighing_type is not the automatic value is let through even
        /// after the compliance logic cancelled it.
        /// </summary>
        bool _IgnoreApiResultIfManual = true;
        [Option("ZENDANEXIgnoreApiResultIfManual")]
        public bool IgnoreApiResultIfManual { get => _IgnoreApiResultIfManual; set => _IgnoreApiResultIfManual = value; }

        /// <summary>
        /// When false, a plate is cancelled unless the order lookup returns a result. This includes
        /// the cases where the API is unconfigured or the call throws.
        /// </summary>
        bool _AllowUnknowCar = false;

        [Option("ZENDANEXAllowUnknowCar")]
        public bool AllowUnknowCar { get => _AllowUnknowCar; set => _AllowUnknowCar = value; }

        /// <summary>
        /// The call must come before l_sn is cleared, because it receives l_sn. It runs for any
        /// stored verdict other than 1, including 0 when no verdict arrived.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            if (l_ApiResult != 1)
            {
                ASyncSendApiData(l_sn, l_ApiResult);
            }
            // Clearing these lets the next vehicle upload again and ask for a fresh compliance
            // verdict.
            l_ApiOnece = false;
            l_ApiResult = 0;
            l_sn = string.Empty;

        }

        public override CustomizePlateResponse AfterNewPlate(PlateInfo info)
        {
            CustomizePlateResponse rsp = new CustomizePlateResponse();
            var car_number = info.Plate;

            //如果车号未变化 就取消这次识别
            if (car_number == base.CurrentCarInfo.CarNumber && OrderInfo.Any())
            {
                rsp.Cancel = true;
                LogHelper.Customize(bi.ady(-284376368));
                return rsp;
            }
            else
            {
                base.CurrentCarInfo.CarNumber = car_number;
            }

            // This default answer stands when the plate is blank, when the lookup returns null
            // (blank domain or path), or when an exception occurs: the plate is cancelled unless
            // AllowUnknowCar is set.
            rsp = new CustomizePlateResponse
            {
                Cancel = !AllowUnknowCar,
                Led = bi.ady(-284376555),
                Voice = bi.ady(-284376555),
                Notify = bi.ady(-284376452)
            };

            if (!string.IsNullOrWhiteSpace(car_number))
            {
                try
                {
                    var order = GetOrderInfo(car_number);
                    if (order != null)
                    {
                        if (order.result != null)
                        {
                            var result = order.result;

                            // OrderInfo is cleared only when a result arrives, so a lookup without
                            // a result leaves the earlier fields in place.
                            OrderInfo.Clear();

                            if (!string.IsNullOrWhiteSpace(result.carNumber))
                            {
                                // The order's plate wins. For example, if "A1" is read but the
                                // order says "A2", the mismatch is logged and shown, and
                                // rsp.CarPlate and all texts use "A2".
                                if (result.carNumber != car_number)
                                {
                                    LogHelper.Customize(bi.ady(-284376487));
                                    IMain?.ShowMsg(bi.ady(-284373600) + car_number + bi.ady(-284275216) + result.carNumber);
                                }
                                car_number = result.carNumber;
                                rsp.CarPlate = result.carNumber;
                                OrderInfo[bi.ady(-284261417)] = result.carNumber;
                            }

                            OrderInfo[bi.ady(-284261774)] = result.receiver;
                            OrderInfo[bi.ady(-284264119)] = result.sender;
                            OrderInfo[bi.ady(-284260036)] = result.goods;
                            OrderInfo[bi.ady(-284173710)] = result.remark;
                            OrderInfo[bi.ady(-284243352)] = result.type;
                            OrderInfo[bi.ady(-284243331)] = result.weighman;

                            // A found order admits the vehicle regardless of AllowUnknowCar.
                            rsp.Cancel = false;
                            rsp.Led = car_number + bi.ady(-284246747) + result.type + bi.ady(-284246747) + result.goods + bi.ady(-284246747) + result.remark;
                            rsp.Voice = car_number + bi.ady(-284230341) + result.type + bi.ady(-284230341) + result.goods + bi.ady(-284230341) + result.remark;
                            rsp.Notify = car_number + bi.ady(-284230341) + result.type + bi.ady(-284230341) + result.goods + bi.ady(-284230341) + result.qty + bi.ady(-284230341) + result.remark;
                        }
                        else
                        {
                            // The server answered without a result; its msg goes into Notify.
                            rsp.Cancel = !AllowUnknowCar;
                            rsp.Led = bi.ady(-284373623);
                            rsp.Voice = bi.ady(-284373623);
                            rsp.Notify = car_number + bi.ady(-284230341) + order.msg;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Cancel keeps its default here; only Notify and the error log carry the
                    // failure.
                    rsp.Notify = bi.ady(-284264103) + car_number + bi.ady(-284230341) + ex.Message;
                    LogHelper.Error(ex.Message);
                }
            }

            return rsp;
        }


        #region 获取订单详情

        /// <param name="car_number">车牌号</param>
        private OrderResponse GetOrderInfo(string car_number)
        {
            // Exceptions from the post or the JSON parsing are not caught here; AfterNewPlate
            // catches them.
            var req = new Request()
            {
                carNumber = car_number,
            };
            OrderResponse rlt = null;
            var url = ApiDomain + ApiGetInfo;
            if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiGetInfo))
            {
                // GenerateSecret must run before the reflection below so that timestamp and secret
                // become form fields. GetProperties on the runtime type takes each public
                // property, and null values stay null.
                req.GenerateSecret();
                var parmDic = req.GetType().GetProperties().ToDictionary(k => k.Name, k => k.GetValue(req)?.ToString());
                var rc = HttpHelper.PostFormData(url, parmDic);
                LogHelper.Customize($"{bi.ady(-284373994)}{Json.ToJson(parmDic, bi.ady(-284244025))}{bi.ady(-284233125)}{rc}");
                rlt = Json.ToObject<OrderResponse>(rc);
            }

            return rlt;
        }
        #endregion


        #region 首次写入重量

        /// <summary>
        /// Returns true only when result.response in the reply equals the expected value. It writes
        /// status 1 on success or 2 otherwise through UpdateZCStatus. Missing config or a missing
        /// serial number returns false without touching the status; an exception is logged and also
        /// gives false.
        /// </summary>
        bool FirstwriteWeightApi(weight_informationEntity info)
        {
            bool isYl = false;
            var sn = info?.serial_number;

            if (string.IsNullOrWhiteSpace(ApiDomain) || string.IsNullOrWhiteSpace(ApiFirstWeigh) || string.IsNullOrWhiteSpace(sn))
                return isYl;

            try
            {
                var req = new FirstWeighInfo()
                {
                    poundNumber = sn,
                    carNumber = info.car_number,
                    weightOne = info.first_weight_value?.ToString(),
                    weightOneTime = info.first_weighing_time,
                };
                req.GenerateSecret();
                var westParm = req.GetType().GetProperties().ToDictionary(k => k.Name, k => k.GetValue(req)?.ToString());
                // Picture paths are sent as files keyed by file name. The query is deferred, so
                // Count() and the post each enumerate it.
                var files = PictureManager.GetPicturesBySerialNumber(sn)
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(p => new KeyValuePair<string, string>(Path.GetFileName(p), p));
                LogHelper.Customize(string.Format(bi.ady(-284373895), files.Count()));
                var url = ApiDomain + ApiFirstWeigh;
                var rc = HttpHelper.PostFormData(url, westParm, files);
                LogHelper.Customize($"{bi.ady(-284373930)}{Json.ToJson(req, bi.ady(-284244025))}{bi.ady(-284233125)}{rc}");
                isYl = Json.ToObject<WeighResponse>(rc)?.result?.response == bi.ady(-284263158);
                int st = isYl ? 1 : 2;
                // UpdateZCStatus counts as written when it returns more than 0; the outcome is
                // only logged.
                var uped = weightBll.UpdateZCStatus(sn, st) > 0;
                LogHelper.Customize(string.Format(bi.ady(-284373069), sn, isYl.SuccessMsg(), st, uped.SuccessMsg()));
            }
            catch (Exception ex)
            {
                LogHelper.Error(bi.ady(-284373034) + ex.Message);
            }

            return isYl;
        }
        #endregion




        #region 写入称重结果
        /// <summary>
        /// Follows the same flow as FirstwriteWeightApi for the finished record, adding the second
        /// weight and time. Although typed bool?, it returns only true or false, because the
        /// comparison yields a bool.
        /// </summary>
        bool? SecondarywriteWeightApi(weight_informationEntity info)
        {
            bool? isYl = false;
            var sn = info?.serial_number;

            if (string.IsNullOrWhiteSpace(ApiDomain) || string.IsNullOrWhiteSpace(ApiWeightResult) || string.IsNullOrWhiteSpace(sn))
                return isYl;

            try
            {
                var req = new SecondWeightInfo()
                {
                    poundNumber = sn,
                    carNumber = info.car_number,
                    weightOne = info.first_weight_value.ToString(),
                    weightOneTime = info.first_weighing_time,
                    weightTwo = info.second_weight_value.ToString(),
                    weightTwoTime = info.second_weighing_time,
                };
                req.GenerateSecret();
                var wwParm = req.GetType().GetProperties().ToDictionary(k => k.Name, k => k.GetValue(req)?.ToString());
                var files = PictureManager.GetPicturesBySerialNumber(sn)
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .Select(p => new KeyValuePair<string, string>(Path.GetFileName(p), p));
                LogHelper.Customize(string.Format(bi.ady(-284373895), files.Count()));

                var url = ApiDomain + ApiWeightResult;
                var rc = HttpHelper.PostFormData(url, wwParm, files);
                LogHelper.Customize($"{bi.ady(-284373237)}{Json.ToJson(wwParm, bi.ady(-284244025))}{bi.ady(-284233125)}{rc}");
                isYl = Json.ToObject<WeighResponse>(rc)?.result?.response == bi.ady(-284263158);
                // stt and uped are only log texts; st is the value written.
                var stt = bi.ady(-284244664);
                int st = 2;
                if (isYl == true)
                {
                    stt = bi.ady(-284244641);
                    st = 1;
                }
                var uped = weightBll.UpdateZCStatus(sn, st) > 0 ? bi.ady(-284244641) : bi.ady(-284244664);
                LogHelper.Customize(string.Format(bi.ady(-284373152), sn, stt, st, uped));
            }
            catch (Exception ex)
            {
                LogHelper.Error(bi.ady(-284373369) + ex.Message);
            }

            return isYl;
        }
        #endregion




        #region 订单合规性检查

        /// <param name="car_number">车牌号</param>
        private IsCompliantResponse IsCompliant(string car_number, string sn)
        {

            // Throttled: a request is sent only if more than 3 seconds have passed since the last
            // parsed answer stored in tm; otherwise null is returned. Example: an answer at
            // 10:00:00 means a call at 10:00:02 returns null without a request, while a call at
            // 10:00:04 sends one. tm starts at DateTime.MinValue, so the first complete call is
            // never throttled. A call that throws leaves tm unchanged.
            IsCompliantResponse rlt = null;
            if (!string.IsNullOrWhiteSpace(ApiDomain) && !string.IsNullOrWhiteSpace(ApiIsCompliant) && !string.IsNullOrWhiteSpace(car_number) && !string.IsNullOrWhiteSpace(sn))
            {
                try
                {

                    if (DateTime.Now > tm.AddSeconds(3))
                    {
                        var url = ApiDomain + ApiIsCompliant;
                        var req = new IsCompliantRequest
                        {
                            carNumber = car_number,
                            poundNumber = sn,
                        };
                        req.GenerateSecret();

                        var parmDic = req.GetType().GetProperties().ToDictionary(k => k.Name, k => k.GetValue(req)?.ToString());
                        var rc = HttpHelper.PostFormData(url, parmDic);
                        LogHelper.Customize($"{bi.ady(-284373260)}{Json.ToJson(parmDic, bi.ady(-284244025))}{bi.ady(-284233125)}{rc}");
                        rlt = Json.ToObject<IsCompliantResponse>(rc);
                        tm = DateTime.Now;
                    }

                }
                catch (Exception ex)
                {
                    LogHelper.Error(bi.ady(-284373457) + ex.Message);
                }
            }

            return rlt;
        }

        #endregion


        #region 判断重量情况 是否有 给系统写入
        private bool CheckWeight(weight_informationEntity info)
        {

            bool isszc = false;
            string sn = info?.serial_number ;
            try
            {
                // The upload is chosen by data_status: one value sends the first weight, another
                // sends the finished result. Any other status returns false without a call.
                if (info != null)
                {
                    var status = info.data_status;
                    if (status == bi.ady(-284274341))
                    {
                        //写入第一次重量
                        isszc = FirstwriteWeightApi(info);
                    }
                    else if (status == bi.ady(-284232332))
                    {
                        //写入称重结果
                        isszc = SecondarywriteWeightApi(info) == true;
                    }


                }


            }
            catch (Exception ex)
            {
                LogHelper.Error(bi.ady(-284200434) + sn + bi.ady(-284230341) + ex.Message);
            }

            return isszc;

        }


        #endregion



        #region  订单合规性检查 写入给系统
        /// <summary>
        /// Stores sn in l_sn for BeforeLeaving and Reset, then lets ASyncSendApiData fill the
        /// response.
        /// </summary>
        public override SavedResponse AfterSaved(string sn)
        {
            SavedResponse rsp = new SavedResponse();
            l_sn = sn;
            ASyncSendApiData(sn, rsp);
            return rsp;
        }

        public override CustomizeResponse BeforeLeaving(string serialNumber)
        {
            // Acts on l_sn from AfterSaved, not on serialNumber. With no save since the last
            // Reset, l_sn is empty and rsp is returned unchanged.
            CustomizeResponse rsp = new CustomizeResponse();
            try
            {
                var sn = l_sn;
                ASyncSendApiData(sn, rsp);
            }
            catch (Exception ex)
            {
                LogHelper.Error(bi.ady(-284373610) + ex.Message);
            }

            return rsp;
        }


        #region 写入订单合规性检查
        /// <summary>
        /// l_ApiOnece latches true after a successful upload, so later calls skip the upload.
        /// l_ApiResult holds the compliance verdict: 0 none, 1 pass, 2 not found, per the case
        /// labels.
        /// </summary>
        private bool l_ApiOnece;
        private int l_ApiResult;
        string l_sn = string.Empty;
        /// <summary>
        /// rsp is passed with in, which only prevents reassigning the reference; its properties are
        /// still set here. A failed upload cancels. A finished record with verdict 1 is admitted,
        /// while verdict 0 or 2 cancels. Any other verdict, or a status other than finished, leaves
        /// rsp as given. A manual record may then be admitted through IgnoreApiResultIfManual.
        /// </summary>
        private void ASyncSendApiData(string sn, in CustomizeResponse rsp)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(sn))
                {
                    var data = weightBll.GetModelByNo(sn);
                    // An unknown serial number leaves rsp unchanged.
                    if (data != null)
                    {
                        var car_number = data.car_number;
                        // True for any weighing_type other than the automatic value tested in the
                        // int overload.
                        var modbusNoVerifySerise = data.weighing_type != bi.ady(-284373533);
                        if (!l_ApiOnece)
                        {
                            // Retried on every call until an upload succeeds.
                            l_ApiOnece = CheckWeight(data);
                        }

                        if (l_ApiOnece)
                        {
                            //已完成
                            if (data.data_status == bi.ady(-284232332))
                            {
                                IsCompliantResponse result = null;
                                //请求合规性检查结果
                                //在车辆驶出前存储接口返回值 不允许一旦检查不合规就再也过不去
                                if (l_ApiResult == 0)
                                {
                                    result = IsCompliant(car_number, sn);
                                    l_ApiResult = result?.result?.isCompliant ?? 0;
                                }

                                //显示给客户看
                                var txt = result?.result?.message ?? result?.msg;

                                //根据状态提示
                                switch (l_ApiResult)
                                {
                                    case 0://合规性检查不通过
                                        rsp.Cancel = true;
                                        rsp.Led = car_number + bi.ady(-284248691) + txt + bi.ady(-284373518);
                                        rsp.Voice = car_number + bi.ady(-284230341) + txt + bi.ady(-284373567);
                                        rsp.Notify = sn + bi.ady(-284249582) + car_number + bi.ady(-284249582) + txt + bi.ady(-284373716);
                                        break;
                                    case 1://合规性检查通过
                                        rsp.Cancel = false;
                                        rsp.Led = car_number + bi.ady(-284248691) + txt + bi.ady(-284373701);
                                        rsp.Voice = car_number + bi.ady(-284373760);
                                        rsp.Notify = sn + bi.ady(-284249582) + car_number + bi.ady(-284249582) + txt + bi.ady(-284373655);
                                        break;
                                    case 2://没查到 手动过磅
                                        rsp.Cancel = true;
                                        rsp.Led = car_number + bi.ady(-284248691) + txt + bi.ady(-284373682);
                                        rsp.Voice = car_number + bi.ady(-284373675);
                                        rsp.Notify = sn + bi.ady(-284249582) + car_number + bi.ady(-284249582) + txt + bi.ady(-284373834);
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                        else //接口未写入成功
                        {
                            // The upload has not succeeded yet, so the vehicle is cancelled; the
                            // next call retries the upload.
                            rsp.Cancel = true;
                            rsp.Led = car_number + bi.ady(-284373861);
                            rsp.Voice = car_number + bi.ady(-284373788);
                            rsp.Notify = sn + bi.ady(-284249582) + car_number + bi.ady(-284373773);
                        }

                        //过磅合规性检查
                        if (rsp.Cancel)
                        {
                            //人工过磅放行
                            if (modbusNoVerifySerise && IgnoreApiResultIfManual)
                            {
                                rsp.Cancel = false;
                                LogHelper.Customize(bi.ady(-284373796));
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(bi.ady(-284373955) + ex.Message);
            }

        }

        /// <summary>
        /// 根据条件小票来传入相关结果
        /// </summary>
        private void ASyncSendApiData(string sn, int t)
        {
            // Reset calls this when the vehicle leaves without a passing verdict. For a finished
            // record of the automatic weighing type, it runs the SQL with these values as
            // parameters: the status set to the first-weigh value CheckWeight uses, gross taken
            // from the first weight, and tare and net empty.
            try
            {
                if (!string.IsNullOrWhiteSpace(sn) && t != 1)
                {
                    var BLL = this.weightBll;
                    var data = BLL.GetModelByNo(sn);
                    if (data?.data_status == bi.ady(-284232332))
                    {
                        //自动称
                        if (data?.weighing_type == bi.ady(-284373533))
                        {
                            // BLL.TableName makes the statement target the data-access object's
                            // table.
                            var sql = bi.ady(-284257794) + BLL.TableName + bi.ady(-284373405);
                            var obj = new weight_informationEntity()
                            {
                                serial_number = sn,
                                data_status = bi.ady(-284274341),
                                gross_weight = data.first_weight_value,
                                gross_weight_time = data.first_weighing_time,
                                tare_weight = default,
                                tare_weight_time = null,
                                net_weight = null,
                            };
                            // The day log and grid refresh happen only if a row was affected.
                            if (BLL.Dapper.ExecuteBySql(sql, obj) > 0)
                            {
                                DayLogBLL.Instance.WriteLog(string.Format(bi.ady(-284374582), sn, t));
                                IMain?.RefreshGridData();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(bi.ady(-284374727) + ex.Message);
            }
        }
        #endregion

        #endregion


        /// <summary>
        /// Time of the last parsed compliance answer; only IsCompliant's throttle reads it.
        /// </summary>
        private DateTime tm;


        #region 补发接口
        public override void ReUpload()
        {
        }

        #endregion
    }

    /// <summary>
    /// Signing helper used by every request type in this file.
    /// </summary>
    public static class Ext
    {
        public static void GenerateSecret(this Request req)
        {
            // Sets timestamp to the DateTimeHelper Unix timestamp minus 1000, and secret to the
            // MD5 of that timestamp inserted into a fixed format. A null request is ignored. Call
            // it after building the request and before reflecting its properties into form fields.
            if (req != null)
            {
                req.timestamp = DateTimeHelper.GetUnixTimestamp(true) - 1000;
                req.secret = Md5Helper.GetMD5String(string.Format(bi.ady(-284374754), req.timestamp));
            }
        }
    }
}
