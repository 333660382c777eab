/*
 * Exposes customer-specific pricing and balance lookups to scripts; each method delegates to a
 * business-layer singleton and returns a decimal.
 */
using SydaDor.Plugin;
using Weighing;
using Weighing.BLL;

namespace SydaDor.ScriptEngine
{ 
    public class Formula : IFunction
    {
        /// <summary>
        /// 获取货品价格
        /// </summary>
        /// <param name="custName"></param>
        /// <param name="goodsName"></param>
        /// <returns></returns>
        public decimal GetPrice(string custName, string goodsName)
        {
            // The lookup is by customer and goods names, not ids.
            var value = CustGoodsInfoBLL.Instance.GetCustGoodsPriceByName(custName, goodsName);
            if (value.HasValue)
            {
                return value.ToDecimal();
            }
            // A customer-goods pair with no stored price yields 0 rather than null, so scripts
            // always receive a number.
            return decimal.Zero;
        }
        /// <summary>
        /// 获取余额
        /// </summary>
        /// <param name="custName"></param>
        /// <returns></returns>
        public decimal GetBalance(string custName)
        {
            // Returns whatever amount the business layer reports for this customer name.
            return RechangeInfoBLL.Instance.GetRechangeAmount(custName);
        }

    }
}
