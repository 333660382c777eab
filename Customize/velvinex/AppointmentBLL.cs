/*
 * Reads and writes rows of the appointment table through one shared instance built on DataDB, with
 * SQL text assembled from the inherited TableName. A plate lookup returns active rows whose visit
 * window contains the current time. A search returns the newest unused match. A save updates or
 * inserts by appointRecordId. UpdateUsedState sets is_used, which removes the row from later
 * searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing;
using Weighing.Comm;

namespace Customize.velvinex
{
    public class AppointmentBLL : DataDB<AppointmentEntity>
    {

        /// <summary>
        /// The constructor is private, so Instance is the only object and every caller shares its
        /// inherited db and Dapper handles.
        /// </summary>
        private AppointmentBLL()
        {

        }

        public static readonly AppointmentBLL Instance = new AppointmentBLL();

        public int UpdateUsedState(string id) 
        {
            string sql = "update "+ TableName + " set is_used=1 where appointRecordId=?appointRecordId";
            return this.db.Execute(sql, id);
        } 
 

        public IEnumerable<AppointmentEntity> GetValidAppointmentByCar(string car) 
        {
            DateTime now = DateTime.Now;
            now.AddDays(1);
            // The same now fills both time parameters, so a row matches only if its window
            // strictly contains the current moment: an 08:00 to 18:00 visit matches at 12:00 but
            // not at exactly 08:00.
            string sql = "SELECT * FROM "+ TableName + " WHERE plateNo=?plateNo AND visitorStatus=?visitorStatus AND visitStartTime<?visitStartTime AND visitEndTime>?visitEndTime";
            return this.Dapper.Query2<AppointmentEntity>(sql, new AppointmentEntity() {
                plateNo = car,
                visitorStatus = 1,
                visitStartTime = now,
                visitEndTime = now
            });
        }

        public IEnumerable<AppointmentEntity> SearchAppointment(AppointmentEntity param) 
        {
            List<string> wheres = new List<string>();
            wheres.Add("1=1");
            wheres.Add("is_used=0");
            if (!string.IsNullOrWhiteSpace(param.plateNo))
            {
                wheres.Add("plateNo=?plateNo");
            }
            // visitorStatus is a plain int that defaults to 0, so a fresh param filters on status
            // 0 unless the caller sets a negative value to drop this condition.
            if (param.visitorStatus >= 0) {
                wheres.Add("visitorStatus=?visitorStatus");
            }
            string whereStr = String.Join(" AND ", wheres);
            // At most one row comes back: the unused match with the latest visitStartTime.
            string sql = "SELECT * FROM " + TableName + " WHERE "+ whereStr + " ORDER BY visitStartTime DESC limit 1 OFFSET 0";
            return this.Dapper.Query2<AppointmentEntity>(sql, param);
        }

        public int SaveAppointment(AppointmentEntity entity) 
        {
            int result = 0;
            string primaryKeyValue = entity.appointRecordId;
            // A blank appointRecordId skips both branches and returns 0.
            if (!string.IsNullOrWhiteSpace(primaryKeyValue))
            {
                var one = GetModel(PrimaryKey, primaryKeyValue);
                if (one != null)
                {
                    one.updated_at = DateTime.Now;
                    var columns = db.GetColumns(entity); //取得基本信息
                    // The key and created_at are left out of the column list, so an update keeps
                    // the stored creation time.
                    columns.Remove("appointRecordId");
                    columns.Remove("created_at");
                    result = db.Update(entity, primaryKeyValue, columns);
                }
                else
                {
                    result = db.Insert(entity);
                }
            }

            return result;
        }
    }
}
