/*
 * Maps a RoleButton row linking a role to a button by their int ids, with who last changed the
 * link and when.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// RoleButtonEntity (表 RoleButton)
    /// </summary>
    [Table("RoleButton")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class RoleButtonEntity : BaseEntity
    {
        public int ID { get; set; }

        public int ButtonId { get; set; }

        public int RoleId { get; set; }

        public string Updator { get; set; }

        /// <summary>
        /// Nullable, so it may hold no time.
        /// </summary>
        public DateTime? UpdateTime { get; set; }
    }
}
