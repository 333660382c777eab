/*
 * Holds one row of summed weighing data, such as variety, status, quantity, weight and time range.
 * WeightResult only declares a PageInfo as its data, so that class does not show this row being
 * used. F_Variety reads and writes the same value as variety under a second property name.
 */
namespace Weighing.BLL
{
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
        public int type { get; set; }
        public int amount { get; set; }
        /// <summary>
        /// F_Variety has no storage of its own, so a value set through either name appears under
        /// both.
        /// </summary>
        public string F_Variety { get => variety; set => variety = value; }
        public System.DateTime DataStartTime { get; set; }
        public System.DateTime DataEndTime { get; set; }
        public string ServerNumber { get; set; }
        public decimal LedWeight { get; set; }
        public decimal PackageWeight { get; set; }
        public string GroupNumber { get; set; }
        public string WaterIds { get; set; }
        public string SerialNumber { get; set; }
        public string GoodsCode { get; set; }
        public string GoodsName { get; set; }
    }
}
