/*
 * Uploads weighing records and their photos for this lane to a remote weighing API, and writes the
 * result of each attempt back into t_weight_infomation. Each upload first logs in through
 * RefreshToken to get a token, then posts JSON through PostBase.Post with the token in a jwt query
 * parameter. A WinForms timer, started and stopped through Start and Stop, runs a retry pass every
 * 60 ticks on a background thread. The pass picks up records whose SendSuccess is still null and
 * sends each through UpLoadData. UpLoadData sets SendSuccess to 1 on success and 2 on failure;
 * UpLoadFile does the same with ImageSuccess.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Weighing.BLL;
using System.IO;
using System.Data;
using Weighing.Pribera;
using ArxOne.MrAdvice.Advice;
using System.Threading;
using WeighingDB;
using NLog;

namespace Weighing.Pribera
{
    [Aop]
    public class UpLoadSoldalixData : PostBase
    {
        private string APIUrl;                  //API接口地址
        private string SecretKey;               //密钥
        private string LoginURL;                //登录url
        private string RefreshURL;              //刷新token
        private string UploadURL;               //上传称重信息
        private string UploadFileURL;           //上传图片url
        private string PicLocalPath;            //本地过磅图片目录
        private string LaneCode;
        private string DetectionSign;           //车辆检测信号
        /// <summary>
        /// Read from config but not used by any code in this class.
        /// </summary>
        private string IsFirstWeightSign;       //是否为首次过磅,IsFirstWeight,,1,,,WeightID
        /// <summary>
        /// When false, the retry pass still queries the pending records but uploads none of them.
        /// </summary>
        private bool isStartUploadFail;
        public string laneNum;
        string userName;                        //用户名
        string password;                        //密码
        /// <summary>
        /// Despite its name, counts retry checks since the last background pass started, not failed
        /// file uploads; after more than 10 checks the busy flag is cleared.
        /// </summary>
        int isUploadFileFail;
        /// <summary>
        /// Seeded from config, then used as the running tick counter in timer_Tick, so the config
        /// value only sets where counting starts.
        /// </summary>
        int NotOutGateRepeatSendTime;           //未出闸重发时间，分钟
        /// <summary>
        /// Busy flag for the background retry pass: set before the thread starts, and cleared by
        /// the thread's finally block or by the check limit in timer_Tick.
        /// </summary>
        bool isNotOutGatRepeatSend;             //是否进行了重发 
        System.Windows.Forms.Timer timer;       // 定义定时器

        Logger m_Logger = LogManager.GetCurrentClassLogger();
        public UpLoadSoldalixData()
        {
            APIUrl = GKConfigFileHelper.GetKeyValue("soldalixAPIUrl");
            if (string.IsNullOrEmpty(APIUrl))
            {
                // Fallback base address used when the soldalixAPIUrl key is missing or empty; no
                // other key has a fallback.
                APIUrl = "http://weighing-api.example:620";
            }
            SecretKey = GKConfigFileHelper.GetKeyValue("soldalixSecretKey");
            LoginURL = GKConfigFileHelper.GetKeyValue("soldalixLogin");
            UploadURL = GKConfigFileHelper.GetKeyValue("soldalixUploadURL");
            UploadFileURL = GKConfigFileHelper.GetKeyValue("soldalixUploadFileURL");
            RefreshURL = GKConfigFileHelper.GetKeyValue("soldalixRefresh");
            PicLocalPath = GKConfigFileHelper.GetKeyValue("soldalixPicLocalPath");
            DetectionSign = GKConfigFileHelper.GetKeyValue("soldalixDetectionSign");
            IsFirstWeightSign = GKConfigFileHelper.GetKeyValue("soldalixIsFirstWeightSign");
            userName = GKConfigFileHelper.GetKeyValue("soldalixUserName");
            password = GKConfigFileHelper.GetKeyValue("soldalixPassWord");
            // Convert.ToBoolean and Convert.ToInt32 throw on non-empty text they cannot parse, so
            // a bad value for either key makes construction fail.
            isStartUploadFail = Convert.ToBoolean(GKConfigFileHelper.GetKeyValue("soldalixIsUploadFail"));
            NotOutGateRepeatSendTime = Convert.ToInt32(GKConfigFileHelper.GetKeyValue("soldalixNotOutGateRepeatSendTime"));
            // The same lane number goes into the public laneNum and into LaneCode, which filters
            // the retry query.
            LaneCode = laneNum = Options.LaneNum;

            timer = new System.Windows.Forms.Timer();
            // With a 5-second tick, the 60-tick check in timer_Tick comes round every 5 minutes
            // (60 × 5 s = 300 s).
            timer.Interval = (5 * 1000); //设置计时时间：5秒
            timer.Tick += new EventHandler(timer_Tick); //启用定时器  
        }
        /// <summary>
        /// Runs on the UI thread, because System.Windows.Forms.Timer raises Tick through the
        /// message loop, so the slow upload work is handed off to a thread.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Wraps the counter after 36000 ticks (50 hours); 36000 is a multiple of 60, so the
            // 5-minute rhythm carries on unbroken after the wrap.
            if (NotOutGateRepeatSendTime == 36000)
            {
                NotOutGateRepeatSendTime = 0;
            }
            //5分钟检查
            if (NotOutGateRepeatSendTime % 60 == 0)
            {
                // Starts a new pass only if none is marked running. Trace: check A starts the pass
                // and leaves isUploadFileFail at 1; if the pass is still running, later checks
                // raise it by one each; the check that finds 11 clears the flag, and the next
                // check starts a fresh pass.
                if (!isNotOutGatRepeatSend)
                {
                    isUploadFileFail = 0;
                    isNotOutGatRepeatSend = true;
                    UpLoadNotOutGateData();
                }
                if (isUploadFileFail > 10)
                {
                    isUploadFileFail = 0;
                    isNotOutGatRepeatSend = false;
                }
                isUploadFileFail++;
            }
            NotOutGateRepeatSendTime++;
        }
        public void Start()
        {
            timer.Enabled = true;
        }
        public void Stop()
        {
            timer.Enabled = false;
        }
        //自动补报称重信息
        private void UpLoadNotOutGateData()
        {
            // A background thread does not keep the process alive, so a pass still running when
            // the application exits is ended with it.
            new System.Threading.Thread(UploadFailedThread)
            {
                IsBackground = true
            }.Start();
        }
        private void UploadFailedThread()
        {
            try
            {
                UploadFailed();
            }
            finally
            {
                // Clears the busy flag even if UploadFailed throws, so the next 5-minute check can
                // start another pass.
                isNotOutGatRepeatSend = false;
            }
        }
        private void UploadFailed()
        {
            // Selects records for this lane where carleave is 0, SendSuccess is null and both
            // gross and tare times are set. The SqlServer and default branches also require
            // TareTime to be before now and sort by WeightID; the SqlServer2008 and Oracle
            // branches do neither.
            string sql = string.Empty;
            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.SqlServer:
                    sql = "select WeightID from t_weight_infomation where carleave =0 and SendSuccess is null and CrossWeightTime is not null and TareTime is not null and TareTime<'" + DateTime.Now.ToString(Utility.STANDARDTIMESTRING) + "' and laneNumber=" + LaneCode + " order by WeightID";
                    break;
                case DatabaseType.SqlServer2008:
                    sql = "select WeightID from t_weight_infomation where laneNumber=" + LaneCode + " and carleave =0 and SendSuccess is null and CrossWeightTime is not null and TareTime is not null";
                    break;
                case DatabaseType.Oracle:
                    sql = "select WeightID from t_weight_infomation where laneNumber=" + LaneCode + " and carleave =0 and SendSuccess is null and CrossWeightTime is not null and TareTime is not null";
                    break;
                default:
                    sql = "select WeightID from t_weight_infomation where carleave =0 and SendSuccess is null and CrossWeightTime is not null and TareTime is not null and TareTime<'" + DateTime.Now.ToString(Utility.STANDARDTIMESTRING) + "' and laneNumber=" + LaneCode + " order by WeightID";
                    break;
            }
            // A record that fails here gets SendSuccess=2 from UpLoadData and no longer matches
            // the SendSuccess-is-null filter, so each pending record gets one automatic attempt.
            DataTable db = weight_informationBLL.Instance.GetDataTable(sql);
            foreach (DataRow dr in db.Rows)
            {
                if (isStartUploadFail)
                {
                    UpLoadData(dr["WeightID"].ToString());
                }
            }
        }

        public bool UpLoadData(string SN)
        {
            // Only logs when the detection setting is empty; the upload still goes ahead.
            if (string.IsNullOrEmpty(DetectionSign))
            {
                m_Logger.Trace("DetectionSign为空");
            }
            // Returns false without touching the database when no record has this WeightID.
            DataRow dr = GetWeightInfo(SN);
            if (dr != null)
                return UpLoadData(dr);
            else
                return false;
        }

        /// <summary>
        /// Returns the first row that weight_informationBLL returns for the ID, or null when it
        /// returns no rows.
        /// </summary>
        private DataRow GetWeightInfo(string weightId)
        {
            DataTable db = weight_informationBLL.Instance.GetWeightInfo(weightId);
            if (db.Rows.Count > 0)
            {
                return db.Rows[0];
            }
            return null;
        }
        //上传称重信息
        public bool UpLoadData(DataRow dr)
        {
            string weightId = dr["WeightID"].ToString();
            try
            {
                string token = string.Empty;
                // Logs in again for every record, so a pass over N records makes N logins.
                if (!RefreshToken(out token))
                {
                    m_Logger.Trace("获取token失败");
                    string UpdateSendSuccess = "update {0} set SendSuccess=2,LastMachineSendTime='{1}' where weightId='{2}'";
                    UpdateSendSuccess = string.Format(UpdateSendSuccess, "t_weight_infomation", DateTime.Now.ToString(Utility.STANDARDTIMESTRING), weightId);
                    weight_informationBLL.Instance.Execute(UpdateSendSuccess);
                    return false;
                }
                Dictionary<string, object> arg = new Dictionary<string, object>();
                arg["WeightID"] = weightId;

                UpLoadSoldalixDataModel.WeighingData wd = new UpLoadSoldalixDataModel.WeighingData();
                // The configured secret key is sent as the site identifier of every record.
                wd.SiteID = SecretKey;                                                                                                 //称重上传序列号
                wd.Serial = dr.Field<string>("WeightID");
                wd.CarNumber = dr.Field<string>("CarNumber");                                                       //车号
                wd.WeighingType = dr.Field<string>("WeighingType");                                                       //业务类型
                wd.DeliveryUint = dr.Field<string>("DeliveryUint");                                             //发货单位
                wd.TakeDeliveryUint = dr.Field<string>("TakeDeliveryUint");                                //收货单位
                wd.Goods = dr.Field<string>("Goods");                                                                   //物料名称
                wd.Spec = dr.Field<string>("Spec");                                                                    //物料规格
                float weighttemp;
                // float.TryParse sets its output to 0 when parsing fails, and a DBNull value
                // converts to an empty string, so a missing or non-numeric amount is sent as 0
                // rather than failing the upload.
                float.TryParse(dr["CrossWeight"].ToString(), out weighttemp);
                wd.CrossWeight = weighttemp;                                                                               //毛重
                float.TryParse(dr["Tare"].ToString(), out weighttemp);
                wd.Tare = weighttemp;                                                                                      //皮重
                float.TryParse(dr["NetWeigth"].ToString(), out weighttemp);
                wd.NetWeigth = weighttemp;                                                                        //净重
                float.TryParse(dr["DeductWeigth"].ToString(), out weighttemp);
                wd.DeductWeigth = weighttemp;                                                                    //扣重
                float.TryParse(dr["TrueWeight"].ToString(), out weighttemp);
                wd.TrueWeight = weighttemp;                                                                       //实重
                float.TryParse(dr["UintPrice"].ToString(), out weighttemp);
                wd.UintPrice = weighttemp;                                                                        //单价
                float.TryParse(dr["Amount"].ToString(), out weighttemp);
                wd.Amount = weighttemp;                                                                              //金额
                float.TryParse(dr["WeighingFee"].ToString(), out weighttemp);
                wd.WeighingFee = weighttemp;                                                                         //称重费
                wd.WeighPerson = dr.Field<string>("WeighPerson");                                             //称重人员
                DateTime dt;
                // DateTime.TryParse works the same way: an empty or unparseable time is sent as
                // DateTime.MinValue.
                DateTime.TryParse(dr["CrossWeightTime"].ToString(), out dt);
                wd.CrossWeightTime = dt;
                DateTime.TryParse(dr["TareTime"].ToString(), out dt);
                wd.TareTime = dt;                                                                                              //皮重时间
                // The gross-weight operator is taken from WeighPerson, the same column used for
                // WeighPerson above, while the tare operator comes from Statistician.
                wd.CrossWeightOpPerson = dr.Field<string>("WeighPerson");
                wd.TareOpPerson = dr.Field<string>("Statistician");                                                //操作员
                wd.CrossWeightPoundNum = dr.Field<string>("CrossPoundNum");    //毛重地磅编号
                wd.TarePoundNum = dr.Field<string>("PoundNum");                     //皮重地磅编号
                wd.Mark = dr.Field<string>("Memo");                                                                    //备注
                UpLoadSoldalixDataModel.WeightimgDataList list = new UpLoadSoldalixDataModel.WeightimgDataList();
                // Each request carries exactly one record with push serial 0.
                list.Serial = 0;                                                 //称重数据推送序列号
                list.Infos = new List<UpLoadSoldalixDataModel.WeighingData>() { wd };

                // Trims trailing slashes from the base address only, so UploadURL should start
                // with '/'. For example, base "A/" and UploadURL "/up" give "A/up?jwt=T" for token
                // T.
                string url = string.Format("{0}", APIUrl.TrimEnd('/') + UploadURL);
                url += string.Format("?jwt={0}", token);
                string s = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                // The log line leaves out the jwt parameter but includes the full JSON body.
                m_Logger.Trace(string.Format("上传称重数据》》{0}》》url:{1}》》data:{2}", weightId, APIUrl.TrimEnd('/') + UploadURL, s));
                string result = base.Post(url, null, s, true);
                if (!result.IsEmpty())
                {
                    // A Field<string> read on a non-string column or a reply that is not valid
                    // JSON throws here or above, and the catch below turns it into SendSuccess=2.
                    UpLoadSoldalixDataModel.ReturnMsg weightreturn = Newtonsoft.Json.JsonConvert.DeserializeObject<UpLoadSoldalixDataModel.ReturnMsg>(result);
                    if (weightreturn.Code == 0)
                    {
                        string sql = @"update {0} set SendSuccess=1,LastMachineSendTime='{1}' where WeightID='{2}'";
                        string weightSql = string.Format(sql, "t_weight_infomation", DateTime.Now.ToString(Utility.STANDARDTIMESTRING), weightId);
                        // Returns true only when the local update changes at least one row;
                        // otherwise control falls through to the failure update below.
                        if (weight_informationBLL.Instance.Execute(weightSql) > 0)
                        {
                            m_Logger.Trace(string.Format("上传称重数据成功：{0}", weightId));
                            return true;
                        }
                        else
                        {
                            m_Logger.Trace(string.Format("上传称重数据成功后，更新本地SendSuccess=1状态失败{0}", weightId));
                        }
                    }
                    else
                    {
                        m_Logger.Trace(string.Format("上传称重数据失败：{0}", weightreturn.msg));
                    }
                }
            }
            catch (Exception e)
            {
                m_Logger.Trace(string.Format("单条数据上传发生错误：{0}", e.Message));
            }
            string usql = string.Format("update {0} set SendSuccess=2,LastMachineSendTime='{1}' where weightId='{2}'", "t_weight_infomation", DateTime.Now.ToString(Utility.STANDARDTIMESTRING), weightId);
            weight_informationBLL.Instance.Execute(usql);
            return false;
        }

        /// <summary>
        /// Always sets token, to empty on every failure path, and returns true only when the login
        /// reply parses and has Code 0.
        /// </summary>
        private bool RefreshToken(out string token)
        {
            token = string.Empty;
            try
            {
                string url = string.Format("{0}", APIUrl.TrimEnd('/') + LoginURL);
                // User name and password go into the query string as they are, without URL
                // encoding.
                url += string.Format("?username={0}&password={1}", userName, password);
                string result = base.Post(url, null, false, false);
                if (!string.IsNullOrEmpty(result))
                {
                    UpLoadSoldalixDataModel.LoginReturnMsg loginReturn = Newtonsoft.Json.JsonConvert.DeserializeObject<UpLoadSoldalixDataModel.LoginReturnMsg>(result);
                    if (loginReturn != null)
                    {
                        if (loginReturn.Code == 0)
                        {
                            token = loginReturn.token;
                            return true;
                        }
                        else
                        {
                            m_Logger.Trace(string.Format("登陆获取Token：异常信息:{0}", loginReturn.msg));
                            return false;
                        }
                    }
                    else
                    {
                        m_Logger.Trace("获取token处理异常");
                    }
                }
                else
                {
                    m_Logger.Trace("获取token时访问地址失败");
                }
            }
            catch (Exception e)
            {
                m_Logger.Trace(string.Format("登陆获取Token：异常信息:{0}", e.Message));
            }
            return false;
        }

        /// <summary>
        /// Returns false without changing ImageSuccess if login fails. After login, every path
        /// writes ImageSuccess: 1 for a server Code of 0, and 2 for anything else.
        /// </summary>
        public bool UpLoadFile(string SN)
        {
            UpLoadSoldalixDataModel.WeightReturnMsg weightreturn = new UpLoadSoldalixDataModel.WeightReturnMsg();
            string token = string.Empty;
            if (!RefreshToken(out token))
            {
                return false;
            }
            if (GetWeightInfo(SN) == null)
            {
                weightreturn.Code = 3;
                weightreturn.msg = string.Format("{0},待上传图片的称重信息在本地不存在", SN);
            }
            else
            {
                try
                {
                    //已经获取到图片
                    UpLoadSoldalixDataModel.FileData f = new UpLoadSoldalixDataModel.FileData();
                    // Builds a three-level folder from the first 4, 6 and 8 characters of the ID,
                    // e.g. "ABCDEFGHIJ" gives PicLocalPath + "ABCD\ABCDEF\ABCDEFGH\". An ID
                    // shorter than 8 characters throws and is reported as Code 2.
                    string pathfile = PicLocalPath + SN.Substring(0, 4) + @"\" + SN.Substring(0, 6) + @"\" + SN.Substring(0, 8) + @"\";
                    if (Directory.Exists(pathfile) == false)
                    {
                        // Creating the folder when it is missing means a missing folder shows up
                        // as "no photos" (Code 3) rather than as a directory error.
                        Directory.CreateDirectory(pathfile);
                    }
                    // Matches every file in that folder whose name starts with the ID, but not
                    // files in its subfolders.
                    string[] files = FileHelper.GetFiles(pathfile, SN + "*", SearchOption.TopDirectoryOnly);
                    if (files == null || files.Length == 0)
                    {
                        weightreturn.Code = 3;
                        weightreturn.msg = string.Format("{0},称重照片在图片目录下都不存在", SN);
                    }
                    else
                    {
                        //上传图片
                        if (files.Length >= 1) { f.CrossImg1 = StaticClass.KDToString(files[0]); }
                        // Files are assigned in the order FileHelper.GetFiles returns them: the
                        // first two as gross photos, the next two as tare photos. Any file after
                        // the fourth is ignored.
                        if (files.Length >= 2) { f.CrossImg2 = StaticClass.KDToString(files[1]); }
                        if (files.Length >= 3) { f.TareImg1 = StaticClass.KDToString(files[2]); }
                        if (files.Length >= 4) { f.TareImg2 = StaticClass.KDToString(files[3]); }
                    }
                    // The request below is built and posted even when no photos were found, so the
                    // server's reply then overwrites the Code 3 set above.
                    f.SiteID = SecretKey;
                    f.WeightID = SN;

                    UpLoadSoldalixDataModel.FileDataList list = new UpLoadSoldalixDataModel.FileDataList();
                    list.Serial = 0;
                    list.Infos = new List<UpLoadSoldalixDataModel.FileData>() { f };

                    string param = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                    string url = string.Format("{0}", APIUrl.TrimEnd('/') + UploadFileURL);
                    url += string.Format("?jwt={0}", token);
                    // A null reply from Post or from deserialization is replaced with Code 3
                    // below, so the final check never reads a null object.
                    weightreturn = Newtonsoft.Json.JsonConvert.DeserializeObject<UpLoadSoldalixDataModel.WeightReturnMsg>(base.Post(url, null, param, true));
                    if (weightreturn == null)
                    {
                        m_Logger.Trace("图片上传异常，云端返回空");
                        weightreturn = new UpLoadSoldalixDataModel.WeightReturnMsg();
                        weightreturn.Code = 3;
                        weightreturn.msg = "图片上传异常，云端返回空";

                    }
                }
                catch (Exception e)
                {
                    // Reuses whatever return object exists when the exception happens and forces
                    // Code 2, so any code the server had already set is overwritten.
                    weightreturn.Code = 2;
                    weightreturn.msg = string.Format("{0}需要上传，使用文件的时候异常,{1}", SN, e.Message);
                }
            }

            if (weightreturn.Code == 0)
            {
                // Success and failure both stamp ImageUploadTime with the current time, so it
                // records the last attempt rather than the last success.
                string updatesql = string.Format("update {0} set ImageSuccess=1,ImageUploadTime='{1}' where WeightID='{2}'", "t_weight_infomation", DateTime.Now.ToString(Utility.STANDARDTIMESTRING), SN);
                weight_informationBLL.Instance.Execute(updatesql);
            }
            else
            {
                string updateSql = string.Format(@"update {0} set ImageSuccess=2,ImageUploadTime='{1}' where WeightID='{2}'", "t_weight_infomation", DateTime.Now.ToString(Utility.STANDARDTIMESTRING), SN);
                weight_informationBLL.Instance.Execute(updateSql);
            }
            return weightreturn.Code == 0;
        }
    }
}
