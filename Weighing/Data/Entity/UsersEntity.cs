using System;
using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// UsersEntity (表 Users)
    /// </summary>
    [Table("Users")]
    [PrimaryKey("UserID", AutoIncrement = true)]
    public partial class UsersEntity : BaseEntity
    {
        public int UserID { get; set; }

        public string Password { get; set; }

        public string UserName { get; set; }
    }
}
