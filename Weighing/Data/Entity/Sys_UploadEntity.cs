/*
 * Maps a Sys_Upload row for a stored file: path, download URL, picture type, serial number and
 * type.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// Sys_UploadEntity (表 Sys_Upload)
    /// </summary>
    [Table("Sys_Upload")]
    [PrimaryKey("F_Id", AutoIncrement = false)]
    public partial class Sys_UploadEntity : BaseEntity
    {
        /// <summary>
        /// F_Id is a string key without auto-increment; the Create override in EntityConsts.cs
        /// fills it with a new GUID.
        /// </summary>
        public string F_Id { get; set; }

        public string F_DownloadUrl { get; set; }

        public string F_FilePath { get; set; }

        public string F_PicType { get; set; }

        public string F_SerialNumber { get; set; }

        public string F_Type { get; set; }
    }
}
