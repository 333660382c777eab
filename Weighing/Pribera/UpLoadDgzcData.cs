/*
 * Uploads weighing records, with their capture images and video, to a remote platform over JSON
 * HTTP posts. A Windows Forms timer counts ticks: every 60th tick it starts a background thread
 * that queries pending records and uploads each one, and every 180th tick, while
 * _bIsLastUploadSuccess is false, it starts a background thread that sends a heartbeat. For each
 * record the code checks connectivity and refreshes the session id, uploads the files found in
 * SN-derived date folders, and then posts a vehicle data object that refers to the returned file
 * names. Finally it writes an upload state (1 success, 2 failure, or the file step's code) back to
 * producedata. _sID is written by LoginRegisterEx on upload threads and read by the payload
 * builder and by Heartbeat.
 */
using Newtonsoft.Json;
using Weighing.BLL;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Weighing.Pribera
{
    using static UpLoadDgzcDataModel;

    /// <summary>
    /// 上传治超数据
    /// </summary>
    [Aop]
    public partial class UpLoadDgzcData : PostBase
    {
        /// <summary>
        /// Base address of the platform; trailing slashes are trimmed before it is joined with a
        /// relative path using '/', except in Heartbeat, which concatenates directly.
        /// </summary>
        private string _host;
        private string _vehiDataURL;
        private string _loginRegisterURL;
        private string _checkConnectURL;

        /// <summary>
        /// 图片url
        /// </summary>
        private string _picturePath;

        private string _heartbeatURL;
        /// <summary>
        /// Prefixes joined directly with SN-derived subfolders in UpLoadFile, so each must already
        /// end with a path separator.
        /// </summary>
        private string _datapath;
        private string _videoPath;
        /// <summary>
        /// Site code appended into the pending-record query text in UploadWatingData.
        /// </summary>
        private string _siteCode;
        private string _hostID;
        private string _hostName;
        /// <summary>
        /// Checked once per row in UploadWatingData, so clearing it during a pass skips the
        /// remaining rows.
        /// </summary>
        private bool _isOpen;
        /// <summary>
        /// Sent as the lane ID and embedded in every uploaded file name.
        /// </summary>
        public string laneNum;
        private string _localIP;

        /// <summary>
        /// While false, every 60-tick slot starts an upload pass; once _loginTimeCount passes 10 it
        /// is forced back to false.
        /// </summary>
        private bool _isLoginAgain = false;

        private int _loginTimeCount = 0;

        /// <summary>
        /// Session id returned by the login call in LoginRegisterEx; it is written on upload
        /// threads and read by UpLoadData and Heartbeat.
        /// </summary>
        private string _sID;

        /// <summary>
        /// Tick counter driving both periodic jobs; it wraps to 0 at 36000, which is divisible by
        /// both 60 and 180, so the cadence stays aligned across the wrap.
        /// </summary>
        private int _checkConnectTime = 0;

        /// <summary>
        /// While false, every 180-tick slot starts a heartbeat thread.
        /// </summary>
        private bool _bIsLastUploadSuccess;

        /// <summary>
        /// A Forms timer raises Tick on the UI thread, which is why both jobs hand their network
        /// work to background threads.
        /// </summary>
        private System.Windows.Forms.Timer _checkConnectTimer;

        private NLog.Logger logger;



        public UpLoadDgzcData()
        {
            // Header block sent with every PostBase post, declaring a JSON body in UTF-8.
            base.PostH = "Connection: Keep-Alive\r\nAccept: */*\r\nContent-Type: application/json;charset=utf-8\r\n";
            Init();
            try
            {
                // If acquiring the logger throws, the error only reaches the console and logger
                // stays null.
                this.logger = LogManager.GetCurrentClassLogger();
                this.logger.Debug("===============UploadUltUIL=============================");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }


        /// <summary>
        /// Worked cadence: at count 0 both jobs run, at 60 and 120 only the upload job, and at 180
        /// both again. The counter is incremented after the checks, so the first tick after Start
        /// fires both.
        /// </summary>
        private void _checkConnectTimer_Tick(object sender, EventArgs e)
        {
            if (this._checkConnectTime == 36000)
            {
                this._checkConnectTime = 0;
            }

            if (this._checkConnectTime % 60 == 0)
            {
                // With _isLoginAgain false, the count is reset and then incremented to 1 each
                // slot, so it only climbs past 10 while _isLoginAgain stays true. It is cleared on
                // the slot where the count reaches 11.
                if (!this._isLoginAgain)
                {
                    this._loginTimeCount = 0;
                    this.StartgetdgzcDataMethod();
                }

                if (this._loginTimeCount > 10)
                {
                    this._loginTimeCount = 0;
                    this._isLoginAgain = false;
                }

                this._loginTimeCount++;
            }

            // Same pattern for the heartbeat: a pass starts on each 180-tick slot while the
            // last-upload flag is false, and _connectCount only grows past 10 while the flag stays
            // true.
            if (this._checkConnectTime % (3 * 60) == 0)
            {
                if (!this._bIsLastUploadSuccess)
                {
                    this._connectCount = 0;
                    this.CheckConnect();
                }

                if (this._connectCount > 10)
                {
                    this._connectCount = 0;
                    this._bIsLastUploadSuccess = false;
                }

                this._connectCount++;
            }

            this._checkConnectTime++;
        }



        /// <summary>
        /// 开启上传线程
        /// </summary>
        public void Start()
        {
            // Enabling the timer starts the tick cadence; the counters are not reset, so a restart
            // continues from the previous count.
            this._checkConnectTimer.Enabled = true;
        }

        public void Stop()
        {
            this._checkConnectTimer.Enabled = false;
        }

        int _connectCount = 0;

        private void CheckConnect()
        {
            // Background thread so a pending heartbeat does not keep the process alive on exit.
            new Thread(this.CheckConnectMethod)
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>
        /// Requires a passing connectivity check first, then posts an empty sID with HostID set to
        /// _hostName. Only ret == 1 stores the returned sid in _sID and sets siteId; every other
        /// path logs and returns false with siteId empty.
        /// </summary>
        public bool LoginRegisterEx(out string siteId)
        {
            siteId = string.Empty;

            if (!this.LoginRegister())
            {
                return false;
            }

            try
            {
                // Trims trailing slashes so a host ending in '/' does not produce '//' when
                // joined.
                string location = string.Format("{0}/{1}", this._host.TrimEnd(new char[]
                {
                    '/'
                }), this._loginRegisterURL);
                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary["sID"] = string.Empty;
                dictionary["HostID"] = this._hostName;
                string text = this.Post(location, (string)null, dictionary, true, false);
                if (!string.IsNullOrEmpty(text))
                {
                    RetLoginMsg retLoginMsg = JsonConvert.DeserializeObject<RetLoginMsg>(text);
                    if (retLoginMsg != null)
                    {
                        // Any ret other than 1 leaves _sID unchanged, so later uploads keep using
                        // the previous session id.
                        if (retLoginMsg.ret == 1)
                        {
                            this._sID = retLoginMsg.data.sid;
                            siteId = retLoginMsg.data.siteId;
                            return true;
                        }

                        this.logger.Trace(string.Format("登录主机失败:{0} ", retLoginMsg.msg));
                    }
                    else
                    {
                        this.logger.Trace("登陆主机出错：返回数据转换JSON失败");
                    }
                }
                else
                {
                    this.logger.Trace("登录主机失败：返回值为空");
                }
            }
            catch (Exception ex)
            {
                this.logger.Trace("登陆主机出错:" + ex.Message);
            }

            return false;
        }


        /// <summary>
        /// 上传待上传数据线程方法
        /// </summary>
        private void GetdgzcDataMethod()
        {
            try
            {
                this.UploadWatingData();
            }
            catch (Exception ex)
            {
                this.logger.Trace("上传待上传数据出错：" + ex.Message);
            }
        }

        /// <summary>
        /// 查询待上传数据并上传
        /// </summary>
        private void UploadWatingData()
        {
            // Query text differs by database type; for MySql and any unlisted type it also
            // includes the current time as yyyyMMddHHmmss. Each returned row must carry an SN
            // column.
            string sql = string.Empty;
            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.MySql:
                    sql = "" + DateTime.Now.ToString("yyyyMMddHHmmss") + "" + this._siteCode + "";
                    break;
                case DatabaseType.SqlServer:
                    sql = "" + this._siteCode + "";
                    break;
                case DatabaseType.Sqlite:
                    sql = "" + this._siteCode + "";
                    break;
                default:
                    sql = "" + DateTime.Now.ToString("yyyyMMddHHmmss") + "" + this._siteCode + "";
                    break;
            }

            // Rows are uploaded one at a time on this background thread, each upload performing
            // its own network round trips.
            foreach (DataRow dr in weight_informationBLL.Instance.GetDataTable(sql).Rows)
            {
                if (this._isOpen)
                {
                    this.UpLoadData(dr["SN"].ToString());
                }
            }
        }


        /// <summary>
        /// Refreshes the session before each record but ignores the result; an empty _sID is only
        /// logged, and the upload still proceeds.
        /// </summary>
        public bool UpLoadData(string SN)
        {
            string siteId;
            this.LoginRegisterEx(out siteId);
            if (string.IsNullOrEmpty(this._sID))
            {
                this.logger.Trace("");
            }

            // Returns false without touching the record's state when no row matches SN.
            var dr = this.GetWeightInfo(SN);
            return dr != null && this.UpLoadData(dr);
        }

        /// <summary>
        /// 获取待上传数据
        /// </summary>
        /// <returns></returns>
        private DataRow GetWeightInfo(string SN)
        {
            // Returns the first matching row, or null when the lookup is empty.
            var dt = weight_informationBLL.Instance.GetWeightInfo(SN);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }

            return null;
        }

        /// <summary>
        /// 上传数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool UpLoadData(DataRow dr)
        {
            // A record younger than one minute is skipped without a state change, so it stays
            // pending. For example, captured at 10:00:30 and checked at 10:01:10, the cutoff is
            // 10:01:30 and the method returns false. An unparseable time becomes DateTime.MinValue
            // and passes the check.
            var SN = dr["SN"].ToString();

            var captureDate = dr["CaptureDateTime"].ToString();

            if (dr["CaptureDateTime"] != null)
            {
                DateTime.TryParse(dr["CaptureDateTime"].ToString(), out DateTime tempCapDT);
                if (DateTime.Now < tempCapDT.AddMinutes(1))
                {
                    this.logger.Trace($"{SN} 未达到一分钟不上传市局！");
                    return false;
                }
            }

            try
            {
                // A failed connectivity check marks the record with state 2.
                if (!this.LoginRegister())
                {
                    this.logger.Trace("登陆主机失败");

                    var sql = $"UPDATE `producedata` SET `UL_State`='{2}', `UpdateDateTime`='{DateTime.Now.ToString("yyyyMMddHHmmss") }' WHERE SN='{SN}'";

                    weight_informationBLL.Instance.Execute(sql);
                    return false;
                }

                // Copied once so both sid fields in the payload carry the same value even if
                // another upload thread refreshes _sID meanwhile.
                var thisSID = this._sID;


                var paramFile = new Dictionary<string, object>();
                paramFile["SN"] = SN;


                // 此处图片为  拍进客户端的时间
                DateTime.TryParse(captureDate, out DateTime dtCaptureDT);

                // Normalized 14-digit capture time used only in file names; an unparseable value
                // yields 00010101000000.
                string sDateTime = dtCaptureDT.ToString("yyyyMMddHHmmss");

                var retArraust = UpLoadFile(SN, sDateTime);

                // Null comes back only when UpLoadFile's connectivity check fails; the record's
                // state is left as it was.
                if (retArraust == null)
                {
                    this.logger.Trace($"上传文件到大勾尺：上传文件错误，详见错误日志");
                    return false;
                }

                // Because each file step overwrites ret, this reflects the last step. Images
                // uploaded (1) followed by no video (4) fails with state 4. Missing images (3)
                // followed by an uploaded video (1) passes.
                if (retArraust.ret != 1)
                {
                    this.logger.Trace(retArraust.msg);


                    var sql = $"UPDATE `producedata` SET `UL_State`='{retArraust.ret.ToString()}', `UpdateDateTime`='{DateTime.Now.ToString("yyyyMMddHHmmss") }' WHERE SN='{SN}'";
                    weight_informationBLL.Instance.Execute(sql);

                    return false;
                }

                var vehiceData = new VehicleDataBean();
                //车辆的唯一ID，唯一识别号UUID
                vehiceData.sid = thisSID;
                vehiceData.gVehicleData = new VehicleData();
                //地磅编号
                vehiceData.gVehicleData.sHostID = this._hostID;
                //地磅名称
                vehiceData.gVehicleData.sHostName = this._hostName;
                //图片序列号，全局唯一标识
                vehiceData.gVehicleData.sID = thisSID;
                //抓拍照片或者视频时间    20200517184930000
                var captureDateTime = dr.Field<string>("CaptureDateTime");
                vehiceData.gVehicleData.sDateTime = captureDateTime;
                //车牌号码
                vehiceData.gVehicleData.sPlateName = dr.Field<string>("PlateNumbers");
                string colorStr = dr.Field<string>("PlateColor");
                // Maps the stored plate colour to a platform code: blue 0, yellow 1, black 2,
                // white 3, and anything else, including null, 8.
                switch (colorStr)
                {
                    case "蓝":
                        vehiceData.gVehicleData.nPlateColor = "0";
                        break;
                    case "黄":
                        vehiceData.gVehicleData.nPlateColor = "1";
                        break;
                    case "黑":
                        vehiceData.gVehicleData.nPlateColor = "2";
                        break;
                    case "白":
                        vehiceData.gVehicleData.nPlateColor = "3";
                        break;
                    default:
                        vehiceData.gVehicleData.nPlateColor = "8";
                        break;
                }


                // The main image prefers the panoramic upload and falls back to the snap-camera
                // one; it is empty if neither was uploaded.
                var sV1Image = string.Empty;
                if (retArraust.Files.Any(a => a.Key == FileEnum.Panoramic))
                {
                    sV1Image = retArraust.Files[FileEnum.Panoramic].FileName;
                }

                if (string.IsNullOrEmpty(sV1Image))
                {
                    if (retArraust.Files.Any(a => a.Key == FileEnum.SnapCamera))
                    {
                        sV1Image = retArraust.Files[FileEnum.SnapCamera].FileName;
                    }
                }

                vehiceData.gVehicleData.sV1Image = sV1Image;

                var sPVImage = string.Empty;
                if (retArraust.Files.Any(a => a.Key == FileEnum.CloseUp))
                {
                    sPVImage = retArraust.Files[FileEnum.CloseUp].FileName;
                }

                vehiceData.gVehicleData.sPVImage = sPVImage;
                var nTotalAxle = dr.Field<string>("VehicleAxle");
                if (nTotalAxle != null)
                {
                    // Strips the axle character, so a stored "6轴" becomes "6".
                    vehiceData.gVehicleData.nTotalAxle = nTotalAxle.Replace("轴", string.Empty);
                }


                // Field<decimal> throws if the column is null or not decimal; the outer catch then
                // marks state 2.
                decimal decWeight = dr.Field<decimal>("weight");

                //当重量大于1000的时候，就除以1000 ，单位是：吨
                if (decWeight > 1000)
                {
                    decWeight = Math.Round(decWeight / 1000, 2);
                }

                vehiceData.gVehicleData.dWeight = decWeight.ToString();

                // An unparseable limit leaves dLimitWeight unset; otherwise it uses the same
                // above-1000 rule as the weight.
                if (Double.TryParse(dr.Field<string>("LimitWeight"), out double limitWeight))
                {
                    //当重量大于1000的时候，就除以1000 ，单位是：吨
                    if (limitWeight > 1000)
                    {
                        limitWeight = Math.Round(limitWeight / 1000, 2);
                    }
                    vehiceData.gVehicleData.dLimitWeight = limitWeight.ToString();
                }

                if (Double.TryParse(dr.Field<string>("OverWeither"), out double overWeight))
                {
                    // Unlike the weight, any positive overweight is divided by 1000, so 500
                    // becomes 0.5; zero or negative values are sent as parsed.
                    if (overWeight > 0)
                    {
                        overWeight = Math.Round(overWeight / 1000, 2);
                    }
                    vehiceData.gVehicleData.dOverWeight = overWeight.ToString(); ;
                }


                var ratiorWeight = dr.Field<string>("RatioWeither");
                var ratiorWeightLimit_1 = dr.Field<string>("RatioWeightLimit_1");

                float.TryParse(ratiorWeight, out float chaoZhaGongJonZhiLiang);
                float.TryParse(ratiorWeightLimit_1, out float chaoZhaGongJonWeight);

                // Overweight flag is 1 only when RatioWeither parses larger than
                // RatioWeightLimit_1; unparseable values become 0, so two missing values give 0.
                if (chaoZhaGongJonZhiLiang > chaoZhaGongJonWeight)
                {
                    vehiceData.gVehicleData.nWeightTrue = "1";
                }
                else
                {
                    vehiceData.gVehicleData.nWeightTrue = "0";
                }

                vehiceData.gVehicleData.dRatiorWeight = dr.Field<string>("RatioWeither");


                // Dimension and speed fields are sent as constant zeros; only the weight fields
                // come from the record.
                vehiceData.gVehicleData.dWidth = "0";
                vehiceData.gVehicleData.dLimitWidth = "0";
                vehiceData.gVehicleData.nWidthTrue = "0";
                vehiceData.gVehicleData.dOverWidth = "0";
                vehiceData.gVehicleData.dRatiorWidth = "0";
                vehiceData.gVehicleData.dHeight = "0";
                vehiceData.gVehicleData.dLimitHeight = "0";
                vehiceData.gVehicleData.nHeightTrue = "0";
                vehiceData.gVehicleData.dOverHeight = "0";
                vehiceData.gVehicleData.dRatiorHeight = "0";
                vehiceData.gVehicleData.dLength = "0";
                vehiceData.gVehicleData.dLimitLength = "0";
                vehiceData.gVehicleData.nLengthTrue = "0";
                vehiceData.gVehicleData.dOverLength = "0";
                vehiceData.gVehicleData.dRatiorLength = "0";
                vehiceData.gVehicleData.dSpeed = "0";
                vehiceData.gVehicleData.dLimitSpeed = "0";
                vehiceData.gVehicleData.nSpeedTrue = "0";
                vehiceData.gVehicleData.dOverSpeed = "0";
                vehiceData.gVehicleData.dRatiorSpeed = "0";
                vehiceData.gVehicleData.nLaneID = this.laneNum;
                vehiceData.gVehicleData.nLaneDirec = "0";
                vehiceData.gVehicleData.sLaneName = "区域入口";
                vehiceData.gVehicleData.sPrecheckID = string.Empty;
                vehiceData.gVehicleData.nDetectState = "0";
                vehiceData.gVehicleData.nEnterNums = "0";
                vehiceData.gVehicleData.sExitTime = string.Empty;
                vehiceData.gVehicleData.nDataState = "0";
                vehiceData.gVehicleData.sNoteLabel = string.Empty;
                vehiceData.gVehicleData.bCaseClosed = "0";
                vehiceData.gVehicleData.vehicleType = "0";
                vehiceData.gVehicleData.driveShaft = "0";
                vehiceData.gVehicleData.tyre = "0";

                vehiceData.gVehicleData.sBVImage = string.Empty;
                vehiceData.gVehicleData.sSVImage = string.Empty;
                var sV1Video = string.Empty;
                if (retArraust.Files.Any(a => a.Key == FileEnum.Video))
                {
                    sV1Video = retArraust.Files[FileEnum.Video].FileName;
                }

                vehiceData.gVehicleData.sV1Video = sV1Video;
                vehiceData.gVehicleData.sPaImage = string.Empty;
                vehiceData.gVehicleData.sSideSecImage = string.Empty;
                vehiceData.gVehicleData.sDriverImage = string.Empty;
                vehiceData.gVehicleData.videoStartTime = string.Empty;
                vehiceData.gVehicleData.videoEndTime = string.Empty;
                vehiceData.gVehicleData.sExhortImage = string.Empty;
                vehiceData.gVehicleData.sExhorPlateImage = string.Empty;
                vehiceData.gVehicleData.sExhorPlatecolour = "0";

                vehiceData.gVehicleData.sExhorPlateName = string.Empty;
                vehiceData.gVehicleData.sExhorTime = string.Empty;
                vehiceData.gVehicleData.isLarge = "0";
                vehiceData.gVehicleData.nBlacklist = "0";

                vehiceData.gVehicleData.sAxleInterval = string.Empty;
                vehiceData.gVehicleData.sAxleWeight = string.Empty;

                var plateNumber = dr.Field<string>("PlateNumbers");

                // Owner address is the first two characters of the plate, taken only for plates
                // longer than three characters.
                if (plateNumber != null && plateNumber.Length > 3)
                {
                    vehiceData.gVehicleData.sPlateOwnerAddress = plateNumber.Substring(0, 2);
                }

                vehiceData.gVehicleData.nVehicleTypeCode = "0";
                vehiceData.gVehicleData.nHorseTroughType = "0";
                vehiceData.gVehicleData.nAbnormalDrivingType = string.Empty;
                vehiceData.gVehicleData.nNoCollectReason = "0";
                vehiceData.gVehicleData.sOverMonthIndex = string.Empty;
                vehiceData.gVehicleData.isCase = 0;
                vehiceData.gVehicleData.sDriver2Image = string.Empty;

                vehiceData.gVehicleData.sFeatureImage = string.Empty;

                var dataURL = string.Format("{0}/{1}", this._host.TrimEnd(new char[]
                {
                    '/'
                }), this._vehiDataURL);

                var jsonStr = JsonConvert.SerializeObject(vehiceData);

                this.logger.Trace($"上传数据,识别号为{SN}：" + " " + dataURL + " " + jsonStr);

                // The body is serialized before the call, so this Post overload receives a JSON
                // string.
                var ret = this.Post(dataURL, null, jsonStr, true);
                if (!string.IsNullOrEmpty(ret))
                {
                    ReturnMsg returnMsg = JsonConvert.DeserializeObject<ReturnMsg>(ret);
                    // A null deserialization result throws here and lands in the catch, which
                    // marks state 2.
                    if (returnMsg.ret == 1)
                    {
                        var sql = $"UPDATE `producedata` SET `UL_State`='{1}', `UpdateDateTime`='{DateTime.Now.ToString("yyyyMMddHHmmss") }' WHERE SN='{SN}'";

                        // Success is returned only when the state update touches a row; zero rows
                        // falls through to the failure update.
                        if (weight_informationBLL.Instance.Execute(sql) > 0)
                        {
                            this.logger.Trace($"{SN}上传状态改为已上传成功！");

                            return true;
                        }

                        this.logger.Trace($"{SN}更新已上传失败！");
                    }
                    else
                    {
                        this.logger.Trace($"上传数据到大勾尺出错：{returnMsg.msg}");
                    }
                }
            }
            catch (Exception ex)
            {
                this.logger.Trace($"上传数据到大勾尺出错：{ex.Message}");
            }

            // Every path reaching here marks state 2: an empty response, platform rejection, an
            // exception, or a zero-row success update.
            var sql2 = $"UPDATE `producedata` SET `UL_State`='{2}', `UpdateDateTime`='{DateTime.Now.ToString("yyyyMMddHHmmss") }' WHERE SN='{SN}'";

            weight_informationBLL.Instance.Execute(sql2);

            return false;
        }



        /// <summary>
        /// 上传文件
        /// </summary>
        /// <returns></returns>
        protected FileList UpLoadFile(string SN, string sDateTime, bool islogin = false)
        {
            // LoginRegister runs in every case; islogin only decides whether a failed check still
            // allows the upload.
            if (!this.LoginRegister() && islogin == false)
            {
                return null;
            }

            FileList returnFileList = new FileList();

            var dr = this.GetWeightInfo(SN);
            if (dr != null)
            {
                try
                {
                    // 先传抓拍文件
                    var captureFilePath = this._datapath + SN.Substring(0, 4) + "/" + SN.Substring(0, 6) + "/" + SN.Substring(0, 8) + "/";
                    // Creating a missing folder lets the file search run and return nothing
                    // instead of throwing.
                    if (!Directory.Exists(captureFilePath))
                    {
                        Directory.CreateDirectory(captureFilePath);
                    }

                    var files = FileHelper.GetFiles(captureFilePath, SN + ".*", SearchOption.TopDirectoryOnly);

                    if (files == null || files.Count() == 0)
                    {
                        returnFileList.ret = 3;
                        returnFileList.msg = string.Format("没有查询到相关上传数据：{0}对应的图片信息", SN);
                    }
                    else
                    {
                        // Each file is classified once, in priority order: a case-insensitive
                        // "closeup" match, then "_B_" together with "xywsm01", then "Camera" (both
                        // case-sensitive). Only the first file of each kind is uploaded.
                        foreach (var file in files)
                        {
                            //特写图
                            if (file.ToLower().IndexOf(FileEnum.CloseUp.ToString().ToLower()) > -1 && !returnFileList.Files.Any(a => a.Key == FileEnum.CloseUp))
                            {
                                this.GetFileData(file, FileEnum.CloseUp, SN, sDateTime, ref returnFileList);
                            }
                            else if (file.Contains("_B_") && file.Contains("xywsm01") && !returnFileList.Files.Any(a => a.Key == FileEnum.Panoramic))
                            {
                                this.GetFileData(file, FileEnum.Panoramic, SN, sDateTime, ref returnFileList);
                            }
                            else if (file.Contains("Camera") && !returnFileList.Files.Any(a => a.Key == FileEnum.SnapCamera))
                            {
                                this.GetFileData(file, FileEnum.SnapCamera, SN, sDateTime, ref returnFileList);
                            }
                        }
                    }

                    // 传视频文件
                    var videoFilePath = this._videoPath + SN.Substring(0, 4) + "/" + SN.Substring(0, 6) + "/" + SN.Substring(0, 8) + "/";
                    if (!Directory.Exists(videoFilePath))
                    {
                        Directory.CreateDirectory(videoFilePath);
                    }

                    var videos = FileHelper.GetFiles(videoFilePath, SN + ".*", SearchOption.TopDirectoryOnly);

                    // Missing video sets ret 4 even when images were uploaded, and that overrides
                    // their earlier ret 1.
                    if (videos == null || videos.Count() == 0)
                    {
                        returnFileList.ret = 4;
                        returnFileList.msg = string.Format("没有查询到相关上传数据：{0}对应的视频信息", SN);
                    }
                    else
                    {
                        foreach (var video in videos)
                        {
                            // Files already matched SN.*, so this keeps those whose path contains
                            // SN in any letter case.
                            if (video.ToLower().IndexOf(SN.ToString().ToLower()) > -1)
                            {
                                if (!returnFileList.Files.Any(a => a.Key == FileEnum.Video))
                                {
                                    this.GetFileData(video, FileEnum.Video, SN, sDateTime, ref returnFileList);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception while building paths, searching or uploading is reported as
                    // ret 2 and keeps whatever entries were already recorded.
                    returnFileList.ret = 2;
                    returnFileList.msg = string.Format("上传{0}出错，相关图片和视频不存在或格式不对：{1}", SN, ex.Message);
                }
            }
            else
            {
                returnFileList.ret = 3;
                returnFileList.msg = string.Format("没有查询到相关上传数据：{0}", SN);
            }


            return returnFileList;
        }

        /// <summary>
        /// Video is read raw and named "{sDateTime}/xywsm01_{laneNum}_Video.mp4". Images are
        /// decoded by KDImage and named "{SN}_{sDateTime}_xywsm01_{laneNum}_{code}.jpg", with TW,
        /// QJ or QD for close-up, panoramic and snap camera.
        /// </summary>
        private void GetFileData(string file, FileEnum fileType, string SN, string sDateTime, ref FileList returnFileList)
        {

            byte[] fileByte = null;
            string fileName = string.Empty;
            if (fileType == FileEnum.Video)
            {
                fileByte = StaticClass.FileToByte(file);
                fileName = string.Format((@"{0}/{1}_{2}_{3}.mp4"), sDateTime, "xywsm01", this.laneNum, FileEnum.Video);
            }
            else
            {
                var fileTypeName = string.Empty;
                switch (fileType)
                {
                    case FileEnum.CloseUp:
                        fileTypeName = "TW";
                        break;
                    case FileEnum.Panoramic:
                        fileTypeName = "QJ";
                        break;
                    case FileEnum.SnapCamera:
                        fileTypeName = "QD";
                        break;
                    default:
                        fileTypeName = fileType.ToString();
                        break;
                }

                fileByte = KDImage.DecodeToBytes(file);
                fileName = SN + string.Format("_{0}_{1}_{2}_{3}.jpg", sDateTime, "xywsm01", this.laneNum, fileTypeName);
            }

            var retFile = this.UpPicture(fileName, fileByte, fileByte.Length);


            // A null or rejected upload sets ret 2 for the whole list but leaves entries from
            // earlier files in place.
            if (retFile == null)
            {
                returnFileList.ret = 2;
                returnFileList.msg = string.Format("{0}数据出错没有上传成功", SN);
                return;
            }

            if (retFile.ret != 1)
            {
                returnFileList.ret = 2;
                returnFileList.msg = string.Format("{0}上传出错：{1}", SN, retFile.msg);
                return;
            }

            // When data is empty, the default pair has a null key, so nothing is recorded and ret
            // keeps its previous value.
            var dicItem = retFile.data.FirstOrDefault();

            if (dicItem.Key != null)
            {
                returnFileList.ret = 1;
                returnFileList.msg = fileName + "上传成功";

                if (returnFileList.Files == null)
                {
                    returnFileList.Files = new Dictionary<FileEnum, FileModel>();
                }

                // Stores the name sent to the platform (later used in the vehicle payload) and the
                // server-side path it returned.
                returnFileList.Files[fileType] = new FileModel() { FileName = fileName, FilePath = dicItem.Value.ToString() };

                this.logger.Trace(returnFileList.msg + "，远程用的服务端路径为：" + dicItem.Value.ToString());
                return;
            }
        }

        /// <summary>
        /// 上传图片
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="file"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private UpLoadDgzcDataModel.RetPictureModel UpPicture(string fileName, byte[] file, long length)
        {
            // Length is sent only when positive; the Post call and deserialization are not caught
            // here, so failures surface in UpLoadFile's catch as ret 2.
            var upLoadPic = string.Format("{0}/{1}", this._host.TrimEnd(new char[]
            {
                '/'
            }), this._picturePath);

            Dictionary<string, object> param2 = new Dictionary<string, object>();
            param2["name"] = fileName;
            if (length > 0)
            {
                param2["length"] = length;
            }

            this.logger.Trace("上传文件到云平台：" + fileName);

            string retStr = this.Post(upLoadPic, file, param2);

            return JsonConvert.DeserializeObject<UpLoadDgzcDataModel.RetPictureModel>(retStr);
        }

        /// <summary>
        /// 检测是否连接云服务器是否成功
        /// </summary>
        private bool LoginRegister()
        {
            // Posts with no body to the connectivity URL and returns true only for ret == 1. Empty
            // responses, unparseable replies and exceptions are all logged and return false.
            try
            {
                var url = string.Format("{0}/{1}", this._host.TrimEnd('/'), this._checkConnectURL);

                string response = base.Post(url, (string)null, false, false);

                if (!string.IsNullOrEmpty(response))
                {
                    ReturnMsg returnMsg = JsonConvert.DeserializeObject<ReturnMsg>(response);
                    if (returnMsg != null)
                    {
                        if (returnMsg.ret == 1)
                        {
                            return true;
                        }

                        logger.Trace(string.Format("检测是否连接成功失败：{0}", returnMsg.msg));
                        return false;
                    }

                    logger.Trace("检测是否连接成功失败：数据转换实体失败");
                }
                else
                {
                    logger.Trace("检测是否连接成功失败：返回值为空");
                }
            }
            catch (Exception ex)
            {
                logger.Trace(string.Format("检测是否连接成功失败：{0}", ex.Message));
            }

            return false;
        }



        /// <summary>
        /// 开始上传待上传数据
        /// </summary>
        private void StartgetdgzcDataMethod()
        {
            // Starts a new pass every time without waiting for an earlier one, so slow passes can
            // overlap and reach the same pending rows.
            new Thread(this.GetdgzcDataMethod)
            {
                IsBackground = true
            }.Start();
        }


        /// <summary>
        /// 检测连接线程方法
        /// </summary>
        private void CheckConnectMethod()
        {
            // Thread entry wrapper so the heartbeat runs off the timer's UI thread.
            this.Heartbeat();
        }

        /// <summary>
        /// 向云平台发送主机状态
        /// </summary>
        private void Heartbeat()
        {
            // Sends the current session id and HostID (taken from _hostName). _heartbeatURL is
            // appended without a separator, so it must begin with '/'. A ret other than 1 is only
            // logged and changes no state.
            try
            {
                ReturnMsg returnMsg;
                string response;
                var param = new Dictionary<string, object>()
                {
                    ["sID"] = this._sID,
                    [""] = DateTime.Now.ToString(""),
                    ["HostID"] = this._hostName
                };
                string url = this._host.TrimEnd('/') + this._heartbeatURL;
                string jsonStr = JsonConvert.SerializeObject(param);
                response = this.Post(url, (string)null, jsonStr, true);
                if (string.IsNullOrEmpty(response))
                {
                    logger.Trace("" + this._hostName + "");
                    return;
                }

                returnMsg = JsonConvert.DeserializeObject<ReturnMsg>(response);
                if (returnMsg.ret != 1)
                {
                    logger.Trace(string.Format("", this._hostName, returnMsg.ret, returnMsg.msg));
                }
            }
            catch (Exception ex)
            {
                logger.Trace("" + ex.Message);
            }
        }




    }
}
