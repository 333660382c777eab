/*
 * Reads one close's per-customer balance rows as a DataTable, either for a given close timestamp
 * or, when 0 is passed, for the newest close, with an optional customer-name filter.
 */
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using Weighing.Comm;
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 封账数据业务逻辑
    /// </summary>
    public class BalanceDataBLL :DataDB<BalanceDataEntity>
    {
        public BalanceDataBLL() { }

        public static new BalanceDataBLL Instance
        {
            get
            {
                return Instance<BalanceDataBLL>.Create();
            }
        }

        public DataTable GetBalanceData(long timestamp,string custName) {
            string sql = string.Empty;
            // For the newest close the opening value is rebuilt as amount - recharge +
            // sale_amount, e.g. 550 - 200 + 150 = 500; otherwise the stored last_amount is used.
            if (timestamp == 0)
            {
                sql = $@"select id,cust_name,cust_code,round((amount - recharge + sale_amount),2) as initial,amount as balance,recharge,sale_amount from t_info_balance_data 
                        where timestamp = (select {IsNull}(max(timestamp),0) timestamp from t_info_balance)";
            }
            else
            {
                sql = string.Format(@"select id,cust_name,cust_code,round((last_amount),2) as initial,amount as balance,recharge,sale_amount from t_info_balance_data 
                        where timestamp = {0}", timestamp);
            }

            object[] args = new object[0];
            // The name filter is appended after the where clause and bound as @0.
            if (!custName.IsEmpty())
            {
                sql = sql + $@" and cust_name =@0 ";
                args = new object[] { custName };
            }
            sql += " order by cust_name";

            return db.GetDataTable(sql, args);

        }
    }
}
