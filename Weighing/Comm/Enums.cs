using System.ComponentModel;

namespace Weighing
{
    /// <summary>Editions a licence dongle can carry (see DogVer).</summary>
    public enum DogVerType
    {
        Standard = 0,
        Auto = 1,
        Overload = 2,
        CardOut = 3,
        CardOut_1 = 4,
        Single = 5
    }

    /// <summary>
    /// Interface languages an edition grants. The dongle attribute lists them as two-digit numbers
    /// ("01" = Standard), which DogVer reads with Enum.TryParse.
    /// </summary>
    public enum LanguageVer
    {
        Chinese = 0,
        Standard = 1,
        English = 2,
        Korean = 3,
        Laos = 4
    }

    /// <summary>
    /// The preset tables (PresetInfoN). Members that name their table carry its number
    /// (DisplayInput10..15; TruckNo is table 10, Table13 table 13, T15 table 15). The others carry
    /// values from 101 on, which PresetInfoBLL.GetTableName maps to their table.
    /// </summary>
    public enum PresetType
    {
        DisplayInput10 = 10,
        DisplayInput11 = 11,
        DisplayInput12 = 12,
        DisplayInput13 = 13,
        DisplayInput14 = 14,
        DisplayInput15 = 15,
        TruckNo = DisplayInput10,
        Table13 = DisplayInput13,
        T15 = DisplayInput15,
        A = 101,
        Goods = 102,
        AllGoods = 103,
        Consignee = 104,
        发货方 = 105,
        供应商 = 106,
        物料类别 = 107,
        Specification = 108,
        通知司机 = 109,
        QrCode = 110,
        WorkerNo = 111,
        ExpiredCarFile = 112,
        Delete = 113,
        相机触发 = 114,
        铁路计划运输计划单 = 115,
        VehiclePlateRecognitionData = 116,
        GateOpen = 117,
        NORVEVEL = 118,
        MaoZhong = 119
    }

    /// <summary>
    /// Weighing kinds; stored by name in pound_type columns. None (the default) means "any kind";
    /// text that names no member reads as None.
    /// </summary>
    public enum PoundTypes
    {
        None = 0,
        A,
        Gross,
        Tare,
        Weigh,
        Delivery,
        静态称量,
        报警,
        不过磅,
        UnKnow
    }

    /// <summary>weight_information.data_status values.</summary>
    public static class weight_statusEnum
    {
        /// <summary>First weighing done, second not yet.</summary>
        public const string unfinished = "unfinished";
        /// <summary>Both weighings done.</summary>
        public const string complete = "complete";
        /// <summary>Second weighing left incomplete.</summary>
        public const string incomplete = "incomplete";
        /// <summary>Unfinished ticket past its time limit.</summary>
        public const string expire = "expire";
    }

    /// <summary>The data_status texts of weight_information as the Dordador upload maps them.</summary>
    public static class WeightStatus
    {
        /// <summary>未完成: first weighing done, second not yet.</summary>
        public const string Undone = nameof(weight_statusEnum.unfinished);
        /// <summary>二次未完成.</summary>
        public const string SecondUnfinished = nameof(weight_statusEnum.incomplete);
        /// <summary>完成.</summary>
        public const string Completed = nameof(weight_statusEnum.complete);
        /// <summary>暂存.</summary>
        public const string SaveTemp = "savetemp";
        /// <summary>修改.</summary>
        public const string Update = "update";
        /// <summary>倒磅.</summary>
        public const string DB = "db";
        /// <summary>The marker stripped from weight texts before they are sent.</summary>
        public const string THF = "THF";
    }

    /// <summary>Material names with a special meaning.</summary>
    public static class WeightType
    {
        /// <summary>The standard gross/tare material (毛皮).</summary>
        public const string MaoPi = "毛皮";
    }

    /// <summary>How car_planBLL looks up a plan.</summary>
    public enum WeighingEnum
    {
        GetByCarNo = 0,
        GetByOrderId = 1,
        UserLincense = 2
    }

    /// <summary>
    /// Payment states; stored as numbers (WeightPayment.PaidStatus). Success and Failure are the
    /// names the payment reply uses for Paid and Failed.
    /// </summary>
    public enum PaymentStatusEnum
    {
        NoPayment = 0,
        Waiting = 1,
        Pending = 2,
        Paid = 3,
        Success = Paid,
        Failed = 4,
        Failure = Failed,
        Unknown = 5
    }

    /// <summary>Alarm kinds uploaded to the platform; the name is matched against the warning's variety.</summary>
    public enum AlarmTypeEnum
    {
        [Description("检斤过程异常")]
        检斤过程异常 = 1,
        [Description("防水位")]
        AntiWaterLevel = 2
    }

    /// <summary>Handling state of an uploaded alarm.</summary>
    public enum AlarmStatus
    {
        [Description("未处理")]
        NoHandle = 0,
        [Description("已处理")]
        Handled = 1
    }

    /// <summary>Date-time format texts.</summary>
    public static class DATAMESTYLE
    {
        public const string YMDHMS = "yyyy-MM-dd HH:mm:ss";
    }

    /// <summary>State of a warning record (stored by name).</summary>
    public enum DataStatuses
    {
        Upon
    }

    /// <summary>Exception kinds of a weighing.</summary>
    public enum ExceptionTypeEnum
    {
        无异常 = 0
    }

    /// <summary>weighing_type of a warning record (stored by name).</summary>
    public enum WeighingTypes
    {
        过磅
    }

    /// <summary>Vehicle kinds of the vehicle files (stored by name).</summary>
    public enum VehicleType
    {
        Truck,
        Trailer
    }

    /// <summary>Vehicle kind of a vehicle-file download (compared by name).</summary>
    public enum CarType
    {
        Truck
    }

    /// <summary>Picture name parts: camera positions and prefixes found in picture file names.</summary>
    public static class PictureType
    {
        public const string LorryNumber = "LorryNumber";
        public const string CarStart = "CarStart";
        public const string Front = "Front";
        public const string Behind = "Behind";
        public const string Goods = "Goods";
        public const string Weight = "Weight";
        public const string Jc_Cap = "Jc_Cap";
        public const string Jc_In_Cam = "Jc_In_Cam";
        public const string StartWith = "StartWith";
    }

    /// <summary>Record state of a weighing (stored as number).</summary>
    public enum DataStatus
    {
        正常 = 0,
        保存 = 1,
        废弃 = 2,
        Brutto = 3
    }

    /// <summary>Multi-pass weighing state (stored by name in a memo field).</summary>
    public enum MultiWeighState
    {
        Unknown = 0,
        Complete = 1
    }

    /// <summary>Direction of a pass.</summary>
    public enum InOutDirection
    {
        In = 0,
        Out = 1
    }

    /// <summary>In or out weighing mode (compared by name).</summary>
    public enum WeighingMode
    {
        IN,
        OUT
    }
}

namespace WeighingDB
{
    /// <summary>Upload state of a ticket to the regulatory platform (weight_information zc state).</summary>
    public enum YTUploadState
    {
        NotUploaded = 0,
        Success = 1,
        Failed = 2,
        Uploading = 3,
        RetryUploading = 4,
        FailedUploading = 5
    }

    /// <summary>Upload state of a ticket's exit record (weight_information.OutUploadState).</summary>
    public enum OutUploadState
    {
        NotUploaded = 0,
        Success = 1,
        Failed = 2,
        Uploading = 3,
        RetryUploading = 4
    }
}
