/*
 * Looks up the open queue entry for a car number or a plan ID, where open means CompleteStatus is
 * anything but 1; Instance comes from the generic Instance<QueueInfoBLL>.Create helper.
 */
using System.Linq;
using Weighing.Entity;
using MiroTix.SqlSugar;

namespace Weighing.BLL
{
    public class QueueInfoBLL : DataDB<QueueInfoEntity>
    {
        public QueueInfoBLL() : base()
        {
        }

        public static QueueInfoBLL Instance
        {
            get { return Instance<QueueInfoBLL>.Create(); }
        }
        public QueueInfoEntity GetQueueInfoByCarNumber(string carNumber)
        {
            QueueInfoEntity queueInfo = null;
            // A null, empty or whitespace key skips the query and returns null. When several open
            // rows match, FirstOrDefault returns just one of them.
            if (!string.IsNullOrWhiteSpace(carNumber))
            {
                var sql = $"select  * from {TableName}  where CarNumber=@0 and CompleteStatus<>1";
                queueInfo = db.FirstOrDefault<QueueInfoEntity>(sql, carNumber);
            }
            return queueInfo;
        }
        public QueueInfoEntity GetQueueInfoByPlanID(string planID)
        {
            QueueInfoEntity queueInfo = null;
            if (!string.IsNullOrWhiteSpace(planID))
            {
                var sql = $"select  * from {TableName}  where PlanID=@0 and CompleteStatus<>1";
                queueInfo = db.FirstOrDefault<QueueInfoEntity>(sql, planID);
            }
            return queueInfo;
        }
    }
}
