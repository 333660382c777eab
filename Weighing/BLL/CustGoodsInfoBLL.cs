/*
 * Resolves the unit price of a goods category for a customer. A customer-specific price in
 * custgoodsinfo wins when a matching usable row exists; otherwise the price falls back to tiered
 * columns of a goods table, where key 0 is the default UNITPRICE and keys 1 to 8 are UNITPRICE1 to
 * UNITPRICE8, chosen by the customer's grade. There are two lookups, one by codes and one by
 * names, with the same fallback shape, and both return null when neither source yields a price.
 * The class is a lazily created shared instance over DataDB.
 */
using Weighing.Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Weighing.BLL
{
    public class CustGoodsInfoBLL : DataDB<CustGoodsInfoEntity>
    {
        private CustGoodsInfoBLL()
        {

        }

        private static CustGoodsInfoBLL instance = null;
        private static readonly object locker = new object();
        public static CustGoodsInfoBLL Instance
        {

            get
            {

                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new CustGoodsInfoBLL();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// 获取当前品类数据最大的同步版本
        /// </summary>
        /// <returns></returns>
        public long GetSyncVersion()
        {
            // Returns the largest syncversion stored in custgoodsinfo.
            return db.ExecuteScalar<long>("select max(syncversion) from custgoodsinfo ");
        }
        /// <summary>
        /// 获取指定品类对应客户的基价
        /// </summary>
        /// <param name="custCode"></param>
        /// <param name="goodsCode"></param>
        /// <returns></returns>
        public decimal? GetCustGoodsPrice(string custCode,string goodsCode) {
            //获取客户与品类关系价格
            CustGoodsModel goodsInfo = GetCustGoodsPriceById(custCode, goodsCode);
            // A non-null row means a current customer-specific price exists, and it is returned
            // without consulting the goods tiers.
            if (goodsInfo != null)
            {
                LogHelper.Trace("客户 ：" + custCode + "根据客户品类价格匹配成功");
                return goodsInfo.CustPrice;
            }

            decimal? unitPrice = null;

            //先按服务商，从品类主表中获取服务商主表中获取对应的基价
            int custGradeNum = GetCustGradeByCode(custCode);

            //从品类主表中获取对应的基价
            var goodsPrices = GetGoodsPrice(goodsCode);

            // An empty dictionary means no goods row was found, so unitPrice stays null.
            if (goodsPrices.Count > 0)
            {
                // Key 0 is always added first when a row exists, so this holds for every non-empty
                // result.
                if (goodsPrices.ContainsKey(0))
                {
                    // With the grade GetCustGradeByCode returns, 0, this branch picks the default
                    // UNITPRICE. A grade from 1 to 8 would pick that tier, and any other grade
                    // falls through to the default below.
                    if (goodsPrices.ContainsKey(custGradeNum))
                    {
                        LogHelper.Trace("客户 ：" + custCode + "匹配等级成功");
                        unitPrice = goodsPrices[custGradeNum];
                    }
                    else
                    {
                        LogHelper.Trace(custCode + "匹配等级失败，使用默认等级");
                        unitPrice = goodsPrices[0];
                    }
                }
            }
            return unitPrice;
        }

        /// <summary>
        /// 获取指定品类对应客户的基价
        /// </summary>
        /// <param name="custName"></param>
        /// <param name="goodsName"></param>
        /// <returns></returns>
        public decimal? GetCustGoodsPriceByName(string custName, string goodsName)
        {
            // Unlike the code-based path, rows are filtered in SQL on the attribute, status and
            // syncversion columns and in memory on StopStatus, with no CustomerPriceExpire check;
            // the newest by CreateDate wins.
            CustGoodsModel goodsInfo = db.Fetch<CustGoodsModel>("select * from custgoodsinfo where custname =@0 and goodsname = @1 and custattribute =1 and goodsattribute =1 and status =0 and syncversion>0 and syncversion !=1 order by createdate desc", custName, goodsName).Where(p=>p.StopStatus==0).OrderByDescending(p=>p.CreateDate).FirstOrDefault();
            if (goodsInfo != null)
            {
                return goodsInfo.CustPrice;
            }

            // Same tier fallback as GetCustGoodsPrice, keyed by names instead of codes.
            decimal? unitPrice = null;

            //先按服务商，从品类主表中获取服务商主表中获取对应的基价
            int custGradeNum = GetCustGrade(custName);

            //从品类主表中获取对应的基价
            var goodsPrices = GetGoodsPriceByName(goodsName);

            if (goodsPrices.Count > 0)
            {
                if (goodsPrices.ContainsKey(0))
                {
                    if (goodsPrices.ContainsKey(custGradeNum))
                    {

                        unitPrice = goodsPrices[custGradeNum];
                    }
                    else
                    {
                        unitPrice = goodsPrices[0];
                    }
                }
            }
            return unitPrice;
        }


        #region 私有方法
        /// <summary>
        /// 获取服务商等级
        /// </summary>
        /// <param name="custName"></param>
        /// <returns></returns>
        private int GetCustGrade(string custName)
        {
            // Always returns 0, so callers land on the default price key.
            return 0;
        }


        /// <summary>
        /// 通过品类名称获取对应价格
        /// </summary>
        /// <param name="goodsName"></param>
        /// <returns></returns>
        private Dictionary<int, decimal> GetGoodsPriceByName(string goodsName)
        {
            Dictionary<int, decimal> result = new Dictionary<int, decimal>();

            // If the name occurs more than once, only the first returned row is read.
            string sql = "SELECT * FROM goodsinfo WHERE GOODSNAME = @0";

            var dt = weight_informationBLL.Instance.GetDataTable(sql, goodsName);

            if (dt.Rows.Count > 0)
            {
                DataRow dr1 = dt.Rows[0];
                decimal defPrice;
                // TryParse leaves defPrice at 0 when UNITPRICE is empty or not numeric, and that 0
                // is still stored as the default.
                decimal.TryParse(dr1["UNITPRICE"].ToString(), out defPrice);
                result.Add(0, defPrice);
                // Tiers 1 to 8 fall back to the default when their column does not parse; a DBNull
                // value turns into an empty string and so falls back as well. For example,
                // UNITPRICE "2.5" with UNITPRICE3 empty gives result[3] = 2.5.
                for (int i = 1; i <= 8; i++)
                {
                    decimal currentPrice;
                    if (!decimal.TryParse(dr1["UNITPRICE" + i.ToString()].ToString(), out currentPrice))
                    {
                        currentPrice = defPrice;
                    }
                    result.Add(i, currentPrice);
                }

            }
            return result;
        }


        /// <summary>
        /// 通过北京的品类信息数据获取指定品类价格
        /// </summary>
        /// <returns></returns>
        private CustGoodsModel GetCustGoodsPriceById(string custCode, string goodsCode)
        {
            //读取品类价格
            List<CustGoodsModel> goodsModels = db.Fetch<CustGoodsModel>("SELECT * FROM custgoodsinfo where consigneeid= @0  and varietyid = @1 ", custCode,goodsCode);

            if (goodsModels != null) {
                // A row qualifies only if it is not stopped, its customer and goods status are not
                // 1, and it was created less than CustomerPriceExpire minutes ago. With a setting
                // of 60, a row created at 10:00 is used until 11:00. The newest qualifying row
                // wins.
                var found = goodsModels.Where(p => p.StopStatus != 1 && p.CustStatus != 1 && p.CreateDate.AddMinutes(SysOptions.Instance.CustomerPriceExpire) > DateTime.Now && p.GoodsStatus != 1).OrderByDescending(p => p.CreateDate);
                if (found != null) {
                    return found.FirstOrDefault();
                }

            }
            return null;
        }

        /// <summary>
        /// 获取服务商等级
        /// </summary>
        /// <param name="custCode"></param>
        /// <returns></returns>
        private int GetCustGradeByCode(string custCode)
        {
            // Always returns 0, the key of the default UNITPRICE tier.
            return 0;
        }

        /// <summary>
        /// 通过品类编号获取对应价格
        /// </summary>
        /// <param name="goodsCode"></param>
        /// <returns></returns>
        private Dictionary<int, decimal> GetGoodsPrice(string goodsCode)
        {
            Dictionary<int, decimal> result = new Dictionary<int, decimal>();

            string sql = "SELECT * FROM varietyattribute WHEREュ号 = @0";

            var dt = weight_informationBLL.Instance.GetDataTable(sql, goodsCode);

            if (dt.Rows.Count > 0)
            {
                // Parsed the same way as in GetGoodsPriceByName: key 0 from UNITPRICE, and keys 1
                // to 8 from the numbered columns, with the default as fallback.
                DataRow dr1 = dt.Rows[0];
                decimal defPrice;
                decimal.TryParse(dr1["UNITPRICE"].ToString(), out defPrice);
                result.Add(0, defPrice);
                for (int i = 1; i <= 8; i++)
                {
                    decimal currentPrice;
                    if (!decimal.TryParse(dr1["UNITPRICE" + i.ToString()].ToString(), out currentPrice))
                    {
                        currentPrice = defPrice;
                    }
                    result.Add(i, currentPrice);
                }

            }
            return result;
        }
        #endregion
    }
}
