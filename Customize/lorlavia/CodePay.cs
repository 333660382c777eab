namespace Alvimex.Pay
{
    /// <summary>
    /// 付款码（被扫）支付
    /// </summary>
    public interface ICodePay
    {
        /// <summary>
        /// 用顾客出示的付款码收款
        /// </summary>
        PaymentResult Pay(PaymentRequest request);
    }

    /// <summary>
    /// 支付状态；数值即 WeightPaymentEntity.PaidStatus 中保存的值
    /// </summary>
    public enum PaymentStatus
    {
        /// <summary>
        /// 未支付
        /// </summary>
        NotPaid = 0,
        /// <summary>
        /// 支付中，结果未定（如顾客正在输入密码）
        /// </summary>
        Unknown = 1,
        /// <summary>
        /// 交易成功
        /// </summary>
        Success = 2,
        /// <summary>
        /// 交易失败
        /// </summary>
        Failure = 3
    }

    /// <summary>
    /// 付款请求
    /// </summary>
    public class PaymentRequest
    {
        /// <summary>
        /// 付款码
        /// </summary>
        public string PaymentCode { get; set; }
        /// <summary>
        /// 金额，元
        /// </summary>
        public decimal Amount { get; set; }
        /// <summary>
        /// 商户订单流水
        /// </summary>
        public string ClientOrder { get; set; }
        /// <summary>
        /// 交易简介
        /// </summary>
        public string Subject { get; set; }
    }

    /// <summary>
    /// 付款结果
    /// </summary>
    public class PaymentResult
    {
        /// <summary>
        /// 商户订单流水
        /// </summary>
        public string ClientOrder { get; set; }
        /// <summary>
        /// 支付状态
        /// </summary>
        public PaymentStatus Status { get; set; }
        /// <summary>
        /// 三方支付单据号
        /// </summary>
        public string PaymentId { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PaymentWay { get; set; }
        /// <summary>
        /// 结果说明
        /// </summary>
        public string Message { get; set; }
    }
}
