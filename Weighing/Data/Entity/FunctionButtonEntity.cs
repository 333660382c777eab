/*
 * Maps a FunctionButton_Manage row: a button name, a FunctionClassName, a system switch, the last
 * updater and time, and the UserId and FunctionCode pair used to assign buttons to users.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// FunctionButtonEntity (表 FunctionButton_Manage)
    /// </summary>
    [Table("FunctionButton_Manage")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public partial class FunctionButtonEntity : BaseEntity
    {
        public int Id { get; set; }

        public string ButtonName { get; set; }

        public string FunctionClassName { get; set; }

        public bool IsSystem { get; set; }

        public string Updator { get; set; }

        /// <summary>
        /// UpdateTime is nullable, so a row can carry no update time at all.
        /// </summary>
        public DateTime? UpdateTime { get; set; }

        /// <summary>
        /// 分给用户的按钮（GetUserButtons 按 UserId 取 FunctionCode）
        /// </summary>
        public string FunctionCode { get; set; }

        /// <summary>
        /// UserId is text, unlike the int Id key of this row.
        /// </summary>
        public string UserId { get; set; }
    }
}
