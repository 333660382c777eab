namespace Weighing.Entity
{
    /// <summary>
    /// OrderStatus starts at -1 before any payment attempt; 0, 1 and 2 follow the summary.
    /// </summary>
    public class PaymentModel
    {
        /// <summary>
        /// 支付结果：0-支付中，1-已支付，2-支付失败, -1初始化
        /// </summary>
        public int OrderStatus { get; set; }

        /// <summary>
        /// 应收金额
        /// </summary>
        public decimal Amount { get; set; }
    }
}
