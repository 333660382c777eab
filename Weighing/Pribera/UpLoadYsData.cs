/*
 * Periodically asks a remote data-center endpoint for a session id on a background thread, driven
 * by a WinForms timer. Start and Stop only switch the timer on and off. Each tick advances a
 * counter, and on every 300th tick the handler launches a request unless one is still marked as
 * running. The _flag field is shared between the UI-thread tick handler and the worker thread: the
 * worker clears it when it ends, and the tick handler clears it itself after about eleven checks
 * if a request seems stuck. Failures are only written to the "FileLog" logger.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using NLog;

namespace Weighing.Pribera
{
    [Aop]
    public class UpLoadYsData   : PostBase
    {

        private string _zcUrl;

        private string _token;
        private Logger mLog;

        /// <summary>
        /// Set while a session-id request is in flight; read and written by both the tick handler
        /// and the worker thread.
        /// </summary>
        private bool _flag;
        /// <summary>
        /// Counts checks since the current request started; once it passes 10, the tick handler
        /// forces _flag back to false.
        /// </summary>
        private int _retryCount;

        /// <summary>
        /// Tick counter; it wraps at 36000, a multiple of 300, so the 300-tick cadence survives the
        /// wrap.
        /// </summary>
        private int _waitTime;

        private System.Windows.Forms.Timer _t;

        public UpLoadYsData()
        {
            mLog = LogManager.GetLogger("FileLog");
            _zcUrl = Options.CzUploadUrl;
            _token = Options.ZCAuthorizeId;
            _t = new System.Windows.Forms.Timer {Interval = 100};
            _t.Tick += (Timer_Tick);
        }



        private void Timer_Tick(object sender, EventArgs e)
        {
            if (_waitTime == 36000)
            {
                _waitTime = 0;
            }
            // With the 100 ms interval this fires about every 30 s. Trace: a new request sets
            // _retryCount to 0, then 1. If the thread never clears _flag, the check where the
            // count reaches 11 resets both, and the following check starts a new request.
            if (_waitTime % 300 == 0)
            {
                if (!_flag)
                {
                    _retryCount = 0;
                    _flag = true;
                    StartUploadYsData();
                }

                if (_retryCount > 10)
                {
                    _retryCount = 0;
                    _flag = false;
                }

                _retryCount++;
            }

            _waitTime++;
        }

        public void Start()
        {
            _t.Enabled = true;
        }

        public void Stop()
        {
            _t.Enabled = false;
        }



        /// <summary>
        /// 获取sessionId
        /// </summary>

        private void StartUploadYsData()
        {
            new Thread(SessionIdThread) {IsBackground = true}.Start();
        }

        private void SessionIdThread()
        {
            try
            {
                SessionIdGet();
            }
            finally
            {
                // Clearing the flag in finally lets the next check start a new request even if
                // SessionIdGet throws.
                _flag = false;
            }
        }

        private void SessionIdGet()
        {
            try
            {
                Dictionary<string, object> headDict = new Dictionary<string, object> {{"C-DATETIME", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")}};
                // The trailing '/' is trimmed so the configured base and the fixed path join with
                // a single slash.
                string url = string.Format("{0}/dms-api/system/server/sessionIds/{1}", _zcUrl.TrimEnd('/'), _token);
                string postReturn = Post(url, string.Empty, headDict, false, false);
                if (string.IsNullOrEmpty(postReturn))
                {
                    mLog.Trace("示例路政数据中心，获取SessionId失败");
                    return;
                }

                // Code 0 counts as success; nothing from the reply is kept.
                ReturnMsg rMsg = Newtonsoft.Json.JsonConvert.DeserializeObject<ReturnMsg>(postReturn);
                if (rMsg.code != 0)
                {
                    mLog.Trace($"示例路政数据中心，获取SessionId失败 code：{rMsg.code}；SessionId：{rMsg.msg}");
                }
            }
            catch (Exception ex)
            {
                mLog.Trace("公司路政数据中心，获取SessionId失败 " + ex.Message);
            }
        }
    }

}
