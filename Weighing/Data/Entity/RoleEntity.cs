/*
 * Maps a t_role row: a role name, an update time and an updater.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// RoleEntity (表 t_role)
    /// </summary>
    [Table("t_role")]
    [PrimaryKey("RoleID", AutoIncrement = true)]
    public partial class RoleEntity : BaseEntity
    {
        /// <summary>
        /// RoleID is the declared auto-increment key; Id is a separate ordinary int column.
        /// </summary>
        public int RoleID { get; set; }

        public int Id { get; set; }

        public string RoleName { get; set; }

        public DateTime? UpdateTime { get; set; }

        public string Updator { get; set; }
    }
}
