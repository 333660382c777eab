/*
 * Sends weighing records, their pictures and their videos from the local database and capture
 * folders to a remote platform, and writes each record's outcome back into status columns. One
 * lazily created instance holds two credentials: a login token, renewed by CheckToken and kept for
 * sixty minutes by the nested Token class, and an OSS credential cached by GetOssToken.
 * UploadWeight scans T_WeightInfo for rows whose upload column is null and hands each serial
 * number to DordadorUploadData. That method turns one view row into a flat parameter dictionary
 * and stores either a timestamp or '1' as the result. DordadorUploadImage and DordadorUpLoadVideo
 * use two configuration flags to choose a transport: direct OSS object upload (V3), a batch call
 * that answers with download URLs (V2), or a per-field call that answers with a DataSet (V1). Only
 * the creation of the instance is guarded by a lock; the token, the OSS credential and the
 * settable view name are shared without one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Weighing.Comm;
using Weighing.Entity;
using Weighing.Entity.ThirdParty;
using Weighing.BLL.ThirdParty;
using System.IO;
using JalleLix;

namespace Weighing.BLL.UpDownLoad
{
    /// <summary>
    /// Holds every upload path plus the shared login and OSS credentials, so all callers must go
    /// through Instance for those credentials to be reused between calls.
    /// </summary>
    public class TalvoLixUploadByCenterWeight
    {
        public string TOKEN = "";
        public DateTime TOKENEXPIRESTIME = DateTime.Now;

        /// <summary>
        /// A private constructor means Instance is the only way to obtain an object, which keeps
        /// one token cache per process.
        /// </summary>
        private TalvoLixUploadByCenterWeight()
        {
        }
        /// <summary>
        /// Null until Instance is first read, then kept for the life of the process.
        /// </summary>
        private static TalvoLixUploadByCenterWeight instance = null;
        private static readonly object lockHelper = new object();
        /// <summary>
        /// Cached OSS credential. It stays null until GetOssToken first runs, and it is replaced,
        /// possibly by null, whenever its expiration is in the past.
        /// </summary>
        private OssTokenModel ossToken;

        public static TalvoLixUploadByCenterWeight Instance
        {
            get
            {
                // This first check lets every read after creation skip the lock.
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        // The second check, made inside the lock, stops two threads that both
                        // passed the first check from each building an instance.
                        if (instance == null)
                            instance = new TalvoLixUploadByCenterWeight();
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// The reference is captured once, when the instance is built; its properties are read
        /// again at each use, so every upload call sees the current flag, URL and account values.
        /// </summary>
        private SysOptions _cfg = SysOptions.Instance;
        /// <summary>
        /// Readonly, so the same Token object lives for the whole process; CheckToken only changes
        /// its Code, and that change moves its expiry.
        /// </summary>
        private readonly Token _token = new Token();

        /// <summary>
        /// Returns the stored code without checking that it is valid; each public upload method
        /// that passes it on calls CheckToken first.
        /// </summary>
        private string GetToken()
        {
            return _token.Code;
        }

        /// <summary>
        /// Login token with a locally kept deadline. The deadline is set only through the Code
        /// setter and is never taken from the server's reply.
        /// </summary>
        public class Token
        {
            private string _code;
            private DateTime _expireTime;

            public Token()
            {
            }

            public string Code
            {
                get => _code;
                set
                {
                    // Assigning the value already held does not extend the deadline. Example:
                    // "abc" set at 10:00 expires at 11:00, and setting "abc" again at 10:30 still
                    // expires at 11:00. CheckToken clears the code before logging in, so a freshly
                    // fetched code always differs and gets a full hour.
                    if (value != _code)
                    {
                        _code = value;
                        SetExpireTime(DateTime.Now.AddMinutes(60));
                    }
                }
            }

            /// <summary>
            /// Stays at DateTime.MinValue until Code is first assigned.
            /// </summary>
            public DateTime ExpireTime => _expireTime;

            void SetExpireTime(DateTime exp)
            {
                _expireTime = exp;
            }

            /// <summary>
            /// Needs both a non-blank code and a future deadline. A new Token is invalid because
            /// its code is null, and clearing the code to empty also makes it invalid, even though
            /// that assignment sets a new deadline an hour ahead.
            /// </summary>
            public bool IsValid => !string.IsNullOrWhiteSpace(Code) && ExpireTime > DateTime.Now;

            public override string ToString()
            {
                // Returns null, not an empty string, when no code has been assigned.
                return Code?.ToString();
            }
        }


        /// <summary>
        /// 称量过车数据表及视图名:默认为v_weight_info
        /// </summary>
        private string _viewName = "v_weight_info";

        /// <summary>
        /// The value is inserted as-is into the FROM clause of the SELECTs in DordadorUploadData,
        /// DordadorUploadImageV1 and DordadorUpLoadVideoV1, so it must name a table or view that
        /// has the columns those methods read.
        /// </summary>
        public string WeightInfoViewName { get => _viewName; set => _viewName = value; }
        /// <summary>
        /// 每次扫描上传的数量
        /// </summary>
        private int _maxUploadCnt = 20;
        /// <summary>
        /// Accepts only 1 to 999. Zero, negative and larger values are ignored, and the previous
        /// value (20 by default) stays.
        /// </summary>
        public int MaxUploadCnt { get => _maxUploadCnt; set { if (value > 0 && value < 1000) { _maxUploadCnt = value; } } }

        /// <summary>
        /// 上传称重数据
        /// </summary>
        public void UploadWeight()
        {
            // Row access for T_WeightInfo; here it is used only to list the serial numbers still
            // pending.
            TWeightInfoBLL tb = TWeightInfoBLL.Instance;
            IEnumerable<TWeightInfoEntity> data;

            //1.2自动上传
            if (_cfg.DordadorUpLoadData)
            {
                // A null upload column marks a row that has not been tried. DordadorUploadData
                // writes either a timestamp or '1' on every path that reaches the database, so
                // after one pass a row drops out of this query whether it succeeded or failed. A
                // record that is missing from the weight view, or a call made while no token can
                // be obtained, leaves the column null, and the row is listed again on the next
                // scan.
                data = tb.GetList("select FSerialNumber from T_WeightInfo where F_Upload_v_weight_info is null");
                LogHelper.Trace(string.Format("数据表获取到需要上传的过车数据 {0} 条", data.Count()));
                foreach (var dr in data)
                {
                    // Each record gets its own try block, so an exception for one serial number is
                    // logged and the loop goes on with the next.
                    try
                    {
                        DordadorUploadData(dr.FSerialNumber);
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Error("上传过车数据异常:" + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// 上传称重数据
        /// </summary>
        /// <param name="SN"></param>
        /// <returns></returns>
        public bool DordadorUploadData(string SN, bool useZcState = false)
        {
            // Without a token it returns before touching the status column, so a row taken from
            // UploadWeight stays null and is retried on a later scan.
            if (!CheckToken())
            {
                LogHelper.Trace("CheckToken为false");
                return false;
            }

            Dictionary<string, object> param;
            DataTable dt;
            string sql;
            DataRow dr;
            DataSet ds;
            // upstate names the T_WeightInfo status column. It is read from the view to skip
            // records already sent and written back with the outcome.
            string zcstate, upstate = "F_Upload_v_weight_info";
            sql = string.Empty;
            try
            {
                //1.根据SN获得称重信息
                sql = "select * from " + WeightInfoViewName + " where fserialnumber = @serial_number";
                // SN is passed alongside the query text to fill the @serial_number parameter; only
                // the first matching row is used below.
                dt = TWeightInfoBLL.Instance.GetDataTable(sql, SN);
                if (dt != null)
                {
                    // An SN missing from the view returns false without writing a status, unlike
                    // most other failures here.
                    if (dt.Rows.Count < 1)
                    {
                        LogHelper.Error("找到SN，参数错误 SN=" + SN);
                        return false;
                    }

                    dr = dt.Rows[0];
                    // If the view has no status column, no record counts as already sent and each
                    // call uploads again.
                    if (dt.Columns.Contains(upstate))
                    {
                        zcstate = dr[upstate]?.ToString() ?? string.Empty;
                        // Empty means never tried and "1" means an earlier failure, so both go on
                        // to upload. Any other value, such as the timestamp written on success, is
                        // taken as already sent and the method returns true without calling the
                        // platform.
                        if (!(zcstate == "1" || zcstate == string.Empty))
                        {
                            LogHelper.UploadCenterWeight("中心服务器数据该车上报过了 " + SN + "，上报结果为:" + zcstate + "已完成上报");
                            return true;
                        }
                    }

                    //3.提取称重信息
                    param = new Dictionary<string, object>();
                    LogHelper.Download(SN + "请求过车URL：" + _cfg.DordadorURL);
                    param["stationId"] = _cfg.DordadorStationId;
                    param["stationName"] = _cfg.StationName;
                    param["license"] = dr["fcphm"].ToString();
                    param["auditedWeightTime"] = dr["fpzsj"].ToString();
                    param["plateColor"] = dr["fcpys"].ToString();
                    // The overload text is passed through MultiLanguage.Instance.Trans before it
                    // is sent; the other text columns are sent unchanged.
                    param["overLoadDesc"] = MultiLanguage.Instance.Trans(dr["FCHAOZAI"].ToString(), null);
                    // Colons are stripped from this and the next three result texts before
                    // sending.
                    param["weightInResult"] = dr["fleaveweighwuchaijieguo"].ToString().Replace(":", string.Empty);
                    param["weightOutResult"] = dr["fleaveweighchaoguojieguo"].ToString().Replace(":", string.Empty);
                    param["axisResult"] = dr["fleaveweighzhouqijieguo"].ToString().Replace(":", string.Empty);
                    param["encircleResult"] = dr["fzhijiaotuchulichachouqutingzhijineixuanping"].ToString().Replace(":", string.Empty);

                    // The axle value is sent as-is and also picks the unit branch below.
                    string axleNumber = dr["fAxleNumber"].ToString();
                    param["axisCount"] = axleNumber;

                    // Both values default to 0 when their columns are absent, which decides
                    // overLoadState further down.
                    float overLoadValue = 0f;
                    float overLoadMaxValue = 0f;
                    if (dr.Table.Columns.Contains("FOverLoadWeightValue"))
                    {
                        overLoadValue = Utils.StrToFloat(dr["FOverLoadWeightValue"].ToString(), 0f);
                    }
                    if (dr.Table.Columns.Contains("FOverLoadMaxWeightValue"))
                    {
                        overLoadMaxValue = Utils.StrToFloat(dr["FOverLoadMaxWeightValue"].ToString(), 0f);
                    }

                    string realWeight;
                    // Compared case-insensitively with "fmax". In this branch each weight is
                    // parsed as a float and multiplied by 1000: "12.5" becomes "12500", and text
                    // that will not parse becomes "0". In the else branch the column text is sent
                    // unchanged, so an empty column stays empty.
                    if (axleNumber.ToLower() == "fmax")
                    {
                        float db = 0;
                        // db is reused for each field; a failed TryParse sets it to 0, so no value
                        // carries over from the previous field.
                        float.TryParse(dr["FForeWeight"].ToString(), out db);
                        param["foreWeight"] = (db * 1000f).ToString();
                        float.TryParse(dr["FExceedWeight"].ToString(), out db);
                        param["maxWeight"] = (db * 1000f).ToString();
                        float.TryParse(dr["FWeightCount"].ToString(), out db);
                        param["rearWeight"] = (db * 1000f).ToString();
                        float.TryParse(dr["FWeightFxjzzld1"].ToString(), out db);
                        param["totalWeight"] = (db * 1000f).ToString();
                        realWeight = string.Empty;
                        // realTotalWeight comes from Fzczl when that is non-empty, otherwise from
                        // FWeightCount, otherwise it is empty, which becomes "0" after parsing in
                        // this branch.
                        if (dr["Fzczl"].ToString() != string.Empty)
                        {
                            realWeight = dr["Fzczl"].ToString();
                        }
                        else if (dr["FWeightCount"].ToString() != string.Empty)
                        {
                            realWeight = dr["FWeightCount"].ToString();
                        }
                        float.TryParse(realWeight, out db);
                        param["realTotalWeight"] = (db * 1000f).ToString();
                    }
                    else
                    {
                        param["foreWeight"] = dr["FForeWeight"].ToString();
                        param["maxWeight"] = dr["FExceedWeight"].ToString();
                        param["rearWeight"] = dr["FWeightCount"].ToString();
                        param["totalWeight"] = dr["FWeightFxjzzld1"].ToString();
                        realWeight = string.Empty;
                        if (dr["Fzczl"].ToString() != string.Empty)
                        {
                            realWeight = dr["Fzczl"].ToString();
                        }
                        else if (dr["FWeightCount"].ToString() != string.Empty)
                        {
                            realWeight = dr["FWeightCount"].ToString();
                        }
                        // Unlike the other branch, an empty fallback is sent here as an empty
                        // string.
                        param["realTotalWeight"] = realWeight;
                    }

                    // Example: 48.2 against a maximum of 49 gives "0", and equal values give "1".
                    // When both columns are missing, both are 0, so the state is "1".
                    param["overLoadState"] = (overLoadValue >= overLoadMaxValue) ? "1" : "0";
                    param["speed"] = dr["fspeed"].ToString();
                    param["passLane"] = dr["fLane"].ToString();
                    param["plateNum"] = dr["fleaveweighinputcph"].ToString();
                    param["crossDirection"] = dr["fweightdirection"].ToString();
                    param["limitWeight"] = dr["FleaveWeighInputPlanWZ"].ToString();
                    param["overLoadWeight"] = dr["fjcsht_wz"].ToString();
                    param["overLoadSpeed"] = dr["fjcsht_gd"].ToString();
                    param["overLoadRate"] = dr["FoverLoadChieFrate"].ToString();
                    param["vehicleType"] = dr["FVelcleType"].ToString();

                    DateTime time;
                    // Only the time of day is sent and the date is dropped. A value that will not
                    // parse leaves DateTime.MinValue, which is sent as "00:00:00".
                    DateTime.TryParse(dr["Fleaveweightime"].ToString(), out time);
                    param["weightTime"] = time.ToString("HH:mm:ss");
                    // auditTime and leaveTime are added only when their column parses, so the key
                    // is missing rather than "00:00:00". The other time fields are always sent.
                    if (DateTime.TryParse(dr["Fauditedweighdate"].ToString(), out time))
                    {
                        param["auditTime"] = time.ToString("HH:mm:ss");
                    }
                    DateTime.TryParse(dr["FEnterTime"].ToString(), out time);
                    param["enterTime"] = time.ToString("HH:mm:ss");
                    if (DateTime.TryParse(dr["FLeaveTime"].ToString(), out time))
                    {
                        param["leaveTime"] = time.ToString("HH:mm:ss");
                    }
                    DateTime.TryParse(dr["FCreateTime"].ToString(), out time);
                    param["createTime"] = time.ToString("HH:mm:ss");
                    param["handleResult"] = dr["FHandleResult"].ToString();
                    DateTime.TryParse(dr["FUpdateTime"].ToString(), out time);
                    param["updateTime"] = time.ToString("HH:mm:ss");

                    // A level text that matches no case, or a null column, leaves overLoadLevel
                    // out of the request entirely. The codes are fixed per text and are not in the
                    // order of the cases.
                    switch (dr["FChaoZaiLevel"]?.ToString())
                    {
                        case "完全超限":
                            param["overLoadLevel"] = "3";
                            break;
                        case "严重超限":
                            param["overLoadLevel"] = "2";
                            break;
                        case "一般超限":
                            param["overLoadLevel"] = "4";
                            break;
                        case "轻微超限":
                            param["overLoadLevel"] = "5";
                            break;
                        case "疑似超限":
                            param["overLoadLevel"] = "6";
                            break;
                        case "超速":
                            param["overLoadLevel"] = "7";
                            break;
                    }

                    param["data"] = dr["FleaveWeighYszldcnrz"].ToString().Replace(":", string.Empty);
                    param["axleConfig"] = dr["vehs"].ToString();
                    // speedState is always "0", whatever the row holds.
                    param["speedState"] = "0";
                    param["exceedFee"] = dr["FoverLoadFee"].ToString();
                    param["planSpeed"] = dr["FoverLoadSpeedValue"].ToString();
                    param["planTotalWeight"] = dr["jhzzl"].ToString();
                    param["vehicleTypeName"] = dr["FQclxName"].ToString();
                    param["limitValue"] = dr["FClxCsz"].ToString();
                    param["checkWeight"] = dr["Fzhzxz"].ToString();
                    param["weighPicPath"] = dr["FWeighPicPath"].ToString();
                    param["weighPicPath2"] = dr["FWeighPicPath2"].ToString();
                    param["carHeadPicPath"] = dr["FWeighPicPath_TouXiang"].ToString();
                    param["sidePicPath"] = dr["FWeighPicPath_TouXing"].ToString();
                    param["reservePicPath"] = dr["FWeighPicPath_BenDY"].ToString();
                    param["videoPath"] = dr["FLiXiangPath"].ToString();
                    param["weighingId"] = dr["FWeighingID"].ToString();
                    param["serialNumber"] = dr["FSerialNumber"].ToString();
                    param["weightDeviceNo"] = dr["FWeightDeviceNo"].ToString();
                    param["analyserIp"] = dr["FAnalyserIp"].ToString();
                    param["operatorName"] = dr["FOperator"].ToString();
                    param["remark"] = dr["FRemark"].ToString();
                    param["feildId"] = dr["FFeildId"].ToString();
                    param["jcshtPl"] = dr["FJCSHT_PL"].ToString();
                    // The authorization key is added last and is the only entry removed from the
                    // logged copy in the next call.
                    param[DownloadConsts.AuthorizeKey] = DownloadData.Instance.AuthorizeKey;

                    JalleLix.JalleLix dordadorCould = new JalleLix.JalleLix();
                    // The order matters to UploadData: account name, password, then the current
                    // login token.
                    string[] fxpz = new string[] { _cfg.DordadorUserName, _cfg.DordadorPassword, GetToken() };
                    // Logs every parameter except the authorization key, serialized with the
                    // HH:mm:ss format string passed to Json.ToJson.
                    LogHelper.UploadCenterWeight("中心服务器数据该车上报过了 " + SN + " 上报参数：" + Json.ToJson(param.Where(p => p.Key != DownloadConsts.AuthorizeKey).ToDictionary(p => p.Key, p => p.Value), "HH:mm:ss"));
                    // Trailing slashes are trimmed and exactly one is added back, so a base ending
                    // in two slashes ends in one, and a base with none gains one.
                    ds = dordadorCould.UploadData(_cfg.DordadorURL.TrimEnd('/') + "/", param, fxpz);
                    // A null DataSet skips this block and reaches the shared tail, which stores
                    // '1' and returns false.
                    if (ds != null)
                    {
                        // The first row's first three cells are joined for the log, so an Errors
                        // table with no rows or fewer than three columns throws. That exception is
                        // caught below and also ends with '1' stored.
                        if (ds.Tables.Contains("Errors"))
                        {
                            LogHelper.UploadCenterWeight(ds.Tables["Errors"].Rows[0][0].ToString() + ds.Tables["Errors"].Rows[0][1].ToString() + ds.Tables["Errors"].Rows[0][2].ToString());
                            LogHelper.Error(ds.Tables["Errors"].Rows[0][0].ToString() + ds.Tables["Errors"].Rows[0][1].ToString() + ds.Tables["Errors"].Rows[0][2].ToString());
                            sql = "update T_WeightInfo set " + upstate + "='1' where fserialnumber = @serial_number";
                            TWeightInfoBLL.Instance.Execute(sql, SN);
                            return false;
                        }

                        // This check only logs. Control continues to the "result" test, so an
                        // empty reply is judged by table name alone.
                        if (ds == null || ds.Tables.Count < 1 || ds.Tables[0].Rows.Count < 1)
                        {
                            LogHelper.UploadCenterWeight("result为null，表格数小于1，第一个表格没有数据  " + SN);
                        }

                        // Only the client's "result" table (platform code 0) counts as accepted.
                        if (ds.Tables.Contains("result"))
                        {
                            LogHelper.UploadCenterWeight("上传称重数据成功 SN=" + SN);
                            // On success the column gets DateTime.Now rendered in the current
                            // culture's format. Because that is neither empty nor "1", later calls
                            // for this SN return true early.
                            sql = string.Format("update T_WeightInfo set {0}='{1}' where fserialnumber = @serial_number", upstate, DateTime.Now);
                            // Execute returns the affected row count. A count below 1 is only
                            // logged, and the upload is still reported as successful.
                            if (TWeightInfoBLL.Instance.Execute(sql, SN) < 1)
                            {
                                LogHelper.UploadCenterWeight("更新表：" + upstate + "，失败，" + sql);
                            }
                            return true;
                        }

                        // A reply with neither an "Errors" nor a "result" table is stored as '1'.
                        // Control then falls through to the shared tail, which writes '1' again
                        // and returns false.
                        LogHelper.UploadCenterWeight("BAD 车牌" + SN + "没有url返回");
                        sql = "update T_WeightInfo set " + upstate + "='1' where fserialnumber = @serial_number";
                        if (TWeightInfoBLL.Instance.Execute(sql, SN) < 1)
                        {
                            LogHelper.UploadCenterWeight("更新表：" + upstate + "，失败，" + sql);
                        }
                    }
                }
                else
                {
                    // A null table is logged with the query text, and the shared tail then marks
                    // the row.
                    LogHelper.UploadCenterWeight("查询称重数据失败：" + sql);
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading the row or calling the platform is logged here, and
                // the tail stores '1' so UploadWeight does not pick the row up again.
                LogHelper.Error("上传称重数据异常:" + ex.Message);
            }

            // Shared tail for every path that did not return inside the try block: a null query
            // result, a null or unrecognised reply, or an exception.
            sql = "update T_WeightInfo set " + upstate + "='1' where fserialnumber = @serial_number";
            TWeightInfoBLL.Instance.Execute(sql, SN);
            return false;
        }

        /// <summary>
        /// 上传称重图片
        /// </summary>
        /// <param name="SN"></param>
        /// <param name="picPath"></param>
        /// <param name="useZcState"></param>
        /// <returns></returns>
        public bool DordadorUploadImage(string SN, string picPath, bool useZcState = false)
        {
            // EnableOssUpload takes precedence. With both flags true V3 runs, with only
            // EnableReturnOssUrl true V2 runs, and with neither V1 runs.
            bool result = false;
            if (_cfg.EnableOssUpload)
            {
                result = DordadorUploadImageV3(SN, picPath, useZcState);
            }
            else if (_cfg.EnableReturnOssUrl)
            {
                result = DordadorUploadImageV2(SN, picPath, useZcState);
            }
            else
            {
                result = DordadorUploadImageV1(SN, picPath, useZcState);
            }
            return result;
        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <param name="SN"></param>
        /// <param name="videoPath"></param>
        /// <param name="useZcState"></param>
        /// <returns></returns>
        public bool DordadorUpLoadVideo(string SN, string videoPath, bool useZcState = false)
        {
            // Same choice as for pictures: the OSS flag first, then the URL-return flag, then V1.
            bool result = false;
            if (_cfg.EnableOssUpload)
            {
                result = DordadorUpLoadVideoV3(SN, videoPath, useZcState);
            }
            else if (_cfg.EnableReturnOssUrl)
            {
                result = DordadorUpLoadVideoV2(SN, videoPath, useZcState);
            }
            else
            {
                result = DordadorUpLoadVideoV1(SN, videoPath, useZcState);
            }
            return result;
        }

        /// <summary>
        /// 获取OSS
        /// </summary>
        /// <returns></returns>
        public OssTokenModel GetOssToken()
        {
            // The credential is fetched when none is cached or its expiration is already past.
            // There is no safety margin, so one that expires a moment after this check is still
            // returned. A failed fetch stores null, and the next call tries again.
            if (ossToken == null)
            {
                ossToken = this.FetchOssToken();
            }
            else if (ossToken.expiration < DateTime.Now)
            {
                ossToken = this.FetchOssToken();
            }
            return ossToken;
        }

        /// <summary>
        /// Asks the image endpoint for temporary OSS credentials using the authorization key. It
        /// returns null when the result type is not OK, when the data is null, or when
        /// deserialization yields null.
        /// </summary>
        private OssTokenModel FetchOssToken()
        {
            var jalleLix = new JalleLix.JalleLix();
            var result = jalleLix.GetOssToken(_cfg.DordadorImageURL, DownloadData.Instance.AuthorizeKey);
            if (result.Type == ResultType.OK)
            {
                var data = result.Data == null ? null : Json.ToObject<OssTokenModel>(result.Data.ToString());
                if (data != null)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// 不返回url
        /// </summary>
        /// <param name="SN"></param>
        /// <param name="PictruePath"></param>
        /// <param name="useZcState"></param>
        /// <returns></returns>
        public bool DordadorUploadImageV3(string SN, string PictruePath, bool useZcState = false)
        {
            // useZcState only chooses which status column of weight_information is written; the
            // upload itself is the same.
            string uploadState = useZcState ? "F_Upload_ZC" : "F_Upload";
            try
            {
                // This only checks that the record exists; nothing from it is used afterwards.
                if (weight_informationBLL.Instance.Get(x => x.serial_number == SN) == null)
                {
                    LogHelper.Error("找不到该车SN：" + SN);
                    return false;
                }
                OssTokenModel token = this.GetOssToken();
                if (token == null)
                {
                    LogHelper.Error("找不到OOS token，SN：" + SN);
                    return false;
                }

                // Built from the temporary key id, secret and security token, so a credential that
                // expires during a long loop makes the uploads after it fail.
                OssHelper oss = new OssHelper(token.accessKeyId, token.accessKeySecret, token.securityToken);

                // Only files directly in the folder whose names start with the serial number and
                // end in .jpg are taken.
                string[] filenames = FileHelper.GetFiles(PictruePath, SN + "*.jpg", System.IO.SearchOption.TopDirectoryOnly);

                // Maps PortName to Name for enabled ports whose PortName contains either of the
                // two markers. ToDictionary throws on a duplicate PortName, and the outer catch
                // then marks the record as failed.
                var dct = NetPortBLL.Instance.GetList(x => x.Enble == true && (x.PortName.Contains("车速") || x.PortName.Contains("称重"))).ToDictionary(x => x.PortName, y => y.Name);

                int fileCount = filenames.Length, uploadCount = 0, errCount = 0;
                for (int i = 0; i < fileCount; i++)
                {
                    try
                    {
                        var filename = filenames[i];
                        // objectName runs from the first occurrence of SN in the path to the end,
                        // which drops the folder part that comes before it.
                        var objectName = filename.Substring(filename.IndexOf(SN));
                        // The split runs over the whole path, so tokens[2] to tokens[4] below are
                        // the third to fifth underscore-separated parts of that full string.
                        var tokens = Utils.SplitString(filename, "_");
                        // With fewer than two parts the file is skipped. Other non-comparison
                        // files with fewer than five parts throw on the index access; the per-file
                        // catch counts that and moves on to the next file.
                        if (tokens.Length < 2)
                        {
                            continue; //图片命名有误，忽略不处理
                        }

                        string picType = string.Empty,
                            posNo = string.Empty,
                            picNo = string.Empty;

                        var buffer = KDImage.DecodeToBytes(filename);
                        // Hyphens become underscores only in the OSS object name; the record saved
                        // below keeps the original hyphenated name as its path.
                        var uploadName = objectName.Replace("-", "_");

                        // Comparison photos get type A10 with no position lookup, so posNo and
                        // picNo stay empty for them.
                        if (objectName.IndexOf("比对照片") > -1)
                        {
                            picType = "A10";
                        }
                        else
                        {
                            posNo = tokens[2];
                            picNo = tokens[3];
                            var picPosNo = tokens[4];
                            // A name with neither marker leaves picType empty, and only a matched
                            // port prefix can then fill it.
                            if (objectName.IndexOf("称重图") > -1)
                            {
                                picType = "A01";
                            }
                            else if (objectName.IndexOf("行人车辆") > -1)
                            {
                                picType = "A08";
                            }
                            // Both alternate position names are rewritten to "Thermal", so the
                            // port lookup key becomes "Thermal" followed by the picture number.
                            if (posNo == "热成像")
                            {
                                posNo = "Thermal";
                            }
                            else if (posNo == "车速")
                            {
                                posNo = "Thermal";
                            }
                            // When the position plus picture number names a known port, that
                            // port's Name is put in front of the type. Example: a port Name "P1"
                            // with a weighing picture gives "P1A01".
                            if (dct.ContainsKey(posNo + picNo))
                            {
                                picType = dct[posNo + picNo] + picType;
                            }
                        }

                        // The key is built as throw/station/SN/type/name; an empty picType leaves
                        // an empty path segment between the slashes.
                        var objName = "throw/" + _cfg.DordadorStationId + "/" + SN + "/" + picType + "/" + uploadName;
                        oss.Upload(objName, filename, buffer);
                        var downloadUrl = oss.BuildUrl(objName);
                        // A file counts as uploaded only when a non-empty URL is built; an empty
                        // URL is neither counted as uploaded nor as an error.
                        if (!downloadUrl.IsEmpty())
                        {
                            // Looked up by file name, so running again for the same SN does not
                            // add a second record, although the object is uploaded again.
                            Sys_UploadEntity en = Sys_UploadBLL.Instance.Get(x => x.F_FilePath == objectName);
                            if (en == null)
                            {
                                en = new Sys_UploadEntity();
                                en.Create();

                                en.F_SerialNumber = SN;
                                en.F_Type = "2";
                                // The picture type is stored only when a port matched; otherwise
                                // the field keeps whatever Create set.
                                if (dct.ContainsKey(posNo + picNo))
                                {
                                    en.F_PicType = picType;
                                }
                                en.F_FilePath = objectName;
                                en.F_DownloadUrl = downloadUrl;
                                Sys_UploadBLL.Instance.Save(en);
                            }
                            uploadCount++;
                        }
                    }
                    catch (Exception ex)
                    {
                        errCount++;
                        LogHelper.Error("上传图片异常 ：", filenames[i], ex);
                    }
                }

                // The completed status is written only when at least one file was counted. With no
                // files, or when every file failed, the status is left unchanged and the method
                // still returns true.
                if (uploadCount > 0)
                    weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)已完成' WHERE serial_number = @serial_number", SN);

                return true;
            }
            catch (Exception ex)
            {
                // Only failures outside the per-file loop reach here, such as the record lookup,
                // the OSS credential or the port dictionary. They mark the record as failed.
                weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)上传失败' WHERE serial_number = @serial_number", SN);
                LogHelper.Error("上传图片异常 ：", SN, ex);
            }
            return false;
        }

        /// <summary>
        /// 不返回URL
        /// </summary>
        /// <param name="SN"></param>
        /// <param name="videoPath"></param>
        /// <param name="useZcState"></param>
        /// <returns></returns>
        public bool DordadorUpLoadVideoV3(string SN, string videoPath, bool useZcState = false)
        {
            // Video results go to the separate decVideo status columns, chosen by useZcState as
            // for pictures.
            string uploadState = useZcState ? "F_Upload_ZC_decVideo" : "F_Upload_decVideo";
            try
            {
                var dt = weight_informationBLL.Instance.Get(x => x.serial_number == SN);
                if (dt == null)
                {
                    LogHelper.Error("找不到SN：" + SN);
                    return false;
                }
                LogHelper.Trace(SN + " 开始处理视频文件" + videoPath);

                DateTime dtTime;
                // If update_time will not parse, dtTime stays at DateTime.MinValue, the delay test
                // is false, and the upload goes ahead at once.
                DateTime.TryParse(dt.update_time, out dtTime);
                // Example: a 5-minute delay with an update at 10:00 and a check at 10:03 gives
                // 10:05 > 10:03, so the method returns false and the record is left unchanged for
                // a later attempt.
                if (_cfg.IsUploadVideoDelay && dtTime.AddMinutes(_cfg.UploadVideoDelayMinutes) > DateTime.Now)
                {
                    LogHelper.Trace(string.Format("{0}  未到待上传视频时间，未上报时间{1}，上报时间{2}，当前时间{3}", SN, _cfg.UploadVideoDelayMinutes, dtTime.ToString("HH:mm:ss"), DateTime.Now.ToString("HH:mm:ss")));
                    return false;
                }

                OssTokenModel token = this.GetOssToken();
                if (token == null)
                {
                    LogHelper.Error("找不到OOS token，SN：" + SN);
                    return false;
                }
                OssHelper oss = new OssHelper(token.accessKeyId, token.accessKeySecret, token.securityToken);

                int uploadCount = 0, errCount = 0;
                string[] filenames = FileHelper.GetFiles(videoPath, SN + "*.mp4", System.IO.SearchOption.TopDirectoryOnly);
                // With no matching .mp4 files the record is marked as having no file, and the
                // method returns false.
                if (filenames == null || filenames.Length == 0)
                {
                    LogHelper.Trace(SN + " 获取到视频文件为空" + videoPath);
                    if (_cfg.IsUploadVideoDelay && dtTime.AddMinutes(_cfg.UploadVideoDelayMinutes) > DateTime.Now)
                    {
                        LogHelper.Trace(SN + "  未到待上传视频时间，第一次扫描时间" + dtTime.ToString("HH:mm:ss") + "，当前时间" + DateTime.Now.ToString("HH:mm:ss") + "，重试");
                    }
                    else
                    {
                        LogHelper.Trace(SN + " 上报视频文件写入为空。");
                        weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)无文件' WHERE serial_number = @serial_number", SN);
                    }
                    return false;
                }

                LogHelper.Trace(string.Format("获取到视频文件列表{0}条", filenames.Length));

                foreach (var videoFile in filenames)
                {
                    var fileName = Path.GetFileNameWithoutExtension(videoFile);
                    var tokens = Utils.SplitString(fileName, "_");
                    var cutType = tokens.Length > 2 ? tokens[2] : string.Empty;
                    var picType = string.Empty;
                    // The marker test is case-insensitive over the whole path. A file with neither
                    // marker is still uploaded, with an empty type.
                    if (videoFile.ToLower().IndexOf("hdvideo") > -1)
                    {
                        picType = "B12"; //全程视频
                    }
                    else if (videoFile.ToLower().IndexOf("bjvideo") > -1)
                    {
                        picType = "B10"; //比对视频
                    }
                    // The key is video/station/SN/name.mp4, so an upload with the same file name
                    // for the same SN lands on the same object.
                    var objectName = "video/" + _cfg.DordadorStationId + "/" + SN + "/" + fileName + ".mp4";
                    oss.Upload(objectName, videoFile);
                    var downloadUrl = oss.BuildUrl(objectName);
                    if (!downloadUrl.IsEmpty())
                    {
                        // Unlike pictures, the de-duplication key here is the full local path,
                        // which is also what gets stored.
                        Sys_UploadEntity en = Sys_UploadBLL.Instance.Get(x => x.F_FilePath == videoFile);
                        if (en == null)
                        {
                            en = new Sys_UploadEntity();
                            en.Create();

                            en.F_SerialNumber = SN;
                            en.F_Type = "4";
                            en.F_PicType = picType;
                            en.F_FilePath = videoFile;
                            en.F_DownloadUrl = downloadUrl;
                            Sys_UploadBLL.Instance.Save(en);
                        }
                        uploadCount++;
                    }
                    else
                    {
                        // Only an empty URL is counted as an error. An exception from oss.Upload
                        // leaves the loop through the outer catch, which marks the whole record as
                        // failed.
                        errCount++;
                    }
                }
                LogHelper.Trace(string.Format("{0} 上传视频共{1}条,{2}条失败。", SN, uploadCount, errCount));

                // Example: of three files, two give URLs and one does not. errCount is 1, so the
                // completed status is not written, yet the method returns true because uploadCount
                // is 2.
                if (errCount == 0)
                {
                    weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)已完成' WHERE serial_number = @serial_number", SN);
                }
                return uploadCount > 0;
            }
            catch (Exception ex)
            {
                LogHelper.Error("上传视频文件异常 ：", ex);
                weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)上传失败' WHERE serial_number = @serial_number", SN);
            }
            return false;
        }

        /// <summary>
        /// 返回URL
        /// </summary>
        /// <param name="SN"></param>
        /// <param name="PictruePath"></param>
        /// <param name="useZcState"></param>
        /// <returns></returns>
        public bool DordadorUploadImageV2(string SN, string PictruePath, bool useZcState = false)
        {
            // This transport sends the login token with the batch, so a missing token returns
            // false without writing a status.
            if (!CheckToken())
            {
                LogHelper.Trace("检查token为false");
                return false;
            }
            string uploadState = useZcState ? "F_Upload_ZC" : "F_Upload";
            try
            {
                if (weight_informationBLL.Instance.Get(x => x.serial_number == SN) == null)
                {
                    LogHelper.Error("找不到该车SN：" + SN);
                    return false;
                }

                Dictionary<string, object> param = new Dictionary<string, object>();

                //2.2.1站点信息新增
                param.Add("stationIdAndSerialNumber", _cfg.DordadorStationId + "/" + SN + "/");

                string[] filenames = FileHelper.GetFiles(PictruePath, SN + "*.jpg", System.IO.SearchOption.TopDirectoryOnly);

                var dct = NetPortBLL.Instance.GetList(x => x.Enble == true && (x.PortName.Contains("车速") || x.PortName.Contains("称重"))).ToDictionary(x => x.PortName, y => y.Name);

                int fileCount = filenames.Length;
                // The three arrays are parallel and sized to the file count. A skipped file leaves
                // null at its index in all three, so every position still lines up with the URL
                // list returned later.
                string[] infos = new string[fileCount], types = new string[fileCount], files = new string[fileCount];
                for (int i = 0; i < fileCount; i++)
                {
                    var filename = filenames[i];
                    var info = filename.Substring(filename.IndexOf(SN));
                    var tokens = Utils.SplitString(filename, "_");
                    if (tokens.Length < 2)
                    {
                        continue; //图片命名有误，忽略不处理
                    }

                    // Comparison photos are always sent, with type A10 and no port lookup.
                    if (info.IndexOf("比对照片") > -1)
                    {
                        infos[i] = info.Replace("-", "_");
                        types[i] = "A10";
                        files[i] = StaticClass.KDToString(filename);
                        continue;
                    }

                    // Unlike V3, names with fewer than five parts are skipped here before the
                    // indexes are read.
                    if (tokens.Length < 5)
                    {
                        continue; //图片命名有误，忽略不处理
                    }
                    var posNo = tokens[2];
                    var picNo = tokens[3];
                    var picPosNo = tokens[4];
                    var picType = string.Empty;
                    if (info.IndexOf("称重图") > -1)
                    {
                        picType = "A01";
                    }
                    else if (info.IndexOf("行人车辆") > -1)
                    {
                        picType = "A08";
                    }

                    // As in V3, both alternate position names become "Thermal" before the port
                    // lookup.
                    if (posNo == "热成像")
                    {
                        posNo = "Thermal";
                    }
                    else if (posNo == "车速")
                    {
                        posNo = "Thermal";
                    }

                    // Only files whose position plus picture number names a known port are filled
                    // in; all others stay null in the batch.
                    if (dct.ContainsKey(posNo + picNo))
                    {
                        infos[i] = info.Replace("-", "_");
                        types[i] = dct[posNo + picNo] + picType;
                        files[i] = StaticClass.KDToString(filename);
                    }
                }

                // The arrays are sent with their null slots in place.
                param.Add("pictureType", types);
                param.Add("files", files);
                param.Add("recognizedInfo", infos);

                JalleLix.JalleLix dordadorCould = new JalleLix.JalleLix();
                // The logged count is the array length, null slots included, not the number of
                // pictures actually filled.
                LogHelper.Trace(string.Format("将上传的图片张数: {0}", infos.Length));
                var result = dordadorCould.UploadImage(_cfg.DordadorImageURL, param, GetToken());
                //保存url
                if (result.Type == ResultType.OK)
                {
                    string[] urls = result.Data == null ? null : Json.ToObject<string[]>(result.Data.ToString());
                    // The server must return exactly one URL per array slot, null slots included.
                    // A missing URL array makes the comparison false and leads to the failure
                    // status.
                    if (urls?.Length == infos.Length)
                    {
                        List<Sys_UploadEntity> llinfo = new List<Sys_UploadEntity>();
                        for (int i = 0; i < urls.Length; i++)
                        {
                            // Null slots were never sent as pictures, so the URL at that index is
                            // skipped; each remaining URL is matched to its file by index.
                            if (infos[i] == null)
                            {
                                continue;
                            }
                            var uploadInfo = new Sys_UploadEntity();
                            uploadInfo.Create();

                            uploadInfo.F_SerialNumber = SN;
                            uploadInfo.F_Type = "2";
                            uploadInfo.F_PicType = types[i];
                            // Underscores are turned back into hyphens for the stored path, and
                            // every underscore in the name is replaced.
                            uploadInfo.F_FilePath = infos[i].Replace("_", "-");
                            uploadInfo.F_DownloadUrl = urls[i];
                            llinfo.Add(uploadInfo);
                        }
                        // All records are saved in one call, and there is no check for records
                        // already saved for the same SN.
                        Sys_UploadBLL.Instance.BulkSave(llinfo);

                        LogHelper.Trace("GOOD 车牌号" + SN + " 上传主管后台" + _cfg.DordadorImageURL);

                        weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)图片已完成' WHERE serial_number = @serial_number", SN);

                        return true;
                    }
                }

                // This is reached both when the result type is not OK and when the URL count does
                // not match; both mark the pictures as failed.
                LogHelper.Error("BAD 车牌号 图片上传主管后台 没有urls返回 ", SN, result);
                weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)图片上传失败' WHERE serial_number = @serial_number", SN);
                return false;
            }
            catch (Exception ex)
            {
                // Exceptions are only logged here; the status column keeps its previous value.
                LogHelper.Error("上传图片异常 ：车牌号", SN, ex);
            }
            return false;
        }

        /// <summary>
        /// 返回URL
        /// </summary>
        public bool DordadorUploadImageV1(string SN, string PictruePath, bool useZcState = false)
        {
            // Oldest picture transport: each image goes base64-encoded in its own named field, and
            // the reply is a DataSet.
            if (!CheckToken())
            {
                LogHelper.Trace("检查token为false");
                return false;
            }
            string uploadState = useZcState ? "F_Upload_ZC" : "F_Upload";

            try
            {
                //1.根据SN获得称重信息
                string sql = "select * from " + WeightInfoViewName + " where F_SerialNumber = @serial_number";
                // A null DataTable throws here and ends in the catch below, returning false
                // without a status update.
                if (weight_informationBLL.Instance.GetDataTable(sql, SN).Rows.Count < 1)
                {
                    LogHelper.Error("找不到SN: " + SN);
                    return false;
                }

                Dictionary<string, object> param = new Dictionary<string, object>();

                //2.2.1站点信息新增
                param.Add("stationIdAndSerialNumber", _cfg.DordadorStationId + "/" + SN + "/");

                string[] filenames;

                //2.2.2.1前12张称重图片
                filenames = FileHelper.GetFiles(PictruePath, SN + "*_称重图*.jpg", System.IO.SearchOption.TopDirectoryOnly);

                int nMax = 0;
                // At most 12 per group. Example: 15 files gives weightImage1 to weightImage12 from
                // the first 12 in the order GetFiles returns them.
                if (filenames.Length > 12)
                {
                    nMax = 12;
                }
                else
                {
                    nMax = filenames.Length;
                }
                for (int i = 0; i < nMax; i++)
                {
                    param.Add("weightImage" + (i + 1).ToString(), KDImage.DecodeToBase64(filenames[i]));
                }

                //2.2.2.2后12张行人车辆图片
                filenames = FileHelper.GetFiles(PictruePath, SN + "*_行人车辆图*.jpg", System.IO.SearchOption.TopDirectoryOnly);

                if (filenames.Length > 12)
                {
                    nMax = 12;
                }
                else
                {
                    nMax = filenames.Length;
                }
                for (int i = 0; i < nMax; i++)
                {
                    param.Add("pedestrianAndVehicleImage" + (i + 1).ToString(), KDImage.DecodeToBase64(filenames[i]));
                }

                // The station entry is always present, so a count of 1 or less means no image of
                // either kind was found.
                if (param.Count <= 1)
                {
                    sql = "UPDATE weight_information SET " + uploadState + " = '(3)无文件' WHERE serial_number = @serial_number";
                    weight_informationBLL.Instance.Execute(sql, SN);
                    return false;
                }

                JalleLix.JalleLix dordadorCould = new JalleLix.JalleLix();
                string[] fxpz = new string[] { _cfg.DordadorUserName, _cfg.DordadorPassword, GetToken() };
                // The count logged leaves out the station entry.
                LogHelper.Trace(string.Format("{0} 将上传{1}张图片", SN, param.Count - 1));
                var result = dordadorCould.UploadImageV1(_cfg.DordadorImageURL, param, fxpz);

                //保存url
                if (result.Tables.Contains("Errors"))
                {
                    LogHelper.Error(result.Tables["Errors"].Rows[0][0].ToString() + result.Tables["Errors"].Rows[0][1].ToString() + result.Tables["Errors"].Rows[0][2].ToString());

                    sql = "UPDATE weight_information SET " + uploadState + " = '(3)有错误' WHERE serial_number = @serial_number";
                    weight_informationBLL.Instance.Execute(sql, SN);
                    return false;
                }

                // Only code "1" counts as success. Any other code falls through to return false
                // without a status update, and a first table with no rows throws into the catch.
                if (result.Tables[0].Rows[0]["code"].ToString() == "1")
                {
                    LogHelper.Trace("GOOD 车牌号" + SN + " 上传主管后台" + _cfg.DordadorImageURL);

                    sql = "UPDATE weight_information SET " + uploadState + " = '(3)已完成' WHERE serial_number = @serial_number";
                    weight_informationBLL.Instance.Execute(sql, SN);
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("图片退回格式错误1 ：车牌号", SN, ex);
            }

            return false;
        }

        /// <summary>
        /// 返回URL
        /// </summary>
        public bool DordadorUpLoadVideoV2(string SN, string videoPath, bool useZcState = false)
        {
            // Sends one request per video file with the login token and stores the first URL the
            // server returns.
            if (!CheckToken())
            {
                LogHelper.Trace("检查token失败");
                return false;
            }
            LogHelper.Trace(SN + "开始处理" + videoPath);
            string uploadState = useZcState ? "F_Upload_ZC_decVideo" : "F_Upload_decVideo";
            JalleLix.JalleLix dordadorCould = new JalleLix.JalleLix();
            try
            {
                //1.根据SN获得称重信息
                var weightInfo = weight_informationBLL.Instance.Get(x => x.serial_number == SN);
                if (weightInfo == null)
                {
                    LogHelper.Error("找不到SN：" + SN);
                    return false;
                }

                DateTime dtTime;
                // The same delay rule as V3: an update_time that will not parse means no wait.
                DateTime.TryParse(weightInfo.update_time, out dtTime);
                if (_cfg.IsUploadVideoDelay && dtTime.AddMinutes(_cfg.UploadVideoDelayMinutes) > DateTime.Now)
                {
                    LogHelper.Trace(string.Format("{0}  未到待上传视频时间，未上报时间{1}，上报时间{2}，当前时间{3}", SN, _cfg.UploadVideoDelayMinutes, dtTime.ToString("HH:mm:ss"), DateTime.Now.ToString("HH:mm:ss")));

                    return false;
                }

                int uploadCount = 0, errCount = 0;
                string[] filenames = FileHelper.GetFiles(videoPath, SN + "*.mp4", System.IO.SearchOption.TopDirectoryOnly);
                if (filenames == null || filenames.Length == 0)
                {
                    LogHelper.Trace(SN + "获取到视频文件为空" + videoPath);
                    if (_cfg.IsUploadVideoDelay && dtTime.AddMinutes(_cfg.UploadVideoDelayMinutes) > DateTime.Now)
                    {
                        LogHelper.Trace(SN + "  未到待上传视频时间，第一次扫描时间" + dtTime.ToString("HH:mm:ss") + "，当前时间" + DateTime.Now.ToString("HH:mm:ss") + "，重试");
                    }
                    else
                    {
                        LogHelper.Trace(SN + " 上报视频文件写入为空。");
                        weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)无文件' WHERE serial_number = @serial_number", SN);
                    }
                    return false;
                }

                // Only enabled ports whose PortName contains the weighing marker are mapped here.
                // A duplicate PortName throws into the outer catch, which only logs.
                var dct = NetPortBLL.Instance.GetList(x => x.Enble == true && x.PortName.Contains("称重")).ToDictionary(x => x.PortName, y => y.Name);

                foreach (var filePath in filenames)
                {
                    var param = new Dictionary<string, string>();

                    //获取视频名称
                    var filename = System.IO.Path.GetFileNameWithoutExtension(filePath);
                    var videoName = filename + ".mp4";

                    var tokens = Utils.SplitString(filename, "_");
                    // The key is the weighing marker followed by the third underscore part of the
                    // file name. Example: "SN_x_2" looks up the marker plus "2". A name with fewer
                    // than three parts looks up the bare marker.
                    var portKey = "称重" + (tokens.Length > 2 ? tokens[2] : string.Empty);
                    if (dct.ContainsKey(portKey))
                    {
                        // productId is sent only when that port exists.
                        param["productId"] = dct[portKey];
                    }

                    var picType = string.Empty;
                    if (filePath.ToLower().IndexOf("hdvideo") > -1)
                    {
                        picType = "B12";
                    }
                    else if (filePath.ToLower().IndexOf("bjvideo") > -1)
                    {
                        picType = "B10";
                    }

                    // A file removed between listing and reading returns null and is skipped
                    // without counting as an error.
                    var fileByte = ReadFileBytes(filePath);
                    if (fileByte == null)
                    {
                        LogHelper.Trace("视频" + picType + " 文件不存在或为空,不上传。");
                        continue;
                    }

                    //2.2.1站点信息新增
                    param["stationId"] = _cfg.DordadorStationId;
                    param["license"] = SN;
                    param["fileName"] = videoName;
                    // Each file is a separate request, so a failure on one file does not stop the
                    // others.
                    var result = dordadorCould.UploadVideo(_cfg.DordadorURL, fileByte, param, GetToken());

                    //保存url
                    if (result.Type == ResultType.OK)
                    {
                        string[] urls = result.Data == null ? null : Json.ToObject<string[]>(result.Data.ToString());
                        LogHelper.Trace(picType + " 视频上传主管后台成功 " + SN);

                        // The status is rewritten after each file, so the last file decides it.
                        // Example: the first file succeeds and the second fails, and the record
                        // ends up marked as failed while the method still returns true.
                        weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)已完成' WHERE serial_number = @serial_number", SN);
                        if (urls != null && urls.Length > 0)
                        {
                            var en = new Sys_UploadEntity();
                            en.Create();

                            en.F_SerialNumber = SN;
                            en.F_Type = "4";
                            // The stored picture type is the port Name, or null; the B12/B10 value
                            // in picType appears only in log text.
                            en.F_PicType = dct.ContainsKey(portKey) ? dct[portKey] : null;
                            en.F_FilePath = videoName;
                            // Only the first returned URL is kept, whatever the length of the
                            // array.
                            en.F_DownloadUrl = urls[0];
                            Sys_UploadBLL.Instance.Save(en);
                        }
                        uploadCount++;
                    }
                    else
                    {
                        LogHelper.Trace(picType + " 视频上传主管后台失败 " + SN);
                        LogHelper.Error(result.Message);

                        weight_informationBLL.Instance.Execute($"UPDATE weight_information SET {uploadState} = '(3)上传失败' WHERE serial_number = @serial_number", SN);
                        errCount++;
                    }
                }
                LogHelper.Trace(string.Format("{0} 上传视频共{1}条,{2}条失败。", SN, uploadCount, errCount));

                // True if at least one file was accepted, even when others failed.
                return uploadCount > 0;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <param name="SN"></param>
        /// <param name="videoPath"></param>
        /// <param name="useZcState"></param>
        /// <returns></returns>
        public bool DordadorUpLoadVideoV1(string SN, string videoPath, bool useZcState = false)
        {
            // Per-file upload that reads its results from DataSets. Only files carrying one of the
            // two marker pairs are sent, and the status is settled once, after the loop.
            if (!CheckToken())
            {
                LogHelper.Trace("检查token失败");
                return false;
            }
            LogHelper.Trace(SN + "开始处理视频" + videoPath);
            string uploadState = useZcState ? "F_Upload_ZC_decVideo" : "F_Upload_decVideo";
            JalleLix.JalleLix dordadorCould = new JalleLix.JalleLix();
            try
            {
                //1.根据SN获得称重信息
                string sql = "select * from " + WeightInfoViewName + " where F_SerialNumber = @serial_number";
                DataTable dt = weight_informationBLL.Instance.GetDataTable(sql, SN);
                if (dt.Rows.Count < 1)
                {
                    LogHelper.Error("找不到SN: " + SN);
                    return false;
                }

                //检查未上传的视频
                DateTime dtTime;
                // update_time is read from the weight view here, unlike V2 and V3, which read it
                // through the entity.
                DateTime.TryParse(dt.Rows[0]["update_time"].ToString(), out dtTime);
                if (_cfg.IsUploadVideoDelay && dtTime.AddMinutes(_cfg.UploadVideoDelayMinutes) > DateTime.Now)
                {
                    LogHelper.Trace(string.Format("{0}  未到待上传视频时间，未上报时间{1}，上报时间{2}，当前时间{3}", SN, _cfg.UploadVideoDelayMinutes
                        , dtTime.ToString("HH:mm:ss"), DateTime.Now.ToString("HH:mm:ss")));

                    return false;
                }

                int successCount = 0;
                int errRows = 0;
                string[] filenames = FileHelper.GetFiles(videoPath, SN + "*.mp4", System.IO.SearchOption.TopDirectoryOnly);
                if (filenames == null || filenames.Length == 0)
                {
                    LogHelper.Trace(SN + " 获取到视频文件为空：" + videoPath);
                    if (_cfg.IsUploadVideoDelay && dtTime.AddMinutes(_cfg.UploadVideoDelayMinutes) > DateTime.Now)
                    {
                        LogHelper.Trace(SN + "  未到待上传视频时间，第一次扫描时间" + dtTime.ToString("HH:mm:ss") + "，当前时间" + DateTime.Now.ToString("HH:mm:ss") + "，重试");
                    }
                    else
                    {
                        LogHelper.Trace(SN + " 上报视频文件写入为空。");
                        sql = "UPDATE weight_information SET " + uploadState + " = '(3)无文件' WHERE serial_number = @serial_number";
                        weight_informationBLL.Instance.Execute(sql, SN);
                    }
                    return false;
                }

                LogHelper.Trace(string.Format("{0} 获取到视频文件{1}条", SN, filenames.Length));

                // A file that matches neither marker pair is skipped silently and counts as
                // neither success nor error. Its presence alone makes the all-success test after
                // the loop fail.
                foreach (var filePath in filenames)
                {
                    // Lower-casing affects only the ASCII marker; the other marker is matched as
                    // written.
                    if (filePath.ToLower().IndexOf("宏图") > -1 || filePath.ToLower().IndexOf("hdvideo") > -1)
                    {
                        var fileByte = ReadFileBytes(filePath);
                        if (fileByte == null)
                        {
                            LogHelper.Trace("宏图视频文件不存在或为空,不上传。");
                            continue;
                        }
                        var filename = System.IO.Path.GetFileNameWithoutExtension(filePath);
                        var param = new Dictionary<string, string>();
                        param["stationId"] = _cfg.DordadorStationId;
                        param["license"] = SN;
                        param["fileName"] = filename + ".mp4";
                        string[] fxpz = new string[] { _cfg.DordadorUserName, _cfg.DordadorPassword, GetToken() };
                        DataSet result = dordadorCould.UploadVideoV1(_cfg.DordadorURL, fileByte, param, fxpz);
                        // An Errors reply marks the record as having an error and counts it; the
                        // status written after the loop then replaces that value.
                        if (result.Tables.Contains("Errors"))
                        {
                            LogHelper.Trace("宏图视频上传主管后台返回错误");
                            LogHelper.Error(result.Tables["Errors"].Rows[0][0].ToString() + result.Tables["Errors"].Rows[0][1].ToString() + result.Tables["Errors"].Rows[0][2].ToString());
                            sql = "UPDATE weight_information SET " + uploadState + " = '(3)有错误' WHERE serial_number = @serial_number";
                            weight_informationBLL.Instance.Execute(sql, SN);
                            errRows++;
                            continue;
                        }
                        string resultCode = result.Tables[0].Rows[0]["code"].ToString();
                        if (resultCode == "1")
                        {
                            LogHelper.Trace("宏图视频上传主管后台成功 " + SN);
                            successCount++;
                            continue;
                        }
                        // A non-"1" code is only logged. It adds to neither counter, but still
                        // keeps the record from reaching the completed status.
                        LogHelper.Trace("宏图视频上传主管后台失败 " + SN + " 文件" + filename + " 返回码：" + resultCode);
                        continue;
                    }

                    if (filePath.ToLower().IndexOf("本机") > -1 || filePath.ToLower().IndexOf("bjvideo") > -1)
                    {
                        LogHelper.Trace("开始上传本机视频");
                        var fileByte = ReadFileBytes(filePath);
                        if (fileByte == null)
                        {
                            LogHelper.Trace("本机视频文件不存在或为空,不上传。");
                            continue;
                        }
                        var videoName = System.IO.Path.GetFileNameWithoutExtension(filePath) + ".mp4";
                        var param = new Dictionary<string, string>();
                        param["stationId"] = _cfg.DordadorStationId;
                        param["license"] = SN;
                        param["fileName"] = videoName;
                        string[] fxpz = new string[] { _cfg.DordadorUserName, _cfg.DordadorPassword, GetToken() };
                        DataSet result = dordadorCould.UploadVideoV1(_cfg.DordadorURL, fileByte, param, fxpz);
                        if (result.Tables.Contains("Errors"))
                        {
                            LogHelper.Trace("本机视频上传主管后台返回错误");
                            LogHelper.Error(result.Tables["Errors"].Rows[0][0].ToString() + result.Tables["Errors"].Rows[0][1].ToString() + result.Tables["Errors"].Rows[0][2].ToString());
                            sql = "UPDATE weight_information SET " + uploadState + " = '(3)有错误' WHERE serial_number = @serial_number";
                            weight_informationBLL.Instance.Execute(sql, SN);
                            errRows++;
                            continue;
                        }
                        string resultCode = result.Tables[0].Rows[0]["code"].ToString();
                        if (resultCode == "1")
                        {
                            LogHelper.Trace("本机视频上传主管后台成功 " + SN);
                            successCount++;
                            continue;
                        }
                        // This branch also reads a "message" column, so a reply without one throws
                        // into the outer catch.
                        string message = result.Tables[0].Rows[0]["message"].ToString();
                        LogHelper.Trace(string.Format("{0} 本机视频上传主管后台失败，返回码：{1}，信息：{2}", SN, resultCode, message));
                    }
                }

                // All listed files must succeed. Example: two files with one success gives the
                // error status and a return value of true.
                if (successCount == filenames.Length)
                {
                    LogHelper.Trace(string.Format("{0} 视频全部上传成功{1}/{2}，{3}", SN, successCount, filenames.Length, uploadState));
                    sql = "UPDATE weight_information SET " + uploadState + " = '(3)已完成' WHERE serial_number = @serial_number";
                }
                else
                {
                    LogHelper.Trace(string.Format("{0} 视频未全部上传成功{1}/{2}，{3}", SN, successCount, filenames.Length, uploadState));
                    sql = "UPDATE weight_information SET " + uploadState + " = '(3)有错误' WHERE serial_number = @serial_number";
                }
                weight_informationBLL.Instance.Execute(sql, SN);

                // errRows counts only Errors-table replies, so success plus errors can be fewer
                // than the files listed.
                LogHelper.Trace(string.Format("{0} 上传视频共{1}条,{2}条失败。", SN, successCount, errRows));
                return successCount > 0;
            }
            catch (Exception ex)
            {
                LogHelper.Trace(SN + " 分错处理视频异常");
                LogHelper.Error(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns null only when the file does not exist; an empty file gives a zero-length array,
        /// which callers treat as data to send.
        /// </summary>
        private byte[] ReadFileBytes(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            FileInfo fileInfo = new FileInfo(filePath);
            // The stream is disposed when the block ends, including when Read throws.
            using (System.IO.Stream iStream = fileInfo.OpenRead())
            {
                byte[] buffer = new byte[iStream.Length];
                iStream.Read(buffer, 0, Convert.ToInt32(iStream.Length));
                return buffer;
            }
        }

        /// <summary>
        /// 获取Token
        /// </summary>
        /// <returns></returns>
        public bool CheckToken()
        {
            // Logs in only when the cached token is invalid, so most calls return without any
            // network request.
            try
            {
                if (!_token.IsValid)
                {
                    LogHelper.Trace("CheckToken为true");
                    // Clearing first means a failed or throwing login leaves the token invalid
                    // instead of keeping the old code, and any code obtained afterwards counts as
                    // a change and gets a fresh hour.
                    _token.Code = string.Empty;
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("account", _cfg.DordadorUserName);
                    param.Add("password", _cfg.DordadorPassword);
                    JalleLix.JalleLix dordadorCould = new JalleLix.JalleLix();

                    // Uses the first table of the login reply. A null DataSet or a missing table
                    // throws and is caught below.
                    var eq = dordadorCould.Login(_cfg.DordadorURL, param).Tables[0];

                    // The token is taken from the first row of a "token" column. A table with that
                    // column but no rows throws into the catch, leaving the token empty.
                    if (eq?.Columns.Contains("token") == true)
                    {
                        _token.Code = eq.Rows[0]["token"].ToString();
                    }
                    else
                    {
                        LogHelper.Download("【错误】获取token失败！result=" + (eq != null ? Json.ToJson(eq, "HH:mm:ss") : null));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("【错误】获取token异常，err = " + ex.Message);
            }
            // Validity is judged only by the local sixty-minute window, so a token the server has
            // already revoked still reads as valid until that window ends.
            if (!_token.IsValid)
            {
                LogHelper.Trace(string.Format("CheckToken为false,{0}", _token.ExpireTime));
            }
            return _token.IsValid;
        }
    }
}
