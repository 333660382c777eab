namespace Weighing.Entity
{
    /// <summary>
    /// When a day closing was sent to the cloud platform (KdYunUpload.consignee_settle sets it with upload_flag 1).
    /// </summary>
    public partial class BalanceEntity
    {
        public string update_time { get; set; }
    }
}
