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
    /// uploadtime of weight_informationEntity.Ralvolin.cs) and UpLoadSoldalixData (WeightID,
    /// CarNumber, WeighingType, DeliveryUint, ..., Memo: the ticket as it posts it; its marks are
    /// in t_weight_infomation) and UpLoadDgzcData (SN, Weight, CaptureDateTime, PlateNumbers,
    /// PlateColor, VehicleAxle, LimitWeight, OverWeither, RatioWeither, RatioWeightLimit_1; its
    /// marks are in producedata).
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

        public string WeightID { get; set; }

        public string CarNumber { get; set; }

        public string WeighingType { get; set; }

        public string DeliveryUint { get; set; }

        public string TakeDeliveryUint { get; set; }

        public string Goods { get; set; }

        public string Spec { get; set; }

        public string CrossWeight { get; set; }

        public string Tare { get; set; }

        public string NetWeigth { get; set; }

        public string DeductWeigth { get; set; }

        public string TrueWeight { get; set; }

        public string UintPrice { get; set; }

        public string Amount { get; set; }

        public string WeighingFee { get; set; }

        public string WeighPerson { get; set; }

        public string CrossWeightTime { get; set; }

        public string TareTime { get; set; }

        public string Statistician { get; set; }

        public string CrossPoundNum { get; set; }

        public string PoundNum { get; set; }

        public string Memo { get; set; }

        public string CaptureDateTime { get; set; }

        public string PlateNumbers { get; set; }

        public string PlateColor { get; set; }

        public string VehicleAxle { get; set; }

        public string LimitWeight { get; set; }

        public string OverWeither { get; set; }

        public string RatioWeither { get; set; }

        public string RatioWeightLimit_1 { get; set; }
    }
}
