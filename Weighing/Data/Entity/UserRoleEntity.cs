/*
 * Maps a UserRole row linking a string UserId to an int RoleId, with who last updated it and when.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// UserRoleEntity (表 UserRole)
    /// </summary>
    [Table("UserRole")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class UserRoleEntity : BaseEntity
    {
        public int ID { get; set; }

        public int RoleId { get; set; }

        /// <summary>
        /// UpdateTime is nullable, so the row can hold no update time.
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        public string Updator { get; set; }

        public string UserId { get; set; }
    }
}
