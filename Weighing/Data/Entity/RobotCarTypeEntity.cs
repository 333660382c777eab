/*
 * Maps a RobotCarType row that carries nothing but its auto-incrementing int key ID.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// RobotCarTypeEntity (表 RobotCarType)
    /// </summary>
    [Table("RobotCarType")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class RobotCarTypeEntity : BaseEntity
    {
        public int ID { get; set; }
    }
}
