using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// AccessControlEntity (表 AccessControl)
    /// </summary>
    [Table("AccessControl")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class AccessControlEntity : BaseEntity
    {
        public int ID { get; set; }
    }
}
