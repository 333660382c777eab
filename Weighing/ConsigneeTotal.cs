using System.Collections.Generic;
using static Dapper.SqlMapper;

namespace Weighing
{
    /// <summary>
    /// 接收方余额列表
    /// </summary>
    public class ConsigneeTotal
    {
        public int id { get; set; }
        public string stationId { get; set; }
        public string consignee { get; set; }
                
        /// <summary>
        /// 消费金额
        /// </summary>
        public decimal balance { get; set; }

        /// <summary>
        /// 扣除金额
        /// </summary>
        public decimal deductionMoney { get; set; }

        /// <summary>
        /// 称重信息中的金额
        /// </summary>
        public decimal weightInfoMoney { get; set; }

        /// <summary>
        /// 扣费明细
        /// </summary>
        public List<DeductionModel> deductionList { get; set; }
    }
}
