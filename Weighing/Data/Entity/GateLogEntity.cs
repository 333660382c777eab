/*
 * Maps a GateLog row: a serial number, a lane id and name, who created it and when, and a response
 * time and result.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing.Entity
{
    /// <summary>
    /// GateLogEntity (表 GateLog)
    /// </summary>
    [Table("GateLog")]
    [PrimaryKey("Id", AutoIncrement = true)]
    public partial class GateLogEntity : BaseEntity
    {
        public int Id { get; set; }

        public string serial_number { get; set; }

        /// <summary>
        /// created_at is non-nullable while resp_at is nullable, so a row can exist with no
        /// response time.
        /// </summary>
        public DateTime created_at { get; set; }

        public string created_by { get; set; }

        public string lane_id { get; set; }

        public string lane_name { get; set; }

        public DateTime? resp_at { get; set; }

        public string resp_result { get; set; }
    }
}
