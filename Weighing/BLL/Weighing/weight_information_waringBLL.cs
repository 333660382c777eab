/*
 * Tracks the zc upload status of warning records by serial number. A lazily created shared
 * instance picks records whose zc_upload_flag is 0 and records each attempt's status and retry
 * count. It also resets records that have failed more than three times so they are picked again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing.Entity;
using Weighing.Comm;

namespace Weighing.BLL.Weighing
{
    /// <summary>
    /// 警告信息业务处理
    /// </summary>
    [WebApi(className: "weight_information_waring")]
    public class weight_information_waringBLL : DataDB<weight_information_waring>
    {
        public weight_information_waringBLL() { }
        private static weight_information_waringBLL instance = null;
        private static readonly object locker = new object();
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both saw null from each creating an instance.
        /// </summary>
        public static weight_information_waringBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new weight_information_waringBLL();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Clearing the field makes the next Instance read build a new object.
        /// </summary>
        public static void Dispose()
        {
            instance = null;
        }

        public IEnumerable<string> GetZcUploadSerialNumbers(int cnt = 100)
        {
            // Takes at most cnt rows (default 100), oldest first by fstime, excluding otype 11.
            string sql = "select top({0}) serial_number from weight_information_waring where zc_upload_flag=0 and otype != 11  order by fstime";
            if (dbSet.DbType == DatabaseType.MySql)
            {
                // MySQL has no TOP, so the same query puts LIMIT at the end instead.
                sql = "select serial_number from weight_information_waring where zc_upload_flag=0 and otype != 11 order by fstime limit {0}";
            }
            return db.Query<string>(string.Format(sql, cnt));
        }
        public int UpdateZCStatus(string serial_number, int status, string timestamp = "")
        {
            // Arguments bind by position: status to @p0, serial_number to @p1, the current time to
            // @p2 and timestamp to @p3. Each call adds one to zc_retry_cnt whatever the status.
            return db.Execute("update weight_information_waring set zc_upload_flag=@p0,zc_retry_cnt=zc_retry_cnt+1,zc_retry_time=@p2,zc_last_run_time=@p3 where serial_number=@p1", status, serial_number, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), timestamp);
        }
        /// <summary>
        /// 将重试次数大于3次的记录置0，重新推送
        /// </summary>
        /// <returns></returns>
        public int ResetErrorZcUploadFlag()
        {
            int result = 0;
            // Matches a count of 4 or more and sets both the flag and the count back to 0, so
            // GetZcUploadSerialNumbers selects these rows again.
            string sql = "update weight_information_waring set zc_upload_flag=0,zc_retry_cnt=0 where zc_retry_cnt>3";
            try
            {
                result = db.Execute(sql);
            }
            catch (Exception e)
            {
                // On failure the error is logged and 0 is returned, the same as when no row
                // matched.
                LogHelper.Error("重置上传失败异常|" + e.Message);
            }
            return result;
        }
    }
}
