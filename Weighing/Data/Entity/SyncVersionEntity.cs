/*
 * Maps a SyncVersion row pairing a TableName with a LastVersion string under an auto-incrementing
 * ID; it has no logic of its own.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// SyncVersionEntity (表 SyncVersion)
    /// </summary>
    [Table("SyncVersion")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class SyncVersionEntity : BaseEntity
    {
        public int ID { get; set; }

        public string LastVersion { get; set; }

        public string TableName { get; set; }
    }
}
