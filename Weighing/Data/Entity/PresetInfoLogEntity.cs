/*
 * Maps a PresetInfoLog row recording a preset type number, a table name, text content, and
 * creation time and user.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// PresetInfoLogEntity (表 PresetInfoLog)
    /// </summary>
    [Table("PresetInfoLog")]
    [PrimaryKey("ID", AutoIncrement = true)]
    public partial class PresetInfoLogEntity : BaseEntity
    {
        public int ID { get; set; }

        public int PresetType { get; set; }

        public string TableName { get; set; }

        public string Content { get; set; }

        /// <summary>
        /// CreateTime is kept as a string, not a DateTime.
        /// </summary>
        public string CreateTime { get; set; }

        public string CreateUser { get; set; }
    }
}
