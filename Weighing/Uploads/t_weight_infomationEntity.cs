using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// The ticket table of another weighing program that UpLoadSoldalixData scans and marks
    /// (t_weight_infomation): the ticket number WeightID (the serial_number of its
    /// weight_information record), whether the truck left (carleave), lane, gross and tare times,
    /// and the upload marks it writes (SendSuccess 1 sent / 2 failed, ImageSuccess, and their times).
    /// </summary>
    [Table("t_weight_infomation")]
    [PrimaryKey("WeightID", AutoIncrement = false)]
    public partial class t_weight_infomationEntity : BaseEntity
    {
        public string WeightID { get; set; }

        public int carleave { get; set; }

        public string laneNumber { get; set; }

        public string CrossWeightTime { get; set; }

        public string TareTime { get; set; }

        public int? SendSuccess { get; set; }

        public string LastMachineSendTime { get; set; }

        public int? ImageSuccess { get; set; }

        public string ImageUploadTime { get; set; }
    }
}
