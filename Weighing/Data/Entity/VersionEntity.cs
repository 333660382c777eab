/*
 * Maps a Version row: a string Id key without auto-increment, a version type and number, a remark
 * and an operation date, all held as text.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// VersionEntity (表 Version)
    /// </summary>
    [Table("Version")]
    [PrimaryKey("Id", AutoIncrement = false)]
    public partial class VersionEntity : BaseEntity
    {
        public string Id { get; set; }

        public string VerType { get; set; }

        public string VerNo { get; set; }

        public string Remark { get; set; }

        public string OperateDate { get; set; }
    }
}
