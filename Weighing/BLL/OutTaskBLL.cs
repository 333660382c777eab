/*
 * Stores and maintains out-task records through one shared instance. Save inserts or updates by
 * taskid, UpdateUsedMark increments a row's usage counter by taskCode, and Delete removes rows by
 * taskCode. All three return the count the db call reports.
 */
using ArxOne.MrAdvice.Advice;
using System;
using Weighing.Entity;

namespace Weighing.BLL
{
    [Aop]
    public class OutTaskBLL : DataDB<OutTaskEntity>
    {
        #region 构造函数和属性
        private static OutTaskBLL instance = null;
        private static readonly object locker = new object();
        private OutTaskBLL() { }


        /// <summary>
        /// 实例
        /// </summary>
        public static OutTaskBLL Instance
        {
            get
            {
                // The outer check skips the lock once the instance exists; the inner check stops a
                // thread that waited on the lock from creating a second instance.
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new OutTaskBLL();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion

        #region method
        /// <summary>
        /// 保存一条数据
        /// </summary>
        /// <param name="model"></param>
        public int Save(OutTaskEntity model)
        {
            // A record with the same taskid is updated under its existing id and keeps its
            // original createDate; otherwise it gets a new GUID id and the current time.
            OutTaskEntity existing = Get((OutTaskEntity a) => a.taskid == model.taskid);
            if (existing != null)
            {
                model.createDate = existing.createDate;
                return db.Update(model, existing.id, null);
            }
            else
            {
                model.id = Guid.NewGuid().ToString();
                model.createDate = DateTime.Now;
                return db.Insert(model);
            }
        }

        public int UpdateUsedMark(string taskCode)
        {
            // Single quotes in taskCode are doubled so the value stays within the quoted SQL
            // literal, e.g. a'b becomes a''b.
            return db.Execute("update OutTask set usedmark=" + IsNull + "(usedmark,0)+1 where taskCode='" + taskCode?.Replace("'", "''") + "'");
        }

        /// <summary>
        /// 删除一条数据
        /// </summary>
        /// <param name="keyValue"></param>
        public int Delete(string keyValue)
        {
            if (keyValue == null) return 0;
            string sql = "delete OutTask";
            // With a null key nothing is deleted.
            if (keyValue != null)
            {
                sql += " where taskCode='" + keyValue.Replace("'", "''") + "'";
            }
            return db.Execute(sql);
        }
        #endregion
    }
}
