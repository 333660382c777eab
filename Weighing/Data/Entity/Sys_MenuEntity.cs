/*
 * Maps a Sys_Menu row: a menu code, name and type, a parent id, a sort code and a system id.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// Sys_MenuEntity (表 Sys_Menu)
    /// </summary>
    [Table("Sys_Menu")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class Sys_MenuEntity : BaseEntity
    {
        /// <summary>
        /// ID is the int auto-increment key, while F_Id and F_ParentId are both strings, not ints
        /// like ID.
        /// </summary>
        public int ID { get; set; }

        public string F_Id { get; set; }

        public string F_MenuCode { get; set; }

        public string F_MenuName { get; set; }

        public string F_MenuType { get; set; }

        public string F_ParentId { get; set; }

        public int F_SortCode { get; set; }

        public string F_SystemId { get; set; }
    }
}
