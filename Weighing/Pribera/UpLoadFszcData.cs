/*
 * Sends weighing records to an overload-checking service by overriding two upload hooks of
 * UpLoadRalvolinData: one for inbound weighings and one for outbound weighings. Each path reads a
 * DataRow and normalises its fields. It then requires at least one photo and one video from
 * GetImageVideo, records progress in weight_information.upload_ym_status, and Base64-encodes the
 * JSON record into a form posted with the authorize id. Finally it maps the reply onto a final
 * status. Static counters, guarded by static locks and shared by every instance, count consecutive
 * records without media. The lookup helpers turn text labels into service codes, with a fallback
 * code for unknown labels.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Text;
using Weighing.BLL;
using Weighing.Comm;
using System.Data;
using System.Linq;
using System.Web;

namespace Weighing.Pribera
{
    /// <summary>
    /// 佛山超载数据上传类，用于将称重数据上传至佛山超载系统
    /// </summary>
    [Aop]
    public class UpLoadFszcData : UpLoadRalvolinData
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public UpLoadFszcData()
        {
        }
        #endregion

        #region 上传超限超载数据
        /// <summary>
        /// 上传已审核进站过磅数据
        /// </summary>
        /// <param name="dr">DataRow</param>
        /// <returns>true 成功，false 失败</returns>
        protected override bool UpLoadData(DataRow dr)
        {
            // Inbound hook. It returns true only when the service accepts the record and the
            // status update touches a row.
            return this.UpLoadFszcData2(dr);
        }
        #endregion

        #region 上传出站过磅超限超载数据
        /// <summary>
        /// 上传出站过磅超限超载数据
        /// </summary>
        /// <param name="dr">DataRow</param>
        /// <returns>true 成功，false 失败</returns>
        protected override bool UpLoadOutVehicleData(DataRow dr)
        {
            // Outbound hook. The record is keyed by its attachprocessid rather than its own
            // neworderno.
            return this.UpLoadFszcOutVehicleData(dr);
        }
        #endregion

        #region 获取车辆类型
        /// <summary>
        /// 获取车辆类型
        /// </summary>
        /// <param name="vehicleType"></param>
        /// <returns></returns>
        public string GetVehicleType(string vehicleType)
        {
            return this.GetVehicleTypeNum(vehicleType);
        }
        #endregion

        #region 获取车辆颜色
        /// <summary>
        /// 获取车辆颜色
        /// </summary>
        /// <param name="strColor"></param>
        /// <returns></returns>
        public string GetVehicleColor(string strColor)
        {
            return this.GetVehicleColorNum(strColor);
        }
        #endregion

        #region 获取车牌类型
        /// <summary>
        /// 获取车牌类型
        /// </summary>
        /// <param name="plateType"></param>
        /// <returns></returns>
        public int GetPlateType(string plateType)
        {
            return this.GetPlateTypeByNum(plateType);
        }
        #endregion

        #region 获取车牌颜色
        /// <summary>
        /// 获取车牌颜色
        /// </summary>
        /// <param name="strColor"></param>
        /// <returns></returns>
        public int GetPlateColor(string strColor)
        {
            return this.GetPlateColorByNum(strColor);
        }
        #endregion

        /// <summary>
        /// Lock for the inbound miss counter. It is static, so every instance and thread shares it.
        /// </summary>
        private static object _signer2 = new object();
        /// <summary>
        /// Lock for the outbound miss counter, kept separate so inbound and outbound misses do not
        /// reset each other.
        /// </summary>
        private static object _signerEf2 = new object();
        /// <summary>
        /// Counts consecutive inbound records that had no photo or no video, across all order
        /// numbers. A success on any order resets it to 0.
        /// </summary>
        private static int _prevFzCzUploadOkCount = 0;
        /// <summary>
        /// Outbound counterpart of the inbound miss counter, used by UpLoadFszcOutVehicleData.
        /// </summary>
        private static int _prevEfFzCzUploadOkCount = 0;
        /// <summary>
        /// Vehicle type labels checked by position. A match at an even index gives is4G 1 and a
        /// match at an odd index gives 2. It starts empty, so is4G keeps its default of 1.
        /// </summary>
        private string[] _wzxx = new string[0];

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
        /// O'K becomes O''K. Null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return (value ?? string.Empty).Replace("'", "''");
        }

        private int GetPlateTypeByNum(string plateType)
        {
            // Fallback code returned for any label not found in the table.
            int iType = 99;
            // The table is rebuilt on every call and keys are matched exactly.
            // Dictionary.ContainsKey throws ArgumentNullException for a null label.
            Dictionary<string, int> items = new Dictionary<string, int>() {
                { "第三套新版民用车牌", 1},
                { "第四套新版民用车牌", 2},
                { "第一套民用车牌", 3},
                { "第二套民用车牌", 4},
                { "第二套新版军队车牌", 5},
                { "第二套新版使馆车牌", 6},
                { "第二套新版武警车牌", 7},
                { "第二套新版警用车牌", 8},
                { "第三套民用大型汽车号牌", 9},
                { "第四套新能源汽车号牌", 10},
                { "第四套新版举重车牌", 11},
                { "第四套新版香港出入境车牌", 12},
                { "第四套新版澳门出入境车牌", 13},
                { "第二代上牌港澳入出境车牌", 14},
                { "第二代上牌现役军队车牌", 15},
                { "第二代上牌武警车牌", 16},
                { "第二代教练车牌", 17},
                { "第二代入出境车牌", 18},
                { "使馆车牌", 19},
                { "领馆车牌", 20},
                { "第三代教练车牌", 21},
                { "第三代入出境车牌", 22},
                { "第三代上牌港澳入出境车牌", 23},
                { "第三代上牌现役军队车牌", 24},
                { "无牌", 99}
            };
            if (items.ContainsKey(plateType))
            {
                iType = items[plateType];
            }
            return iType;
        }

        private int GetPlateColorByNum(string strColor)
        {
            // Fallback colour code 9, which is also the value for the 其他 entry.
            int iCol = 9;
            // Values are byte and widen to int on assignment. For example, 黄色 gives 2.
            Dictionary<string, byte> plateColors = new Dictionary<string, byte>() {
                { "蓝色", 1},
                { "黄色", 2},
                { "白色", 3},
                { "黑色", 4},
                { "绿色", 5},
                { "其他", 9}
            };
            if (plateColors.ContainsKey(strColor))
            {
                iCol = plateColors[strColor];
            }
            return iCol;
        }

        private string GetVehicleColorNum(string strColor)
        {
            // Removes every 浅 character before the lookup, so 浅蓝 becomes 蓝 and maps to "02". A
            // null colour throws NullReferenceException here.
            strColor = strColor.Replace("浅", string.Empty);
            // Codes are two-digit strings. Unknown labels return "99".
            string color = "99";
            Dictionary<string, string> items = new Dictionary<string, string>() {
                { "蓝", "02"},
                { "黄", "05"},
                { "白", "10"},
                { "白2", "12"},
                { "白3", "11"},
                { "灰", "07"},
                { "灰2", "09"},
                { "灰3", "08"},
                { "紫", "06"},
                { "其他", "99"}
            };
            if (items.ContainsKey(strColor))
            {
                color = items[strColor];
            }
            return color;
        }

        private string GetVehicleTypeNum(string vehicleType)
        {
            // Unknown labels fall back to "QY". Known labels map to either "DC" or "HY".
            string type = "QY";
            Dictionary<string, string> vehicleTypes = new Dictionary<string, string>() {
                { "客车", "DC"},
                { "大型客车", "DC"},
                { "中型客车", "DC"},
                { "小型客车", "DC"},
                { "微型客车", "DC"},
                { "面包车", "DC"},
                { "越野客车", "DC"},
                { "卧铺客车", "DC"},
                { "卧铺客车1", "DC"},
                { "卧铺客车2", "DC"},
                { "卧铺客车3", "DC"},
                { "卧铺客车4", "DC"},
                { "卧铺客车5", "DC"},
                { "大客车", "DC"},
                { "中客车", "DC"},
                { "小客车", "DC"},
                { "大班车", "DC"},
                { "中班车", "DC"},
                { "小班车", "DC"},
                { "带拖挂客车", "DC"},
                { "铰接客车", "DC"},
                { "校车", "DC"},
                { "救护车", "DC"},
                { "房车", "DC"},
                { "自备房车", "DC"},
                { "公路客车", "DC"},
                { "营运客车", "DC"},
                { "城市公交", "DC"},
                { "公路客运", "DC"},
                { "长途客运", "DC"},
                { "短途客运", "DC"},
                { "混合客车", "DC"},
                { "公共汽车", "DC"},
                { "出租", "DC"},
                { "其他客车", "DC"},
                { "大型货车", "HY"},
                { "中型货车", "HY"},
                { "小型货车", "HY"},
                { "微型货车", "HY"},
                { "轻微型货车", "HY"},
                { "微卡", "HY"},
                { "轻型货车", "HY"},
                { "重型货车", "HY"},
                { "半挂牵引车", "HY"},
                { "牵引车", "HY"},
                { "中重型货车", "HY"},
                { "轻重型货车", "HY"},
                { "皮卡", "HY"},
                { "其他货车", "HY"},
                { "危险品运输车", "HY"},
                { "平板车", "HY"},
                { "低平板车", "HY"},
                { "平板拖车", "HY"},
                { "拖炮车", "HY"},
                { "轻散货", "HY"},
                { "载货汽车", "HY"},
                { "轿运车", "HY"},
                { "其他", "QY"}
            };
            if (vehicleTypes.ContainsKey(vehicleType))
            {
                type = vehicleTypes[vehicleType];
            }
            return type;
        }

        /// <summary>
        /// The inbound flow runs in this order: read fields, fetch media, mark the row ready,
        /// optionally require a serial number, post, then set the final status. Paths that return
        /// inside the try skip the fallback update at the end.
        /// </summary>
        private bool UpLoadFszcData2(DataRow dr)
        {
            // Order number used as the media lookup key, in every SQL filter, and after the prefix
            // as the dataId.
            string newOrderNo = ConvertHelper.GetString(dr["neworderno"]);
            DateTime tareTime = ConvertHelper.GetDateTime(dr["tare_time"]);
            string vehicleType2 = ConvertHelper.GetString(dr["vehicletype"]);
            int is4G = 1;
            for (int i = 0; i < _wzxx.Length; i++)
            {
                if (_wzxx[i] == vehicleType2)
                {
                    _log.Trace("特殊车牌是否需要边云: " + vehicleType2);
                    // The last match wins. With no match, is4G stays 1 and the serial number check
                    // below is skipped.
                    is4G = i % 2 + 1;
                }
            }
            string vehicleNumber = ConvertHelper.GetString(dr["vehicle_number2"]);
            // An empty plate falls back to a fixed placeholder text so plateNo is never blank.
            vehicleNumber = !string.IsNullOrEmpty(vehicleNumber) ? vehicleNumber : "无车牌";
            string plateColor2 = ConvertHelper.GetString(dr["color"]);
            plateColor2 = !string.IsNullOrEmpty(plateColor2) ? plateColor2 : "其他";
            // Axle text such as "6轴" loses the 轴 suffix before conversion, giving 6.
            int shaftCount = ConvertHelper.GetInt(ConvertHelper.GetString(dr["planzhs"]).Replace("轴", string.Empty));
            double tare = ConvertHelper.GetDouble(dr["tare"]);
            double approvedLoad = ConvertHelper.GetDouble(dr["approvedload"]);
            double overload = ConvertHelper.GetDouble(dr["overload"]);
            double overrun = ConvertHelper.GetDouble(dr["overrun"]);
            double overrunLimit = ConvertHelper.GetDouble(dr["overrunlimit"]);
            // Strictly greater. An overrun equal to its limit counts as not overloaded.
            int isOverload = (overrun > overrunLimit ? 1 : 0);
            // Formats to at most two decimals without trailing zeros. For example, 12.345 gives
            // "12.35" and 10 gives "10".
            string loadRate = overrun.ToString("0.##");
            // Strips the 米 suffix, so "12.5米" becomes 12.5. The entry later multiplies it by 100,
            // giving 1250.
            double length = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["LengthLimits"]).Replace("米", string.Empty));
            double width = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["WidthLimits"]).Replace("米", string.Empty));
            double maxHeight = ConvertHelper.GetDouble(ConvertHelper.GetString(dr["HeightLimits"]).Replace("米", string.Empty));
            string VehicleColor = ConvertHelper.GetString(dr["planhbys"]);
            string goodsName = ConvertHelper.GetString(dr["cargotypenamm"]);
            int tyreNum = ConvertHelper.GetInt(dr["planlts"]);
            // When beiyong1 is "kg", ignoring case and surrounding spaces, tare, approved load and
            // overload are multiplied by 1000, so 25 becomes 25000. Overrun and its limit are not
            // scaled.
            if (ConvertHelper.GetString(dr["beiyong1"]).Trim().ToLower() == "kg")
            {
                tare *= 1000;
                approvedLoad *= 1000;
                overload *= 1000;
            }
            string sql2 = string.Empty;
            try
            {
                // 照片列表
                List<UpLoadRalvolinDataModel.ImageArray> pics = new List<UpLoadRalvolinDataModel.ImageArray>();
                // 视频列表
                List<UpLoadRalvolinDataModel.VideoArray> vids = new List<UpLoadRalvolinDataModel.VideoArray>();
                // Uses the inbound picture and video paths with direction "IN". The lists are
                // filled through ref.
                bool hasImgVideo = GetImageVideo(newOrderNo, _picturePath, _videoPath, "IN", ref pics, ref vids);
                if (_isWritePriberaLog)
                {
                    if (pics != null && vids != null)
                    {
                        _log.Trace(string.Format("单号：{0}查询照片及视频文件：照片 {1} 个，视频 {2} 个", newOrderNo, pics.Count, vids.Count));
                    }
                    else
                    {
                        _log.Trace("单号：" + newOrderNo + " 未查询到照片及视频文件");
                    }
                }
                // A missing photo or video counts as a miss. Only from the fourth consecutive miss
                // onward (counter above 3) is the row set to status 11 and upload_ym_count
                // incremented, and rows already in status 1, 2, 4, 6 or 10 are left alone.
                if (!hasImgVideo || pics == null || pics.Count < 1 || vids == null || vids.Count < 1)
                {
                    lock (_signer2)
                    {
                        _prevFzCzUploadOkCount++;
                        if (_prevFzCzUploadOkCount > 3)
                        {
                            string sql = "update weight_information set upload_ym_status = 11, upload_ym_msg = '单号 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 未查询到照片或视频',upload_ym_count = upload_ym_count + 1 where not upload_ym_status in ( 1, 2, 4 , 6,10) and neworderno = '" + EscapeSql(newOrderNo) + "'";
                            weight_informationBLL.Instance.Execute(sql);
                        }
                    }
                    return false;
                }
                // Any inbound record that has media resets the shared miss counter, including for
                // other order numbers.
                lock (_signer2)
                {
                    _prevFzCzUploadOkCount = 0;
                }
                // Status 4 marks media as ready. The same exclusion list keeps finished or
                // other-state rows unchanged.
                sql2 = "update weight_information set upload_ym_status = 4, upload_ym_msg = '单号 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 照片及视频已就绪' where not upload_ym_status in ( 1, 2, 4 , 6,10) and neworderno = '" + EscapeSql(newOrderNo) + "'";
                weight_informationBLL.Instance.Execute(sql2);
                // Taken before posting and embedded in the success message written below.
                string timestamp = GetTimestamp();
                // For is4G other than 1, a serial number must exist for this plate and tare time.
                // If none exists, the method returns false and the row keeps status 4.
                if (is4G != 1)
                {
                    string tmpsn = weight_informationBLL.Instance.GetSerialNumber(vehicleNumber, tareTime);
                    if (tmpsn.IsEmpty())
                    {
                        return false;
                    }
                }
                _log.Trace("非红外地磅");
                // 对象
                UpLoadFszcDataEntry item = new UpLoadFszcDataEntry
                {
                    dataId = UpLoadRalvolinData._prefix + newOrderNo,
                    checkId = UpLoadRalvolinData._checkId,
                    checkTime = tareTime,
                    plateNo = vehicleNumber,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(plateColor2),
                    plateType = 99,
                    vehicleColor = GetVehicleColor(VehicleColor),
                    vehicleType = GetVehicleType(vehicleType2),
                    isDangerous = 0,
                    axleNum = shaftCount,
                    tyreNums = ((tyreNum != 0) ? tyreNum : (shaftCount * 2)),
                    limitWeight = approvedLoad,
                    vehicleWeight = tare,
                    isOverWeight = isOverload,
                    overWeight = overload,
                    loadRate = loadRate,
                    vehicleLong = (length * 100.0),
                    vehicleWidth = (width * 100.0),
                    vehicleHeight = (maxHeight * 100.0),
                    vehicleSpeed = 0,
                    imageArray = pics,
                    videoArray = vids,
                    isDirect = "IN"
                };
                // Applies to the DateTime properties of the entry, such as checkTime.
                IsoDateTimeConverter timeConverter = new IsoDateTimeConverter
                {
                    DateTimeFormat = "yyyy-MM-dd HH:mm:ss"
                };
                string json = string.Empty;
                string requestJson = string.Empty;
                // This JSON still holds the media lists. It is the payload Base64-encoded into the
                // data field.
                json = JsonConvert.SerializeObject(item, timeConverter);
                // 请求对象
                Dictionary<string, object> dics = new Dictionary<string, object>
                {
                    { "authorizeId", _authorizeId },
                    { "data", EncodeBase64(json) }
                };
                // An option replaces the id with its UTF-8 URL-encoded form.
                if (Options.CzAuthorizeIdEnCode)
                {
                    dics["authorizeId"] = HttpUtility.UrlEncode(_authorizeId, Encoding.UTF8);
                }
                // An extra form field DIV00=1 is added when _isSave2Gdzc is set.
                if (_isSave2Gdzc)
                {
                    dics["DIV00"] = "1";
                }
                // Counts are read before the lists may be set to null, so the log line still
                // reports them.
                int picCount = item.imageArray.Count;
                int vidCount = item.videoArray.Count;
                // Nulling the lists changes only requestJson, which is used for logging. The
                // posted data was already encoded from json above.
                if (UpLoadRalvolinData._fileUploadMode != "4分割")
                {
                    item.imageArray = null;
                    item.videoArray = null;
                }
                requestJson = JsonConvert.SerializeObject(item, timeConverter);
                // The authorize code is masked as *** in this log entry.
                if (Options.IsWritePriberaBase64Log)
                {
                    // 写入原始数据与Base64json到Log
                    LogHelper.Write(newOrderNo, string.Format("url:{0} UpAuthCode:{1} data:{2}", UpLoadRalvolinData._czRequestURL, "***", dics["data"]), true);
                }
                if (_isWritePriberaLog)
                {
                    _log.Trace($"单号：{newOrderNo}开始执行上传超限超载：url：{UpLoadRalvolinData._czRequestURL} authorizeId：*** data：{requestJson} 照片数：{picCount} 视频数：{vidCount}");
                }
                string result = Post(UpLoadRalvolinData._czRequestURL, string.Empty, dics, true, false);
                if (_isWritePriberaLog)
                {
                    _log.Trace("单号：" + newOrderNo + " 上传后返回值," + UpLoadRalvolinData._czRequestURL + "返回值：" + result);
                }
                // An empty reply skips the status checks and falls through to the fallback update.
                if (!string.IsNullOrEmpty(result))
                {
                    // A malformed reply, or a null rsmsg in the checks below, throws and is
                    // handled by the catch.
                    UpLoadGdczDataModel.FSReturnMsg returnMsg = JsonConvert.DeserializeObject<UpLoadGdczDataModel.FSReturnMsg>(result);
                    // Accepted means code 200 without the duplicate-data text, or code 500 whose
                    // message says the record was already pushed.
                    if ((returnMsg.rscode == 200 && !returnMsg.rsmsg.Contains("数据重复，数据ID")) || (returnMsg.rscode == 500 && returnMsg.rsmsg.Contains("已推送过")))
                    {
                        // Status 1 is written only if the row is not already 1. If no row changes,
                        // the method logs and falls through to the fallback.
                        sql2 = "update weight_information set upload_ym_status = 1, upload_ym_msg = '单号 " + timestamp + " 上传成功 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where upload_ym_status <> 1 and neworderno = '" + EscapeSql(newOrderNo) + "'";
                        if (weight_informationBLL.Instance.Execute(sql2) > 0)
                        {
                            _log.Trace($"单号 {newOrderNo}上传自建超限超载成功 {returnMsg.rscode}");
                            return true;
                        }
                        _log.Trace("单号 " + newOrderNo + " 上传自建超限超载成功,但更新状态失败。");
                    }
                    else
                    {
                        _log.Trace(string.Format("上传超限超载失败 {0}：{1}", returnMsg.rscode, returnMsg.rsmsg));
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Trace("单号 " + newOrderNo + " 上传超限超载失败，捕捉到未处理的异常信息：" + ex.Message);
            }
            // Fallback for every failure that reaches here, including exceptions. It sets status 4
            // with a timestamp but never overwrites status 1.
            sql2 = "update weight_information set upload_ym_status = 4, upload_ym_msg = '单号 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where upload_ym_status <> 1 and neworderno = '" + EscapeSql(newOrderNo) + "'";
            weight_informationBLL.Instance.Execute(sql2);
            return false;
        }

        private bool UpLoadFszcOutVehicleData(DataRow dr)
        {
            // The outbound record is keyed by attachprocessid. Without one, the method returns
            // false and writes nothing.
            string newOrderNo = ConvertHelper.GetString(dr["attachprocessid"]);
            if (string.IsNullOrEmpty(newOrderNo))
            {
                return false;
            }
            ConvertHelper.GetString(dr["roadname"]);
            // The row's own neworderno identifies the linked inbound check. It is sent as
            // checkDataId and later marked as pushed.
            string checkOrderNo = ConvertHelper.GetString(dr["neworderno"]);
            DateTime tareTime = ConvertHelper.GetDateTime(dr["tare_time"]);
            DateTime firstTime = ConvertHelper.GetDateTime(dr["first_join_time"]);
            // The second join time is sent as outTime.
            DateTime secondTime = ConvertHelper.GetDateTime(dr["second_join_time"]);
            ConvertHelper.GetInt(Math.Floor((secondTime - firstTime).TotalMinutes));
            string goodsType = ConvertHelper.GetString(dr["goodstype"]);
            // An empty goods type falls back to a fixed default text.
            goodsType = (string.IsNullOrEmpty(goodsType) ? "普通货物" : goodsType);
            string plateNo = ConvertHelper.GetString(dr["vehicle_number2"]);
            plateNo = (!string.IsNullOrEmpty(plateNo) ? plateNo : "无车牌");
            string plateColor2 = ConvertHelper.GetString(dr["color"]);
            plateColor2 = (!string.IsNullOrEmpty(plateColor2) ? plateColor2 : "其他");
            int axleNum = ConvertHelper.GetInt(ConvertHelper.GetString(dr["planzhs"]).Replace("轴", string.Empty));
            double tare = ConvertHelper.GetDouble(dr["tare"]);
            double approvedLoad = ConvertHelper.GetDouble(dr["approvedload"]);
            double overload = ConvertHelper.GetDouble(dr["overload"]);
            double overrun = ConvertHelper.GetDouble(dr["overrun"]);
            double overrunLimit = ConvertHelper.GetDouble(dr["overrunlimit"]);
            int isOverload = (overrun > overrunLimit ? 1 : 0);
            string loadRate = overrun.ToString("0.##");
            // Same kg scaling as the inbound path: tare, approved load and overload are multiplied
            // by 1000.
            if (ConvertHelper.GetString(dr["beiyong1"]).Trim().ToLower() == "kg")
            {
                tare *= 1000.0;
                approvedLoad *= 1000.0;
                overload *= 1000.0;
            }
            string sql2 = string.Empty;
            try
            {
                // 照片列表
                List<UpLoadRalvolinDataModel.ImageArray> pics = new List<UpLoadRalvolinDataModel.ImageArray>();
                // 视频列表
                List<UpLoadRalvolinDataModel.VideoArray> vids = new List<UpLoadRalvolinDataModel.VideoArray>();
                // Uses the outbound paths with direction "OUT". Photos and videos are both
                // required.
                if (!GetImageVideo(newOrderNo, _efPictruePath, _efVideoPath, "OUT", ref pics, ref vids) || pics == null || pics.Count < 1 || vids == null || vids.Count < 1)
                {
                    // From the fourth consecutive outbound miss onward, the row is set to status
                    // 12 and its count is incremented, unless it is already in status 3, 4 or 9.
                    lock (_signerEf2)
                    {
                        _prevEfFzCzUploadOkCount++;
                        if (_prevEfFzCzUploadOkCount > 3)
                        {
                            string sql = "update weight_information set upload_ym_status = 12, upload_ym_msg = '单号 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 未查询到照片或视频',upload_ym_count = upload_ym_count + 1 where not upload_ym_status in ( 3, 4 ,9) and neworderno = '" + EscapeSql(newOrderNo) + "'";
                            weight_informationBLL.Instance.Execute(sql);
                        }
                    }
                    return false;
                }
                // Any outbound record with media resets the outbound miss counter.
                lock (_signerEf2)
                {
                    _prevEfFzCzUploadOkCount = 0;
                }
                // 更新佛山超载上传状态
                sql2 = "update weight_information set upload_ym_status = 3, upload_ym_msg = '单号 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 照片及视频已就绪' where not upload_ym_status in (3, 4 ,9) and neworderno = '" + EscapeSql(newOrderNo) + "'";
                weight_informationBLL.Instance.Execute(sql2);
                GetTimestamp();
                // Unlike the inbound entry, vehicle colour, vehicle type, brand and tyre count are
                // fixed values, not looked up from the row.
                UpLoadGdczDataModel.OutVehicleData item = new UpLoadGdczDataModel.OutVehicleData
                {
                    dataId = UpLoadRalvolinData._prefix + newOrderNo,
                    checkId = UpLoadRalvolinData._checkId,
                    outPlateNo = plateNo,
                    outTime = secondTime.ToString("yyyy-MM-dd HH:mm:ss"),
                    checkDataId = UpLoadRalvolinData._prefix + checkOrderNo,
                    checkTime = tareTime,
                    goodsType = goodsType,
                    plateNo = plateNo,
                    plateColor = EnumHelper.GetEnumModelValue<UpLoadRalvolinDataModel.PlateColor>(plateColor2),
                    plateType = 99,
                    vehicleColor = "99",
                    vehicleType = "QY",
                    vehicleBrand = "其他",
                    isDangerous = 0,
                    axleNum = axleNum,
                    tyreNums = 12,
                    limitWeight = approvedLoad,
                    vehicleWeight = tare,
                    isOverWeight = isOverload,
                    overWeight = overload,
                    loadRate = loadRate,
                    imageArray = pics,
                    videoArray = vids
                };
                IsoDateTimeConverter timeConverter = new IsoDateTimeConverter
                {
                    DateTimeFormat = "yyyy-MM-dd HH:mm:ss"
                };
                string json = string.Empty;
                string requestJson = string.Empty;
                json = JsonConvert.SerializeObject(item, timeConverter);
                // 请求对象
                Dictionary<string, string> dics = new Dictionary<string, string>
                {
                    { "authorizeId", _authorizeId },
                    { "data", EncodeBase64(json) }
                };
                if (Options.CzAuthorizeIdEnCode)
                {
                    dics["authorizeId"] = HttpUtility.UrlEncode(_authorizeId, Encoding.UTF8);
                }
                if (_isSave2Gdzc)
                {
                    dics["DIV00"] = "1";
                }
                int picCount = item.imageArray.Count;
                int vidCount = item.videoArray.Count;
                // As on the inbound path, nulling the lists affects only the logged requestJson.
                // The encoded data keeps the media.
                if (UpLoadRalvolinData._fileUploadMode != "4分割")
                {
                    item.imageArray = null;
                    item.videoArray = null;
                }
                requestJson = JsonConvert.SerializeObject(item, timeConverter);
                if (_isWritePriberaLog)
                {
                    _log.Trace($"单号：{newOrderNo}开始执行上传超限超载：url：{UP_EF_REQUEST_URL} data：{requestJson} 照片数：{picCount} 视频数：{vidCount}");
                }
                // Posts to UP_EF_REQUEST_URL with _zcReqTimeout instead of the inbound URL.
                string result = Post(UP_EF_REQUEST_URL, dics, false, _zcReqTimeout, "Fszc");
                if (_isWritePriberaLog)
                {
                    _log.Trace("出站单号：" + newOrderNo + "返回值：" + result);
                }
                if (!string.IsNullOrEmpty(result))
                {
                    UpLoadGdczDataModel.ReturnMsg returnMsg = JsonConvert.DeserializeObject<UpLoadGdczDataModel.ReturnMsg>(result);
                    // Accepted means code 200 with errorCode 0, or code 500 whose message says the
                    // record was already pushed.
                    if ((returnMsg.rscode == 200 && returnMsg.errorCode == 0) || (returnMsg.rscode == 500 && returnMsg.rsmsg.Contains("已推送过")))
                    {
                        _log.Trace("单号：" + newOrderNo + " 上传二次过磅数据成功，但未更新状态  !");
                        // Writes status 3 to the outbound row regardless of its current status.
                        sql2 = "update weight_information set upload_ym_status = 3, upload_ym_msg = '单号 上传二次过磅数据成功 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where neworderno = '" + EscapeSql(newOrderNo) + "'";
                        if (weight_informationBLL.Instance.Execute(sql2) > 0)
                        {
                            // Only a fresh 200 acceptance marks the linked inbound row as status
                            // 1. An already-pushed 500 still returns true but leaves the inbound
                            // row as it was.
                            if (returnMsg.rscode != 500)
                            {
                                sql2 = "update weight_information set upload_ym_status = 1, upload_ym_msg = '单号" + EscapeSql(newOrderNo) + " 已同步推送到超限超载' where neworderno = '" + EscapeSql(checkOrderNo) + "'";
                                weight_informationBLL.Instance.Execute(sql2);
                            }
                            return true;
                        }
                        // No row matched the outbound order number, so the method falls through to
                        // the fallback and returns false.
                        _errorLog.Trace("更新出站超限超载状态失败，单号 " + newOrderNo);
                    }
                    else
                    {
                        _errorLog.Trace($"单号 {newOrderNo} 上传出站超限超载失败 [{returnMsg.errorCode}：{returnMsg.rsmsg}]");
                    }
                }
            }
            catch (Exception ex)
            {
                _log.Trace("单号 " + newOrderNo + " 上传二次过磅数据失败，捕捉到未处理的异常信息：" + ex.Message);
            }
            // Outbound fallback. It sets status 3 with a timestamp unless the row is already 1.
            sql2 = "update weight_information set upload_ym_status = 3, upload_ym_msg = '单号 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "' where upload_ym_status <> 1 and neworderno = '" + EscapeSql(newOrderNo) + "'";
            weight_informationBLL.Instance.Execute(sql2);
            return false;
        }
    }
}
