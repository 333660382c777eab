using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// CarInfoEntity (表 CarInfo)
    /// </summary>
    [Table("CarInfo")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class CarInfoEntity : BaseEntity
    {
        public int ID { get; set; }
    }
}
