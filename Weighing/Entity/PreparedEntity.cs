/*
 * Carries a record of vehicle and batch data as auto-properties. A nested Columns class lists
 * column names as string values, each identical to its property name. Unlike the other entities
 * here, this class has no table or key attributes and overrides neither Create nor Modify.
 */
using System;

namespace Weighing.Entity
{
    public class PreparedEntity:BaseEntity
    {
        /// <summary>
        /// Holds 18 names. DriverPhone, confirmStatus and Create_Time have no entry, so lookups by
        /// these names cannot reach them. The members are static readonly rather than const, so
        /// they cannot be used in attribute arguments or switch case labels.
        /// </summary>
        public class Columns
        {
            public static readonly string KeyId = "KeyId";
            public static readonly string Id = "Id";
            public static readonly string Incom_tid = "Incom_tid";
            public static readonly string Batch_no = "Batch_no";
            public static readonly string Owner = "Owner";
            public static readonly string Contact = "Contact";
            public static readonly string Enter_time = "Enter_time";
            public static readonly string Actual_time = "Actual_time";
            public static readonly string Car_number = "Car_number";
            public static readonly string Car_weight = "Car_weight";
            public static readonly string Source_id = "Source_id";
            public static readonly string Tm_id = "Tm_id";
            public static readonly string Region_id = "Region_id";
            public static readonly string Gid = "Gid";
            public static readonly string status = "status";
            public static readonly string Update_time = "Update_time";
            public static readonly string Download_time = "Download_time";
            public static readonly string Is_upload = "Is_upload";
        }

        public string KeyId { get; set; }
        public int Id { get; set; }
        public string Incom_tid { get; set; }
        public string Batch_no { get; set; }
        public string Owner { get; set; }
        public string Contact { get; set; }
        public string DriverPhone { get; set; }
        /// <summary>
        /// The time properties are nullable, so a missing time stays null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? Enter_time { get; set; }
        public DateTime? Actual_time { get; set; }
        public string Car_number { get; set; }
        /// <summary>
        /// Not nullable, so an unset weight reads as 0, which cannot be told apart from a real
        /// zero.
        /// </summary>
        public decimal Car_weight { get; set; }
        public string Source_id { get; set; }
        public string Tm_id { get; set; }
        public string Region_id { get; set; }
        public string Gid { get; set; }
        /// <summary>
        /// A string, while status below is an int. The two are separate values with no conversion
        /// between them.
        /// </summary>
        public string confirmStatus { get; set; }
        public int status { get; set; }
        public DateTime? Update_time { get; set; }
        public DateTime? Download_time { get; set; }
        /// <summary>
        /// An int rather than a bool, so it can hold any integer, not just 0 or 1.
        /// </summary>
        public int Is_upload { get; set; }
        public DateTime? Create_Time { get; set; }
    }
}
