/*
 * Stores gate pass log rows through the DataDB base and numbers them per day. InsertLog fills the
 * audit fields and asks GenSerialNumber for the next serial before saving. UpdateResponse later
 * records the response against that serial.
 */
using System;
using System.Linq;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class GateLogBLL : DataDB<GateLogEntity>
    {
        private GateLogBLL()
        { 
        
        }

        /// <summary>
        /// The single shared instance; the constructor is private, so no other instance can be
        /// made.
        /// </summary>
        public static readonly GateLogBLL Instance = new GateLogBLL();



        /// <summary>
        /// 根据通道ID生成流水号
        /// </summary>
        /// <param name="passageId">通道ID</param>
        /// <returns></returns>
        public string GenSerialNumber(string passageId)
        {
            string lastSn = string.Empty;
            // Selects serial numbers of rows created on the current day (DateDiff in days equals
            // 0), across all passages.
            string sql = string.Format(@"select serial_number from {0} t where DateDiff(dd,t.created_at,'{1}') = 0 ", TableName, DateTime.Now);
            if (dbSet.DbType == DatabaseType.SqlServer)
            {
                // Sorting by length first ranks a longer serial above a shorter one that would
                // sort higher as text.
                sql += " order by len(serial_number) desc,serial_number desc ";
            }
            else
            {
                sql += " order by serial_number desc";
            }
            string lastTableSeria = db.ExecuteScalar<string>(sql);
            if (lastTableSeria.IsEmpty())
            {
                lastSn = DateTime.Now.ToString("yyMMdd") + passageId +"00001";
            }
            else
            {
                // The new serial is yyMMdd, the passage ID, and the last serial's final five
                // digits plus one, so a last serial ending "00042" gives one ending "00043"; past
                // 99999 the number grows to six digits.
                lastSn = DateTime.Now.ToString("yyMMdd") + passageId + (Convert.ToInt32(lastTableSeria.Substring(lastTableSeria.Length - 5, 5)) + 1).ToString("00000");
            }
            return lastSn;
        }

        /// <summary>
        /// 插入一条记录并返回流水单号
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public string InsertLog(GateLogEntity entity)
        {
            string lastSn = string.Empty;
            if (entity != null)
            {
                if (string.IsNullOrWhiteSpace(entity.created_by) )
                {
                    entity.created_by = UserLoginManager.UserName;
                }
                entity.created_at = DateTime.Now;
                string psgId = entity.lane_id;
                entity.lane_name = SysOptions.Instance.StationName;
                // The serial comes from the rows already stored, before this row is saved.
                entity.serial_number = GenSerialNumber(psgId);
                // The serial is returned only when Save reports more than zero; a null entity or a
                // failed save gives an empty string.
                if (Save(entity, entity.Id) > 0)
                {
                    lastSn = entity.serial_number;
                }
            }
            return lastSn;
        }

        /// <summary>
        /// 更新通知
        /// </summary>
        /// <param name="serial">单号</param>
        /// <param name="result">通知结果</param>
        /// <returns></returns>
        public int UpdateResponse(string serial, string result)
        {
            // Updates every row with this serial number, stamping the current time with the
            // result.
            string sqlStr = "update "+ TableName + @" set resp_at = @resp_at,resp_result = @resp_result where serial_number = @serial_number";
            GateLogEntity entity = new GateLogEntity()
            {
                resp_at = DateTime.Now,
                resp_result = result,
                serial_number = serial
            };
            return db.ExecuteBySql(sqlStr, entity);
        }
    }
}
