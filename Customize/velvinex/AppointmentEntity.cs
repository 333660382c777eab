/*
 * Maps one row of the Appointment table, keyed by appointRecordId, which is not auto-incremented,
 * so the caller must set the key before saving.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Customize.velvinex
{
    [Table("Appointment")]
    [PrimaryKey("appointRecordId",AutoIncrement =false)]
    public class AppointmentEntity: BaseEntity
    {
        /// <summary>
        /// Both timestamps default to construction time, so a new entity carries them without the
        /// caller setting them.
        /// </summary>
        public DateTime created_at { get; set; } = DateTime.Now;
    
        public DateTime updated_at { get; set; } = DateTime.Now;

        public string appointRecordId { get; set; }

        public int visitorStatus { get; set; }

        public string plateNo { get; set; }

        public string visitorWorkUnit { get; set; }

        public string visitorName { get; set; }

        public string phoneNo { get; set; }

        public string visitPurpose { get; set; }

        public string visitPurposeName { get; set; }

        public DateTime visitStartTime { get; set; }

        public DateTime visitEndTime { get; set; }

        public string certificateNo { get; set; }

        public string visitorId { get; set; }

        /// <summary>
        /// Set by UpdateUsedState; SearchAppointment returns only rows where it is false.
        /// </summary>
        public bool is_used { get; set; }
    }
}
