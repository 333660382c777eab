/*
 * Customizes weighing for solid-waste trucks. A card swipe looks up the truck's preset and fills
 * order fields. BeforeSaving blocks unforecast first weighings and overweight second weighings of
 * type "0". After each save, a record tagged 修正磅 is posted to a remote check-weight API. Upload
 * state is written to memo20 and passed to SetZcUploadState: 1 on success or for records already
 * marked, 3 when the API answers with another code. When no reply comes back, only
 * SetZcUploadState receives 2. ReUpload retries up to 100 pending records, after a reset that runs
 * at most once per 300 seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.nordemex
{
    /// <summary>
    /// Registers this class as the "nordemex" customizer; the GUID is the lookup key and must stay
    /// unique across customizers.
    /// </summary>
    [CustomizeKey("0B133DC7-7CFD-423C-B800-6B7E2CE6D418", "nordemex")]
    public class GuFei : Customizer
    {
        /// <summary>
        /// Private constructor: Instance is the only object, so its option values and the static
        /// fweightype are shared by every caller.
        /// </summary>
        private GuFei()
        { }
        public static readonly GuFei Instance = new GuFei();

        /// <summary>
        /// UploadWeight joins this with ApiSolcCheckWeight by plain concatenation, so the pair must
        /// form a full URL; a blank domain skips the request.
        /// </summary>
        [Option("DGOMApiDomain")]
        public string ApiDomain { get; set; } = "https://api.example";

        [Option("DGOMApiSolcCheckWeight")]
        public string ApiSolcCheckWeight { get; set; } = "/device/solcCheckWeight";

        /// <summary>
        /// AuthCode and WeighbridgeId are sent as code and id in every check-data payload.
        /// </summary>
        [Option("DGOMAuthCode")]
        public string AuthCode { get; set; } = "YOUR_AUTH_CODE";

        [Option("DGOMBridgeId")]
        public string WeighbridgeId { get; set; }

        /// <summary>
        /// Static and set by BeforeSaving; AfterCardReceived reads the type of the card's own truck
        /// from the main window instead.
        /// </summary>
        private static string fweightype;

        private readonly weight_informationBLL bll = weight_informationBLL.Instance;

        /// <summary>
        /// Preset table searched by card number in AfterCardReceived; Field2 gives the display
        /// type, Field16 and Field17 fill memo38 and memo37.
        /// </summary>
        private PresetInfo<PresetInfo10Entity> presetInfo = new PresetInfo<PresetInfo10Entity>();
        
        // 在这里实现上传失败的流水的补传
        public override void ReUpload()
        {
            // The error-state reset is throttled, then each pending serial number goes through the
            // same UploadWeightInfo path that AfterSaved uses.
            SetErrorUploadState();
            foreach (var sn in GetCanUploadSerialNumbers())
            {
                UploadWeightInfo(sn);
            }
        }
        // 保存前调用此方法(非手动称重)，可修改流水的值
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            var dic = args.Dic;
            var result = new CustomizeResponse();
            if (dic != null && dic.Count() > 0)
            {
                // Keeps memo20, the field ModifyField uses for upload state, out of the data being
                // saved. This happens before the manual check, so it applies to manual weighings
                // too.
                var  removekey = new string[] { "memo20" };
                foreach (var key in removekey)
                {
                    if (dic.ContainsKey(key))
                    {
                        dic.Remove(key);
                        LogHelper.Customize(key + " removed.");
                    }
                }
            }
            // Manual weighings return null here, so they skip both the forecast check and the
            // overweight check.
            if (args.IsManual)
            {
                return null;
            }

            bool isFirst = args.IsFirst;
            // A missing free_weights_type cancels the save. Any type other than "0" falls through
            // to Cancel = false at the end.
            if (dic.ContainsKey("free_weights_type"))//判断是否是固废过磅
            {
                fweightype = dic["free_weights_type"].ToString();
                if (dic["free_weights_type"].ToString() == "0")
                {
                    if (isFirst)//第一次过磅需要判断，车牌是否预报
                    {
                        // Both keys must be present and non-empty; AfterCardReceived copies them
                        // from the preset. If either is missing or empty, the first weighing is
                        // cancelled with 车辆未预报.
                        if (dic.ContainsKey("memo38") && dic.ContainsKey("memo37"))
                        {
                            if (!dic["memo38"].IsEmpty() && !dic["memo37"].IsEmpty())
                            {
                                result.Cancel = false;
                                return result;
                            }
                        }

                        result.Cancel = true;
                        result.Notify = result.Voice = "车辆未预报";
                        result.Led = "车辆未预报";
                        return result;
                    }
                    else//称重后，判断是否超重
                    {
                        string weightMode = string.Empty;
                        if (dic.ContainsKey("weigh_mode"))
                        {
                            weightMode = dic["weigh_mode"].ToString();
                        }
                        decimal weight = dic["gross_weight"].ToDecimal();
                        // Limit used when weigh1 exists but contains none of the axle labels
                        // below, so such weighings effectively pass.
                        decimal maxWeight = 1000000; 
                        if (dic.ContainsKey("weigh1"))
                        {
                            // Labels are tested in order 18, 25, 31, 43, 49 and the first match
                            // wins. Example: weigh1 "25轴", mode not 双向, gross 26000 gives 26000 >
                            // 25000, so the save is cancelled; in 双向 mode the limit is 25.
                            if (dic["weigh1"].ToString().Contains("18轴"))
                            {
                                maxWeight = weightMode == "双向" ? 18 : 18000;
                            }
                            else if (dic["weigh1"].ToString().Contains("25轴"))
                            {
                                maxWeight = weightMode == "双向" ? 25 : 25000;
                            }
                            else if (dic["weigh1"].ToString().Contains("31轴"))
                            {
                                maxWeight = weightMode == "双向" ? 31 : 31000;
                            }
                            else if (dic["weigh1"].ToString().Contains("43轴"))
                            {
                                maxWeight = weightMode == "双向" ? 43 : 43000;
                            }
                            else if (dic["weigh1"].ToString().Contains("49轴"))
                            {
                                maxWeight = weightMode == "双向" ? 49 : 49000;
                            }
                        }
                        else
                        {
                            // Without weigh1, no limit can be chosen, so the save is cancelled and
                            // the axle name from weigh_axle_name is shown.
                            result.Cancel = true;
                            result.Notify = string.Format("当前称重轴:{0}未添加,请重新设置", dic["weigh_axle_name"]);
                            result.Voice = string.Format("当前称重轴:{0}未添加,请重新设置", dic["weigh_axle_name"]);
                            result.Led = string.Format("标重增设,{0}", dic["weigh_axle_name"]);
                            return result;
                        }
                        if (weight > maxWeight)
                        {
                            // Overweight cancels the save but still sets OpenGate, so the truck is
                            // let through without a record.
                            result.Cancel = true;
                            result.Notify = string.Format("车辆超重,{0}", dic["weigh_axle_name"]);
                            result.Voice = string.Format("车辆超重,{0}", dic["weigh_axle_name"]);
                            result.Led = string.Format("车辆超重,{0}", dic["weigh_axle_name"]);
                            result.OpenGate = true;
                            return result;
                        }
                    }

                }

            }
            else
            {
                fweightype = string.Empty;
                result.Cancel = true;
                result.Notify = "称重类型加载错误";
                result.Voice = "称重类型加载错误";
                result.Led = "称重类型加载错误";
                return result;
            }

            // Reached by type "0" weighings that pass their checks and by every other weighing
            // type.
            result.Cancel = false;
            return result;
        }

        // 保存后调用此方法
        public override SavedResponse AfterSaved(string serialNumber)
        {
            // The boolean from UploadWeightInfo is ignored; retries rely on ReUpload instead.
            if (!string.IsNullOrWhiteSpace(serialNumber))
            {
                UploadWeightInfo(serialNumber);
            }
            return null;
        }

        public bool UploadWeightInfo(string sn)
        {
            bool success = false;
            try
            {
                if (!string.IsNullOrWhiteSpace(sn))
                {
                    var wi = bll.GetModelByNo(sn);
                    // Only 修正磅 records with positive net weight are uploaded; others return false
                    // without touching any state.
                    if (wi?.memo21 == "修正磅" && wi != null)
                    {
                        if (wi.net_weight>0)
                        {
                            // memo20 parsing to 0 marks a record not yet uploaded; any other value
                            // is treated as done and state 1 is set without a request.
                            if (wi.memo20.ToInt32() == 0)
                            {
                                var temp = new System.Collections.Generic.Dictionary<string, object>()
                                {
                                    { "序列号",wi.serial_number},
                                    { "车牌",wi.car_number},
                                    { "粤磅类型",wi.memo21},
                                    { "毛重",wi.gross_weight},
                                    { "皮重",wi.tare_weight},
                                    { "净重",wi.net_weight},
                                    { "时间",wi.weighing_time},
                                };
                                // Logs a labelled snapshot of the record only; this dictionary is
                                // not sent.
                                LogHelper.Customize("待上传的信息:" + Json.ToJson(temp, "00"));
                                // The net weight is sent in the grossWeight field.
                                var data = new DGOMCheckData
                                {
                                    id = this.WeighbridgeId,
                                    carNo = wi.car_number,
                                    grossWeight = wi.net_weight,
                                    checkTime = wi.weighing_time,
                                    code = this.AuthCode
                                };
                                // Only unit1 "吨" keeps the value as is; any other unit, or null,
                                // is divided by 1000: net 25000 becomes 25.000.
                                if (wi.unit1?.ToLower()!="吨")
                                {
                                    data.grossWeight=wi.net_weight* 0.001m;
                                }
                                var weight = new DGOMWeight
                                {
                                    checkData= data
                                };
                                var str = this.UploadWeight(weight);
                                // Success requires reply code 200. Another code writes 3. An empty
                                // reply sets state 2 only and leaves memo20 unchanged.
                                if (!string.IsNullOrWhiteSpace(str))
                                {
                                    var objMsg = Json.ToObject<DGOMResponse>(str);
                                    success = objMsg?.code == 200;
                                    if (success)
                                    {
                                        ModifyField(sn, 1);
                                        SetZcUploadState(sn, 1);
                                    }
                                    else
                                    {
                                        ModifyField(sn, 3);
                                        SetZcUploadState(sn, 3);
                                    }
                                }
                                else
                                {
                                    SetZcUploadState(sn, 2);
                                }
                                string resultString = success ? "成功" : "失败";
                                LogHelper.Customize(string.Concat(sn, "上传", resultString));
                            }
                            else
                            {
                                SetZcUploadState(sn, 1);
                            }

                        }
                        

                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with the serial number and false is returned; states
                // already written stay as they are.
                LogHelper.Error("上传重量出错:" + ex.Message+"--序列号:"+sn);
            }
            return success;
        }

        /// <summary>
        /// Returns the raw reply text, or null when the domain is blank, weight is null, or the
        /// post throws.
        /// </summary>
        public string UploadWeight(DGOMWeight weight)
        {
            string result = null;
            string json = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(this.ApiDomain) && weight != null)
                {
                    string url = this.ApiDomain + this.ApiSolcCheckWeight;
                    json = weight.ToJson("00");
                    result = HttpHelper.PostText(address: url, body: json);
                    LogHelper.Customize("上传重量，请求数据:" + json + "、回应数据：" + result);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("上传重量请求出错:" + ex.Message + "--请求数据：:" + json);
            }
            return result;
        }

        private int ModifyField(string sn, int uploadstatus)
        {
            // Writes the status as text into memo20 and returns the count UpdateField reports.
            return bll.UpdateField(sn, "memo20", uploadstatus.ToString());
        }

        private void SetErrorUploadState()
        {
            // Throttles the reset: a call 200 s after the last reset does nothing; one after 301 s
            // resets and restarts the window.
            if ((DateTime.Now - LastReUploadTime).TotalSeconds > 300)
            {
                LastReUploadTime = DateTime.Now;
                bll.ResetErrorZcUploadState();
            }
        }

        private IEnumerable<string> GetCanUploadSerialNumbers()
        {
            // Caps the batch at 100; bll.TOP and bll.LIMIT place the cap in the form the bll's SQL
            // needs.
            int limit = 100;
            string sql = $"SELECT {bll.TOP(limit)} serial_number FROM {bll.TableName} " +
                $"WHERE (`memo20` = {bll.IsNull} OR `memo20` = {bll.IsNull}) AND `memo21` = '修正磅' " +
                $"{bll.LIMIT(limit)}";
            return bll.Dapper.Query<string>(sql);
        }


        // 刷卡成功后调用此方法
        public override CustomizePlateResponse AfterCardReceived(string cardId)
        {
            CustomizePlateResponse result = new CustomizePlateResponse();

            // Looks up the preset whose Field1 equals the swiped card number.
            var preset = presetInfo.Get(x => x.Field1 == cardId);
            if (preset != null)
            {
                CurrentCarInfo.RemoteCardNumber = cardId;
                string type = preset.Field2;
                // The type chosen in the main window for the truck on the scale, not the last save's.
                string fweightype = IMain?.GetFieldText(x => x.free_weights_type);
                // Maps type "0", "1" and "2" to labels; any other value, including null when IMain
                // is null, becomes 未知物质.
                if (fweightype == "0")
                {
                    OrderInfo["type"] = "异常车辆";
                }
                else if (fweightype == "1")
                {
                    OrderInfo["type"] = "灼烧物过磅";
                }
                else if (fweightype == "2")
                {
                    OrderInfo["type"] = "收费物过磅";
                }
                else
                {
                    OrderInfo["type"] = "未知物质";
                }
                // These are the keys BeforeSaving requires on a first type-0 weighing.
                OrderInfo["memo38"] = preset.Field16;
                OrderInfo["memo37"] = preset.Field17;
                result.Cancel = false;
                result.Led = string.Concat(type, "车辆:", cardId);
                result.Voice = string.Concat(type, " 车辆:", cardId);
                result.Notify = string.Concat(type, " 车辆:", cardId);
                return result;
            }

            // An unknown card is not cancelled here; it only shows messages saying the truck is
            // not forecast.
            result.Cancel = false;
            result.Led = string.Concat(cardId, "未预报");
            result.Voice = string.Concat(cardId, "车辆未预报");
            result.Notify = string.Concat(cardId, "车辆未预报");
            return result;
        }
        /// <summary>
        /// Request body: the check data is nested under checkData.
        /// </summary>
        public class DGOMWeight
        {
            public DGOMCheckData checkData { get; set; }
        }
        public class DGOMCheckData
        {
            public string id { get; set; }
            public string carNo { get; set; }
            public string checkTime { get; set; }
            /// <summary>
            /// Nullable; carries the net weight, converted to tons unless unit1 is already 吨.
            /// </summary>
            public decimal? grossWeight { get; set; }
        
            public string code { get; set; }
        }

        public class DGOMResponse
        {
            /// <summary>
            /// UploadWeightInfo treats only 200 as success.
            /// </summary>
            public int code { get; set; }
            public string msg { get; set; }
            public object data { get; set; }
        }

    }
}
