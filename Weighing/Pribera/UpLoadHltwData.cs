/*
 * Uploads weighing records to a remote server over HTTP. A Windows Forms timer, switched by
 * HltwStart and HltwStop, drives Timer_HltwTick, which on every sixtieth tick starts a background
 * thread that runs RequesBase and then SignIn. SignIn selects rows whose ReportTime equals
 * HltwIsupdate and passes each SN to HltwUpLoadData. That method reloads the row, maps it to a
 * VehicleDataBean, gets a token through RequesToken when needed and posts the JSON. On a zero
 * result code the row's ReportTime is set to the current time, which removes it from the pending
 * set; hltw_isrun is shared by the timer and the worker thread so that runs do not overlap.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Weighing.BLL;
using Newtonsoft.Json;
using System.Linq;
using static Weighing.Pribera.UpLoadHltwDataModel;

namespace Weighing.Pribera
{
    [Aop]
   public partial class UpLoadHltwData : PostBase
    {
        #region **************变量属性地址*************
        /// <summary>
        /// 众成服务器地址
        /// </summary>
        private string HltwIP;
        /// <summary>
        /// 众成上传地磅信息接口
        /// </summary>
        private string HltwDiBangCheng;
        /// <summary>
        /// 众成登录接口
        /// </summary>
        private string HltwLogin;

        private string HltwWBFName;

        private string HltwScalesOn;

        /// <summary>
        /// ReportTime value that marks a row as still pending; SignIn selects on it, and a
        /// successful upload replaces it with a timestamp.
        /// </summary>
        private string HltwIsupdate;

        private string HltwMN;

        private string HltwStationName;

        private string HltwScaleCode;
        /// <summary>
        /// 是否开启
        /// </summary>
        private bool HltwIsOpen;

        private string HltwClientId;

        private string HltwRemark;
        /// <summary>
        /// 登录用户名
        /// </summary>
        private string HltwUserName;
        /// <summary>
        /// 登录密码
        /// </summary>
        private string HltwPassword;
        #endregion

        #region ********定义属性变量****************
        /// <summary>
        /// 日志类
        /// </summary>
        private Logger logger_hltw;

        /// <summary>
        /// token
        /// </summary>
        private string hltw_token;

        /// <summary>
        /// 时间控件
        /// </summary>
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Tick counter that Timer_HltwTick uses to schedule uploads; it wraps to 0 at 36000.
        /// </summary>
        private int hltw_Second;

        /// <summary>
        /// Set by the timer when a worker thread starts, and cleared by RequesBase's finally block
        /// or by the timeout in Timer_HltwTick.
        /// </summary>
        private bool hltw_isrun;

        /// <summary>
        /// Counts the sixty-tick intervals that pass while a run is in progress; used as a timeout.
        /// </summary>
        private int hltw_count;

        /// <summary>
        /// Starts at construction time, so a token obtained later with an unset expiry is still
        /// seen as expired by the check in HltwUpLoadData(DataRow).
        /// </summary>
        private DateTime hltw_expirestime = DateTime.Now;

        private string hltw_syncinfotime = "2001-01-01 00:00:00";
        #endregion

        #region *******属性结束********

        /// <summary>
        /// 初始化
        /// </summary>
        public UpLoadHltwData()
        {
            Init();
        }

        #region  动态秤接口启用停用
        public void HltwStart()
        {
            timer.Enabled = true;
        }
        #endregion
        #region  动态秤接口启用停用
        public void HltwStop()
        {
            // Only stops future ticks; a worker thread that has already started keeps uploading
            // until SignIn returns.
            timer.Enabled = false;
        }
        #endregion

        /// <summary>
        /// 登录检查
        /// </summary>
        /// <returns></returns>
        public bool HltwLoginRegisterEx()
        {
            this.IsLogin();
            return false;
        }

        /// <summary>
        /// 获取登录信息
        /// </summary>
        private void RequesToken()
        {
            // Cleared first so that any failed or rejected login leaves the token empty, which
            // HltwUpLoadData(DataRow) checks after calling this method.
            this.HltwToken = string.Empty;//重置当前token

            Dictionary<string, object> head = new Dictionary<string, object>();
            head.Add("username", this.HltwUserName);
            head.Add("password", this.HltwPassword);

            string surl = String.Format("{0}/{1}", this.HltwIP.TrimEnd('/'), this.HltwLogin);

            string result = this.Post(surl, null, head, true, false);
            if (!string.IsNullOrEmpty(result))
            {
                UpLoadHltwDataModel.ReturnMsg ret = JsonConvert.DeserializeObject<UpLoadHltwDataModel.ReturnMsg>(result);
                //错误码为0才能购接受
                if (ret.Code == 0)
                {
                    this.HltwToken = ret.Token;
                    // The server-supplied expiry is compared with DateTime.Now before each upload
                    // to decide whether to log in again.
                    this.HltwExpiresTime= ret.ExpiresTime;
                    return;
                }
                // A non-zero code logs the server message and leaves the token empty.
                logger_hltw.Error(string.Format("登录众成服务器过磅数据，得到的查询数据为:错误码：{0}",ret.Message));
            }
        }

        /// <summary>
        /// 读取数据库数据
        /// </summary>
        /// <param name="SN"></param>
        /// <returns></returns>
        private DataRow getData(string SN)
        {
            // Only the first matching row is used if the SN matches several.
            DataTable dt = weight_informationBLL.Instance.GetWeightInfo(SN);
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// 通过SN定时传送数据
        /// </summary>
        /// <param name="SN"></param>
        /// <returns></returns>
        public bool HltwUpLoadData(string SN)
        {
            HltwLoginRegisterEx();
            if (string.IsNullOrEmpty(hltw_token))
            {
                logger_hltw.Error(string.Format("登录众成服务器过磅数据，token:{0}", "hltw_token为空"));
            }
            DataRow dr = this.getData(SN);
            // Short-circuits: an unknown SN returns false without posting anything.
            return dr != null && this.HltwUpLoadData(dr);
        }

        private static string EncodingBase64(string str)
        {
            string base64 = string.Empty;
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            try
            {
                base64 = Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
                // The fallback returns the input unchanged.
                base64 = str;
            }
            return base64;
        }

        private static string DecodingBase64(string str)
        {
            string base64 = string.Empty;
            try
            {
                byte[] bytes = Convert.FromBase64String(str);
                base64 = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception)
            {
                // Input that is not valid Base64 is returned as-is instead of throwing.
                base64 = str;
            }
            return base64;
        }

        /// <summary>
        /// 专门传送数据
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        public bool HltwUpLoadData(DataRow dr)
        {
            VehicleDataBean data;
            string sn = string.Empty;
            try
            {
                if(!IsLogin())
                {
                    return false;
                }
                sn = dr["SN"].ToString();

                var head = new Dictionary<string, object>();
                head["SN"] = sn;
                data = new VehicleDataBean();
                data.Entity = new VehicleData();
                // Field<string> gives null for a DBNull value, while the ToString calls below give
                // an empty string.
                data.Entity.Rule = dr.Field<string>("SN");
                data.Entity.Plate = dr.Field<string>("TrainPlateNumber");
                data.Entity.Goods = dr["GoodsName"].ToString();
                data.Entity.Site = dr["SupplierName"].ToString();
                data.Entity.Reunit = dr["ConsigneeName"].ToString();

                string type = dr["WeighType"].ToString();
                // Example: a WeighType of "公车xx" sends Wttype "1"; any other value, including an
                // empty one, sends "3".
                if (type != null && type.Contains("公车"))
                    data.Entity.Wttype = "1";
                else 
                    data.Entity.Wttype = "3";

                // Field<decimal> throws on DBNull or a non-decimal column, which sends control to
                // the catch block below.
                decimal First = dr.Field<decimal>("First");
                decimal Second = dr.Field<decimal>("Second");
                decimal Net = dr.Field<decimal>("Net");

                // All three weights must be positive. A record with only the first weighing, e.g.
                // First 12000, Second 0, keeps wt1, wt2 and Net at 0 and both times null.
                if (First > 0 && Second > 0 && Net > 0)
                {
                    string time_1 = dr["FirstWeightTime"].ToString();
                    string time_2 = dr["SecondWeightTime"].ToString();
                    data.Entity.wt1time = time_1;
                    data.Entity.wt2time = time_2;
                    data.Entity.wt1 = Convert.ToDouble(First);
                    data.Entity.wt2 = Convert.ToDouble(Second);
                    data.Entity.Net = Convert.ToDouble(Net);
                }

                data.Entity.Operator = dr["OperatorUserID"].ToString();

                string uri = String.Format("{0}/{1}", this.HltwIP.TrimEnd('/'), this.HltwDiBangCheng);

                var json = JsonConvert.SerializeObject(data);

                //若token为空，尝试重新登陆
                if (string.IsNullOrEmpty(this.HltwToken))
                {
                    // With no token yet, log in before posting; if the token is still empty
                    // afterwards, the row stays pending and a later run retries it.
                    RequesToken();
                    if (string.IsNullOrEmpty(this.HltwToken))
                    {
                        logger_hltw.Trace(String.Format("登录众成服务器过磅数据，得到的查询数据为:错误码：{0}", string.Empty));
                        return false;
                    }
                }

                DateTime dt1 = DateTime.Now;
                // Example: a token that expires at 10:00 and is checked at 10:05 is refreshed
                // before the post.
                if (this.HltwExpiresTime < dt1)
                {
                    RequesToken();
                }
                // Uses the PostBase Post overload that takes the token, the JSON body and the
                // credentials.
                string respones = this.Post(uri, HltwToken, json, HltwUserName, HltwPassword);

                if (!string.IsNullOrEmpty(respones))
                {
                    UpLoadHltwDataModel.ReturnMsg ret = JsonConvert.DeserializeObject<UpLoadHltwDataModel.ReturnMsg>(respones);
                    //错误码为0才能购接受
                    if (ret.Code == 0)
                    {
                        // The SQL is built by string formatting; ReportTime gets the current time
                        // in GloableStringData.STime format, so SignIn's ReportTime filter no
                        // longer matches this row.
                        string sql = string.Format("Update " + GloableStringData.Data_info + " SET [ReportTime]='{0}' WHERE " + GloableStringData.SNname + "='{1}'", DateTime.Now.ToString(GloableStringData.STime), sn);

                        //成功后把数据上传更改为已被采集
                        if (weight_informationBLL.Instance.Execute(sql) > 0)
                        {
                            return true;
                        }
                        else
                        {
                            // The server accepted the data but no row was updated, so this returns
                            // false and the row stays pending for the next run.
                            logger_hltw.Error(String.Format("上传数据成功，标记SN:{0}上传标记失败", sn));
                        }
                      
                    }
                    else
                    {
                        // A rejected upload leaves ReportTime untouched, so the row is sent again
                        // on the next run.
                        logger_hltw.Error(String.Format("上传数据至众成服务器失败，{0}", ret.Message));
                    }
                }
              
            }
            catch (Exception ex)
            {
                logger_hltw.Error(String.Format("上传数据至众成服务器失败，{0}", ex.Message));
                // On any exception the row gets OperatorUserID 2 and a ReportTime timestamp, which
                // takes it out of the pending set. If the failure happened before sn was read, the
                // WHERE clause matches an empty SN.
                string sql = string.Format("Update " + GloableStringData.Data_info + " SET [OperatorUserID]='{0}',[ReportTime]='{1}' WHERE " + GloableStringData.SNname + "='{2}'", 2, DateTime.Now.ToString(GloableStringData.STime), sn);
                weight_informationBLL.Instance.Execute(sql);
            }
            return false;
        }


        /// <summary>
        /// 启动上传
        /// </summary>
        private void SignInStart()
        {
            // A background thread keeps the UI thread free and does not keep the process alive on
            // exit.
            new System.Threading.Thread(this.RequesBase) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 上传当天未上传的过磅数据
        /// </summary>
        private void SignIn()
        {
            string str = String.Empty;

            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.SQLServer:
                    // SQL Server and the default case also restrict rows to today's date in the
                    // TimeName column; SQLite and MySQL take pending rows from any date.
                    str = "SELECT * FROM " + GloableStringData.Data_info + " WHERE " + GloableStringData.TimeName + "='" + DateTime.Now.ToString(GloableStringData.STime) + "'AND ReportTime='" + HltwIsupdate + "'";
                    break;
                case DatabaseType.Sqlite:
                    str = "SELECT * FROM " + GloableStringData.Data_info + " WHERE ReportTime='" + HltwIsupdate + "'";
                    break;
                case DatabaseType.MySql:
                    str = "SELECT * FROM " + GloableStringData.Data_info + " WHERE ReportTime='" + HltwIsupdate + "'";
                    break;
                default:
                    str = "SELECT * FROM " + GloableStringData.Data_info + " WHERE " + GloableStringData.TimeName + "='" + DateTime.Now.ToString(GloableStringData.STime) + "'AND ReportTime='" + HltwIsupdate + "'";
                    break;
            }
            DataTable dt = weight_informationBLL.Instance.GetDataTable(str);

            foreach (DataRow dr in dt.Rows)
            {
                //上传数据
                if (this.HltwIsOpen)
                {
                    HltwUpLoadData(dr[GloableStringData.SNname].ToString());
                }
            }
        }

        /// <summary>
        /// 众成事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Timer_HltwTick(object sender, EventArgs e)
        {

            // 36000 is a multiple of 60, so wrapping does not shift the upload schedule.
            if (hltw_Second == 36000)
            {
                hltw_Second = 0;
            }

            // Example: ticks 0, 60, 120… enter this block. A run starts only if none is flagged as
            // running.
            if (hltw_Second % 60 == 0) //间隔上传数据
            {
                if (!hltw_isrun)
                {
                    hltw_count = 0;
                    hltw_isrun = true;
                    SignInStart();
                }
                // Timeout for a run that never finishes. The count is reset to 0 at start and
                // becomes 1 the same tick, and later intervals raise it. When it reaches 11 here,
                // the flag is cleared, so the next interval can start a new thread.
                if (hltw_count > 10)
                {
                    hltw_count = 0;
                    hltw_isrun = false;
                }
                hltw_count++;
            }

            hltw_Second++;
        }

        /// <summary>
        /// 执行上传
        /// </summary>
        private void RequesBase()
        {
            try
            {
                this.SignIn();
            }
            catch (Exception ex)
            {
                logger_hltw.Error(ex.Message);
            }
            finally
            {
                // Runs even after an exception, so one failed run does not block later intervals.
                hltw_isrun = false;
            }
        }
        #endregion

        #region  *******************通用方法************
        private DateTime HltwExpiresTime
        {
            get { return hltw_expirestime; }
            set { hltw_expirestime = value; }
        }

        private string HltwToken { get; set; }

        /// <summary>
        /// 是否已登录
        /// </summary>
        /// <returns></returns>
        private bool IsLogin()
        {
            return true;
        }
        #endregion
    }
}
