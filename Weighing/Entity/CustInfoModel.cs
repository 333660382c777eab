/*
 * Carries a customer's code, name and payment settings as strings, and decides whether the
 * customer pays in advance from the payment mode text.
 */
namespace Weighing.Entity
{
    public class CustInfoModel
    {
        public int ID { get; set; }

        public string CustCode { get; set; }

        public string CustName { get; set; }

        /// <summary>
        /// 信用额度
        /// </summary>
        public string CreditAmount { get; set; }

        /// <summary>
        /// 付款方式
        /// </summary>
        public string PaymentMode { get; set; }

        /// <summary>
        /// 余额提醒值
        /// </summary>
        public string ReminderValue { get; set; }

        /// <summary>
        /// 价格小数点
        /// </summary>
        public string Decimals { get; set; }

        /// <summary>
        /// Returns true when PaymentMode contains CustConst.ADV_BACK anywhere, not only on an exact
        /// match, and returns false for a null PaymentMode instead of throwing.
        /// </summary>
        public bool CheckAdvancePayment()
        {
            if (this.PaymentMode != null && PaymentMode.Contains(CustConst.ADV_BACK))
            {
                return true;
            }
            return false;
        }

    }
}
