namespace Weighing.Entity
{
    /// <summary>
    /// Columns of another weighing program's ticket that two platform uploaders read from and mark
    /// in weight_information (the schema adds them like the entity's other columns):
    /// UpLoadHltwData (SN, TrainPlateNumber, GoodsName, SupplierName, ConsigneeName, WeighType,
    /// First, Second, Net, FirstWeightTime, SecondWeightTime, OperatorUserID; ReportTime holds its
    /// upload mark: the HltwIsupdate value while waiting, the upload time once sent) and
    /// UpLoadFgzcData (WEIGHINFO, CarName, Weight, cl, WeightDateTime, Station; UploadState 0
    /// waiting / 1 sent, memo_fgz '2' after a failed upload; its UploadTime is the column
    /// uploadtime of weight_informationEntity.Ralvolin.cs).
    /// </summary>
    public partial class weight_informationEntity
    {
        public string SN { get; set; }

        public string TrainPlateNumber { get; set; }

        public string GoodsName { get; set; }

        public string SupplierName { get; set; }

        public string ConsigneeName { get; set; }

        public string WeighType { get; set; }

        public decimal? First { get; set; }

        public decimal? Second { get; set; }

        public decimal? Net { get; set; }

        public string FirstWeightTime { get; set; }

        public string SecondWeightTime { get; set; }

        public string OperatorUserID { get; set; }

        public string ReportTime { get; set; }

        public string WEIGHINFO { get; set; }

        public string CarName { get; set; }

        public decimal? Weight { get; set; }

        public string cl { get; set; }

        public string WeightDateTime { get; set; }

        public string Station { get; set; }

        public int? UploadState { get; set; }

        public string memo_fgz { get; set; }
    }
}
