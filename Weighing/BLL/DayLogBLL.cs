/*
 * Writes operation log rows through one shared instance, filling in a missing timestamp and
 * turning insert failures into a return of 0.
 */
using Weighing.Entity;

namespace Weighing.BLL
{
   public class DayLogBLL: DataDB<DayLogEntity>
    {

        private DayLogBLL()
        {
        }
        /// <summary>
        /// 唯一
        /// </summary>
        public readonly static DayLogBLL Instance =new DayLogBLL();

        /// <summary>
        /// 写操作日志；未填时间则取当前时间
        /// </summary>
        public int WriteLog(DayLogEntity log)
        {
            // A null entry returns 0 without touching the database, and a missing editdate is set
            // to local now.
            if (log == null) return 0;
            if (log.editdate == null) log.editdate = System.DateTime.Now;
            try
            {
                return db.Insert(log);
            }
            catch (System.Exception ex)
            {
                // The exception is logged here and not rethrown, so callers only see 0.
                LogHelper.Error("写操作日志失败：", ex);
                return 0;
            }
        }

        /// <summary>
        /// 写一条文字操作日志
        /// </summary>
        public int WriteLog(string text)
        {
            return WriteLog(new DayLogEntity { logtext = text });
        }

    }
}
