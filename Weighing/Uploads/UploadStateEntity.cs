using Weighing.Comm;

namespace Weighing.Entity
{
    /// <summary>
    /// The upload queue UpLoadZZData marks a record in by its serial number (UploadServices.Saved
    /// queues the completed ticket): uploadState 0 waiting, 1 being sent, 2 sent (the row is
    /// deleted after a failure), with the request's timestamp (uploadDate) and the time sent.
    /// </summary>
    [Table("UploadState")]
    [PrimaryKey("serialNumber", AutoIncrement = false)]
    public class UploadStateEntity : BaseEntity
    {
        public string serialNumber { get; set; }

        public string uploadDate { get; set; }

        public string uploadTime { get; set; }

        public int uploadState { get; set; }
    }
}
