/*
 * Maps a Users row keyed by a string UserID declared without auto-increment, with Password and
 * UserName held as text.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// UsersEntity (表 Users)
    /// </summary>
    [Table("Users")]
    [PrimaryKey("UserID", AutoIncrement = false)]
    public partial class UsersEntity : BaseEntity
    {
        public string UserID { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }
    }
}
