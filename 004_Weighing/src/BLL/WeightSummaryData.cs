namespace Weighing.BLL
{
    /// <summary>
    /// One summary row: count of records per variety and data status.
    /// </summary>
    public class WeightSummaryData
    {
        /// <summary>
        /// 称重品种
        /// </summary>
        public string variety { get; set; }
        /// <summary>
        /// 数据状态
        /// </summary>
        public string data_status { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public int qty { get; set; }
    }
}
