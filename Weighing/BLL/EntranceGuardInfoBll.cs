/*
 * Stores gate passage records and tracks their upload state. AddRecord gives a record a per-day,
 * per-lane serial number from GenSerialNumber when it has none. GetUploadList and
 * GetUploadStatusNumbers pick records to send or confirm, and UpdateStatus and UploadStatus write
 * the outcome back by serial number. MatchExitRecord links a weighing to the same car's latest
 * exit opening at or before a given time.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class EntranceGuardInfoBLL : DataDB<EntranceGuardInfoEntity>
    {
        private static EntranceGuardInfoBLL instance = null;
        private static readonly object syncLocker = new object();

        private EntranceGuardInfoBLL()
        { }

        /// <summary>
        /// Created lazily once; the second null test inside the lock stops two racing threads from
        /// each constructing one.
        /// </summary>
        public static EntranceGuardInfoBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncLocker)
                    {
                        if (instance == null)
                        {
                            instance = new EntranceGuardInfoBLL();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// 根据车牌和时间匹配最近的出道记录
        /// </summary>
        /// <param name="car"></param>
        /// <param name="beginTime"></param>
        /// <returns></returns>
        public EntranceGuardInfoEntity MatchExitRecord(string car, DateTime beginTime)
        {
            EntranceGuardInfoEntity model = null;
            // A blank plate returns null without running a query.
            if (!string.IsNullOrWhiteSpace(car))
            {
                string strBeginTime = beginTime.ToString(ConstHelper.DbTimeFormat);
                //查询条件：< 毛重开始时间 最近的或刷卡时间等于毛重开始的时间
                string sql =
                    "select " + TOP(1) + " * from " + TableName
                    + " where car_number=@0 and exit_realtime_open<=@1"
                    + " order by exit_realtime_open desc"
                    + LIMIT(1);
                // Rows are ordered newest opening first and limited to one, so the match is the
                // latest exit at or before beginTime.
                model = Get(sql, new object[] { car, strBeginTime });
            }
            return model;
        }

        public List<EntranceGuardInfoEntity> GetUploadList()
        {
            // Statuses 0, 4, 12 and 13 are returned oldest first until upload_num reaches 10;
            // UploadStatus is what raises that count.
            return db.Fetch<EntranceGuardInfoEntity>("Select * From entrance_guard_info Where upload_status in (0,4,12,13) and upload_num<10 Order By create_time");
        }

        /// <summary>
        /// 更新较验状态
        /// </summary>
        /// <param name="serial_number"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public int UpdateStatus(string serial_number, int status)
        {
            string now = DateTime.Now.ToString(ConstHelper.DbTimeFormat);
            string sql = "Update entrance_guard_info Set upload_status=@0,event_upload_time=@1 Where serial_number=@2";
            // Positional parameters follow the @0, @1, @2 order: status, now, serial_number.
            return db.Execute(sql, status, now, serial_number);
        }

        public EntranceGuardInfoEntity GetLastModel(Expression<Func<EntranceGuardInfoEntity, bool>> whereExp)
        {
            // Newest create_time comes first, so Get returns the latest record that matches
            // whereExp.
            var q = new QueryBuilder<EntranceGuardInfoEntity>(this.sqlAdapter)
                .From(TableOrView).Where(whereExp).OrderByDescing(e => e.create_time);
            return Get(q);
        }

        /// <summary>
        /// 获取上传状态为待确认的流水号
        /// </summary>
        /// <param name="cnt"></param>
        /// <param name="completedOnly"></param>
        /// <returns></returns>
        public IEnumerable<string> GetUploadStatusNumbers(int cnt = 100, bool completedOnly = false)
        {
            string where = completedOnly ? " and End_process=1 " : string.Empty;
            // The default form uses SQL Server TOP and datediff and puts records with the oldest
            // event_upload_time first; SQLite/MySQL and Access get equivalent forms. The format
            // argument order differs between the forms, so check the indexes when editing.
            string sql = string.Format("Select Top {1} serial_number From entrance_guard_info Where upload_status=1 {0} Order By datediff(second,event_upload_time,getdate()) desc,create_time desc", where, cnt);
            if (dbSet.DbType == DatabaseType.SQLite || dbSet.DbType == DatabaseType.MySQL)
            {
                sql = string.Format("Select serial_number From entrance_guard_info Where upload_status=1 {1} Order By event_upload_time,create_time desc Limit {0}", cnt, where);
            }
            if (dbSet.DbType == DatabaseType.Access)
            {
                sql = string.Format("Select Top {0} serial_number From entrance_guard_info Where upload_status=1 {1} Order By DateDiff('s',event_upload_time,Now()) desc,create_time desc", cnt, where);
            }
            return db.Query<string>(sql);
        }
        public int UploadStatus(string serial_number, int status, string timestamp, int uploadNum = 0)
        {
            // upload_num is written as uploadNum + 1, so the caller passes the current count;
            // update_time and event_upload_time both get local now.
            var param = new Dictionary<string, object>
            {
                ["upload_status"] = status,
                ["upload_num"] = uploadNum + 1,
                ["upload_time"] = timestamp,
                ["update_time"] = DateTime.Now.ToString(ConstHelper.DbFullTimeFormat),
                ["event_upload_time"] = DateTime.Now.ToString(ConstHelper.DbFullTimeFormat)
            };

            return Update(param, b => b.serial_number == serial_number, string.Empty);
        }
        public int AddRecord(EntranceGuardInfoEntity entity)
        {
            int cnt = 0;
            if (entity != null)
            {
                if (string.IsNullOrWhiteSpace(entity.serial_number))
                {
                    entity.serial_number = GenSerialNumber();
                }
                // serial_number is passed as the key column name for the insert.
                cnt = db.Insert(TableName, "serial_number", entity, false);
            }
            return cnt;
        }

        public string GenSerialNumber()
        {
            string serialNo = string.Empty;
            // Only today's rows for this lane count, so the sequence restarts at 00001 each day
            // and for each lane.
            string sql = string.Format("select max(serial_number) from {0} where create_time>='{1:yyyy-MM-dd} 00:00:00' and device_id='{2}'", TableName, DateTime.Now, opt.LaneNum);

            string lastNo = db.ExecuteScalar<string>(sql);
            if (string.IsNullOrWhiteSpace(lastNo))
            {
                serialNo = DateTime.Now.ToString("yyyyMMdd") + opt.LaneNum + "00001";
            }
            else
            {
                // The last five characters of the highest serial are the counter: a maximum ending
                // in 00042 gives today's date, then the lane number, then 00043. A counter past
                // 99999 prints with more digits.
                serialNo = DateTime.Now.ToString("yyyyMMdd") + opt.LaneNum + (Convert.ToInt32(lastNo.Substring(lastNo.Length - 5, 5)) + 1).ToString("00000");
            }
            return serialNo;

        }


    }
}
