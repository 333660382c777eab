using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// The capture records' table of the detection program (producedata) in which UpLoadDgzcData
    /// marks a record by its number SN (with the local IP in front): UL_State 1 sent, 2 failed
    /// (or the file upload's code), and the time (yyyyMMddHHmmss).
    /// </summary>
    [Table("producedata")]
    [PrimaryKey("SN", AutoIncrement = false)]
    public partial class producedataEntity : BaseEntity
    {
        public string SN { get; set; }

        public string UL_State { get; set; }

        public string UpdateDateTime { get; set; }
    }
}
