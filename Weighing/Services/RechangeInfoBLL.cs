namespace Weighing.BLL
{
    /// <summary>
    /// Customer prepaid balance for formulas (Formula.GetBalance); the recharge and consumption
    /// rows live in RechangeInfoHis.
    /// </summary>
    public class RechangeInfoBLL
    {
        private RechangeInfoBLL()
        {
        }

        public static readonly RechangeInfoBLL Instance = new RechangeInfoBLL();

        /// <summary>
        /// Current balance of a customer by name: recharges minus consumption (RechangeInfoHisBLL.GetBalanceByCustName).
        /// </summary>
        public decimal GetRechangeAmount(string custName)
        {
            return RechangeInfoHisBLL.Instance.GetBalanceByCustName(custName);
        }
    }
}
