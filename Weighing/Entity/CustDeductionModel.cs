namespace Weighing.Entity
{
    /// <summary>
    /// Carries one balance deduction, and optionally a correction that moves the charge from
    /// OldCustName and OldAmount to CustName and Amount; it has no table mapping.
    /// </summary>
    public class CustDeductionModel
    {
        /// <summary>
        /// 关联前置机水泥单号（称重计划）
        /// </summary>
        public string SerialNumber { get; set; }

        public string CustName { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amount { get; set; }

        /// <summary>
        /// 原单位名称
        /// </summary>
        public string OldCustName { get; set; }

        /// <summary>
        /// 原单位扣款金额
        /// </summary>
        public decimal OldAmount { get; set; }

        /// <summary>
        /// 冲账备注
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Kept as a plain string; nothing here checks it.
        /// </summary>
        public string ActionUser { get; set; }


        //非实体属性
        /// <summary>
        /// 手工称重标识
        /// </summary>
        public bool IsManuWeighing { get; set; } = false;


    }
}
