/*
 * Uploads weighing records to a remote HTTP service on a timer. Every 60th timer tick starts one
 * background thread, unless one is already running. That thread queries records that are still
 * pending, then uploads each one by its serial number. Each upload reloads the row, posts selected
 * columns as form fields and parses the JSON reply. Records the server accepts are marked with the
 * current time by an SQL update. A failed record gets another update carrying status 2. The
 * `_isRunning` flag is shared by the timer and the worker so that only one pass runs at a time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Newtonsoft.Json;
using NLog;
using Weighing.BLL;

namespace Weighing.Pribera
{
    [Aop]
    public partial class UpLoadGzhyData : PostBase
    {
        private string _serverUrl;
        private string _uploadPath;
        private string _userName;
        private string _password;
        private string _filterValue;
        private string _appKey;
        private string _appSecret;
        private string _clientId;
        private bool _isUpload;
        private string _loginPath;
        /// <summary>
        /// Set by the timer when it starts a pass and cleared by the worker's finally block. The
        /// timer also clears it if a pass has not ended after enough checks.
        /// </summary>
        private bool _isRunning;
        /// <summary>
        /// Counts the 60-tick checks made since the current pass started.
        /// </summary>
        private int _runCount;
        private string _token;
        private Logger _logger;
        /// <summary>
        /// Tick counter that wraps at 36000. Since 36000 is a multiple of 60, the wrap keeps the
        /// 60-tick schedule aligned.
        /// </summary>
        private int _tickCount;
        private System.Windows.Forms.Timer _timer;

        /// <summary>
        /// Runs on the UI message loop, since this is a Windows Forms timer. Trace of a pass that
        /// never ends: tick 0 starts it and `_runCount` becomes 1. Each later check adds 1. At the
        /// 11th check after the start, `_runCount` is 11, which is above 10, so `_isRunning` is
        /// cleared and the count restarts. The 12th check then starts a new thread while the old
        /// one may still be alive.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if (_tickCount == 36000)
            {
                _tickCount = 0;
            }
            if (_tickCount % 60 == 0)
            {
                if (!_isRunning)
                {
                    _runCount = 0;
                    _isRunning = true;
                    StartUploadThread();
                }
                if (_runCount > 10)
                {
                    _runCount = 0;
                    _isRunning = false;
                }
                _runCount++;
            }
            _tickCount++;
        }

        /// <summary>
        /// Only toggles whether `Timer_Tick` fires. Tick and run counters keep their values across
        /// stop and start.
        /// </summary>
        public void GzhyStart()
        {
            _timer.Enabled = true;
        }

        public void GzhyStop()
        {
            _timer.Enabled = false;
        }

        /// <summary>
        /// A background thread does not keep the process alive at exit.
        /// </summary>
        private void StartUploadThread()
        {
            Thread thread = new Thread(new ThreadStart(UploadThreadProc));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Errors are only logged. The finally block always clears `_isRunning`, so the next
        /// 60-tick check can start another pass.
        /// </summary>
        private void UploadThreadProc()
        {
            try
            {
                UploadPending();
            }
            catch (Exception ex)
            {
                _logger.Error(ex.Message);
            }
            finally
            {
                _isRunning = false;
            }
        }

        /// <summary>
        /// Discards the result of `CheckLogin` and always returns false.
        /// </summary>
        public bool GzhyLoginRegisterEx()
        {
            CheckLogin();
            return false;
        }

        /// <summary>
        /// Returns true unconditionally, so the login check in `GzhyUpLoadData(DataRow)` never
        /// stops an upload.
        /// </summary>
        private bool CheckLogin()
        {
            return true;
        }

        /// <summary>
        /// Returns the first row found for the serial number, or null when the lookup has no rows.
        /// </summary>
        private DataRow GetWeightRow(string sn)
        {
            DataTable table = weight_informationBLL.Instance.GetWeightInfo(sn);
            if (table.Rows.Count > 0)
            {
                return table.Rows[0];
            }
            return null;
        }

        /// <summary>
        /// An empty `_token` is logged but does not stop the upload. The method returns false only
        /// when no row exists, and otherwise passes on the row upload's result.
        /// </summary>
        public bool GzhyUpLoadData(string SN)
        {
            GzhyLoginRegisterEx();
            if (string.IsNullOrEmpty(_token))
            {
                _logger.Error(global::az.adi(-715274527));
            }
            DataRow row = GetWeightRow(SN);
            if (row == null)
            {
                return false;
            }
            return GzhyUpLoadData(row);
        }

        /// <summary>
        /// If encoding throws, the input comes back unchanged. Example: "abc" encodes to "YWJj".
        /// </summary>
        private static string EncodeBase64(string text)
        {
            string result = string.Empty;
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
            try
            {
                result = Convert.ToBase64String(bytes);
            }
            catch
            {
                result = text;
            }
            return result;
        }

        /// <summary>
        /// Input that is not valid Base64 is returned as given instead of throwing.
        /// </summary>
        private static string DecodeBase64(string text)
        {
            string result = string.Empty;
            try
            {
                byte[] bytes = Convert.FromBase64String(text);
                result = System.Text.Encoding.UTF8.GetString(bytes);
            }
            catch
            {
                result = text;
            }
            return result;
        }

        /// <summary>
        /// Returns true only when the server accepts the record and the marking update changes at
        /// least one row. An empty response falls through to false and changes nothing.
        /// </summary>
        public bool GzhyUpLoadData(DataRow dr)
        {
            // Set before the try block so the catch block can build its status update even when
            // reading the row fails.
            string sn = string.Empty;
            try
            {
                if (!CheckLogin())
                {
                    return false;
                }
                sn = dr[global::az.adi(-715146214)].ToString();

                Dictionary<string, string> data = new Dictionary<string, string>();
                data.Add(global::az.adi(-715274582), global::az.adi(-715274592));
                data.Add(global::az.adi(-715158693), dr[global::az.adi(-715146214)].ToString());
                data.Add(global::az.adi(-715274575), dr[global::az.adi(-715148016)].ToString());
                // These three fields use the same format string to wrap their column values.
                data.Add(global::az.adi(-715135689), string.Format(global::az.adi(-715274621), dr[global::az.adi(-715140693)].ToString()));
                data.Add(global::az.adi(-715135719), string.Format(global::az.adi(-715274621), dr[global::az.adi(-715140618)].ToString()));
                data.Add(global::az.adi(-715274595), string.Format(global::az.adi(-715274621), dr[global::az.adi(-715140722)].ToString()));
                data.Add(global::az.adi(-715158568), dr[global::az.adi(-715140995)].ToString());
                data.Add(global::az.adi(-715274642), dr[global::az.adi(-715140133)].ToString());
                data.Add(global::az.adi(-715274632), dr[global::az.adi(-715140171)].ToString());
                data.Add(global::az.adi(-715274677), dr[global::az.adi(-715224124)].ToString());

                // Trailing slashes are removed from the server URL before it is formatted together
                // with the upload path.
                string url = string.Format(global::az.adi(-715250393), _serverUrl.TrimEnd('/'), _uploadPath);
                string response = this.Post(url, data, false, 2, global::az.adi(-715156320));
                if (!string.IsNullOrEmpty(response))
                {
                    UpLoadGzhyDataModel.ReturnMsg msg = JsonConvert.DeserializeObject<UpLoadGzhyDataModel.ReturnMsg>(response);
                    // Result codes 200, 202 and 203 are all treated as accepted, and all three
                    // lead to the same update.
                    if (msg.resultCode == 200 || msg.resultCode == 202 || msg.resultCode == 203)
                    {
                        string sql = string.Format(global::az.adi(-715185581), DateTime.Now.ToString(global::az.adi(-715159029)), sn);
                        if (weight_informationBLL.Instance.Execute(sql, Array.Empty<object>()) > 0)
                        {
                            return true;
                        }
                        _logger.Error(string.Format(global::az.adi(-715274664), sn));
                    }
                    else
                    {
                        _logger.Error(string.Format(global::az.adi(-715274723), msg.msg));
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.Error(string.Format(global::az.adi(-715274723), ex.Message));
                // On any exception, the record is written with status 2 and the current time. The
                // result of this update is not checked.
                string sql = string.Format(global::az.adi(-715182805), 2, DateTime.Now.ToString(global::az.adi(-715159029)), sn);
                weight_informationBLL.Instance.Execute(sql, Array.Empty<object>());
            }
            return false;
        }

        /// <summary>
        /// SQL Server and unknown database types share one query, which embeds the current time.
        /// MySQL and SQLite each use their own prefix with a common suffix. `_filterValue` is
        /// concatenated into all of them.
        /// </summary>
        private void UploadPending()
        {
            string sql = string.Empty;
            switch (DatabaseHelper.DbType)
            {
                case DatabaseType.SqlServer:
                    sql = global::az.adi(-715182893) + DateTime.Now.ToString(global::az.adi(-715159029)) + global::az.adi(-715182945) + _filterValue + global::az.adi(-715183098);
                    break;
                case DatabaseType.MySql:
                    sql = global::az.adi(-715183083) + _filterValue + global::az.adi(-715161257);
                    break;
                case DatabaseType.SQLite:
                    sql = global::az.adi(-715275838) + _filterValue + global::az.adi(-715161257);
                    break;
                default:
                    sql = global::az.adi(-715182893) + DateTime.Now.ToString(global::az.adi(-715159029)) + global::az.adi(-715182945) + _filterValue + global::az.adi(-715183098);
                    break;
            }
            DataTable table = weight_informationBLL.Instance.GetDataTable(sql, Array.Empty<object>());
            foreach (DataRow row in table.Rows)
            {
                // `_isUpload` is read for every row, so clearing it during a pass skips the rows
                // that remain. Each upload reloads its row by serial number rather than reusing
                // this one.
                if (_isUpload)
                {
                    GzhyUpLoadData(row[global::az.adi(-715146214)].ToString());
                }
            }
        }
    }
}
