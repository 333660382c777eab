/*
 * Reads and writes face records through one shared instance, gives new records a generated id and
 * reports the newest update time across all records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class FaceInfoBLL : DataDB<FaceInfoEntity>
    {
        private FaceInfoBLL()
        { }

        public static FaceInfoBLL Instance=new FaceInfoBLL();
        /// <summary>
        /// 最新的一条数据的更新时间戳
        /// </summary>
        public DateTime LatestUpdateTime
        {
            get
            {
                string sql = "Select Max(F_UpdateTime) From " + this.TableName;
                // Runs the Max query on every read; nothing is cached.
                return db.FirstOrDefault<DateTime>(sql);
            }
        }
        /// <summary>
        /// 未删除的所有人脸数据
        /// </summary>
        /// <returns></returns>
        public IEnumerable<FaceInfoEntity> GetValidFaceList()
        {
            // Only rows with a null F_ExpireTime are returned.
            return GetList("where F_ExpireTime is null;");
        }
        public int AddFace(FaceInfoEntity entity)
        {
            int cnt = 0;
            if (entity != null)
            {
                if (string.IsNullOrWhiteSpace(entity.id))
                {
                    // The "N" format gives 32 hex digits without hyphens.
                    entity.id = Guid.NewGuid().ToString("N");
                }
                cnt = db.Insert(entity);
            }
            return cnt;
        }
        public int UpdateFace(FaceInfoEntity entity)
        {
            int cnt = 0;
            if (entity != null)
            {
                // Matches on entity.id; a null entity returns 0 without a query.
                cnt = db.Update(entity, entity.id);
            }
            return cnt;
        }
    }
}
