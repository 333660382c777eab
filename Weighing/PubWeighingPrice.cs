/*
 * Computes a charge from a weight in kilograms, using the price rules stored in the
 * pubweighingprice_info table. The constructor loads the rules into a minimum charge, a minimum
 * weight and an array of bands. ReloadPriceRule can be called again to refresh them. CalAmount
 * reads all three fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Weighing.BLL;

namespace Weighing
{
    public class PubWeighingPrice
    {
        private double minCost;//最低计价，金额
        private double minWeight;//最低计价，重量
        /// <summary>
        /// Each entry holds {lower bound, upper bound, unit price}, with bounds in the unit
        /// CalAmount gets after scaling by 0.001.
        /// </summary>
        private double[][] RuleArray;

        public PubWeighingPrice()
        {
            this.ReloadPriceRule();
        }

        /// <summary>
        /// 根据重量计算价格，根据规则-单位为公斤
        /// </summary>
        /// <param name="weight">重量公斤</param>
        /// <returns></returns>
        public double CalAmount(double weight)
        {
            // The input is kilograms; 2500 kg becomes 2.5 before it is compared with the band
            // bounds.
            weight = weight * 0.001;
            // When the weight is below the minimum weight, no band matches, or no rules are loaded,
            // the charge is the minimum cost.
            double amt = minCost;
            if (RuleArray != null && weight >= minWeight)
            {
                foreach (double[] itemRule in RuleArray)
                {
                    // Bands are half-open [lower, upper) and the first match wins; with a band {2,
                    // 5, 30}, a weight of 2.5 gives 2.5 * 30 = 75.
                    if (weight >= itemRule[0] && weight < itemRule[1])
                    {
                        amt = weight * itemRule[2];
                        break;
                    }
                }
            }

            return Math.Round(amt, 2);
        }



        /// <summary>
        /// 重载加载计价规则
        /// </summary>
        public void ReloadPriceRule()
        {
            string tableName = "pubweighingprice_info";
            DataTable dt = weight_informationBLL.Instance.GetDataTable($"select * from {tableName}");
            // With no rows the previous values are kept; on the first load that leaves minCost at
            // 0 and RuleArray null, so CalAmount returns 0.
            if (dt.Rows.Count > 0)
            {
                List<double[]> list = new List<double[]>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string rule = dt.Rows[i]["RuleName"].ToString();
                    double weight1 = dt.Rows[i]["Weight1"].ToString().ToDouble();
                    double weight2 = dt.Rows[i]["Weight2"].ToString().ToDouble();
                    double price = dt.Rows[i]["Price"].ToString().ToDouble();
                    // Rows whose rule name matches neither of the two names are ignored; if
                    // several minimum rows exist, the last one read wins.
                    if (rule == "最低计价")
                    {
                        minCost = price;
                        minWeight = Math.Max(weight1, weight2);
                    }
                    else if (rule == "数量计价")
                    {
                        double[] arr = new double[3];
                        // Min and Max order the bounds, so a row entered with Weight1 greater than
                        // Weight2 still forms a valid band.
                        arr[0] = Math.Min(weight1, weight2);
                        arr[1] = Math.Max(weight1, weight2);
                        arr[2] = price;
                        list.Add(arr);
                    }
                }
                // The whole band list is replaced, while minCost and minWeight keep their previous
                // values when no minimum row is present.
                RuleArray = list.ToArray();
            }
        }

    }
}
