namespace Customize.GarviTra
{
    /// <summary>
    /// 数据回传应答（code=200 成功）
    /// </summary>
    public class WeightUploadResponse
    {
        public int code { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// 磅单状态（weight_information.data_status 的值）
    /// </summary>
    public static class OrderStateEnum
    {
        /// <summary>
        /// 废单（作废/超时取消）
        /// </summary>
        public const string WS_OrderStatus_Waste = "expire";
        /// <summary>
        /// 暂存后退出（未完成）
        /// </summary>
        public const string WS_OrderStatus_Tempsave_Quit = "incomplete";
    }

    /// <summary>
    /// 磅单类型（weight_information.pound_type 的值，PoundTypes 的名称）
    /// </summary>
    public static class PoundTypeEnum
    {
        /// <summary>
        /// 皮重单
        /// </summary>
        public const string Tare = "Tare";
    }

    /// <summary>
    /// 回传状态（weight_information.uploadZcState）
    /// </summary>
    public static class ZcUploadStateEnum
    {
        public const int Success = 1;
        public const int Failed = 2;
        public const int Exception = 3;
    }
}
