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
    }
}
