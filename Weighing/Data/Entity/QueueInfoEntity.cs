/*
 * Maps a QueueInfo row: an auto-incrementing ID, a car number, a plan ID and an integer completion
 * status.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// QueueInfoEntity (表 QueueInfo)
    /// </summary>
    [Table("QueueInfo")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class QueueInfoEntity : BaseEntity
    {
        public int ID { get; set; }

        /// <summary>
        /// 车牌号、计划号、完成状态（1 为已完成；QueueInfoBLL 按这些列查排队）
        /// </summary>
        public string CarNumber { get; set; }
        public string PlanID { get; set; }
        /// <summary>
        /// CompleteStatus is 0 on a new object, which is not the completed value 1.
        /// </summary>
        public int CompleteStatus { get; set; }
    }
}
