/*
 * Reads customer balances from the vw_RechangeInfo_His view and stores recharge records. The
 * balance by customer number comes straight from the CurrentAmount of the newest row. The balance
 * by name uses the newest record's save date as a cut-off: it adds the net recharge totals and
 * subtracts verified pickups made after that date. Both switch to LIMIT 1 syntax when the database
 * is SQLite.
 */
using System;
using System.Data;
using Weighing.Entity;
using MiroTix.SqlSugar;

namespace Weighing.BLL
{
    public class RechangeInfoHisBLL : DataDB<RechangeInfoHisEntity>
    {
        private RechangeInfoHisBLL() : base()
        {

        }

        public static RechangeInfoHisBLL Instance
        {
            get
            {
                return Instance<RechangeInfoHisBLL>.Create();
            }
        }

        /// <summary>
        /// 获取客户余额(客户编码方式) 充值-提货(过磅确认)
        /// </summary>
        /// <param name="custNumber"></param>
        /// <returns></returns>
        public decimal GetBalanceByCustNumber(string custNumber)
        {
            decimal currentAmt = 0;
            // The newest row by save_date is used; zero is returned when none
            // matches.
            var sql = "select top 1 * from vw_RechangeInfo_His where CustNumber=@0 order by save_date desc";
            if (dbSet.DbType == DatabaseType.SQLite) sql = "select * from vw_RechangeInfo_His where CustNumber=@0 order by save_date desc limit 1";
            var model = Get(sql, custNumber);
            if (model != null)
            {
                currentAmt = model.CurrentAmount.ToDecimal();
            }
            return currentAmt;
        }

        public decimal GetBalanceByCustName(string custName)
        {
            // 充值总金额
            LogHelper.Trace($"查询客户{custName}充值金额");
            var sql = $"select top 1 CustNumber,save_date from vw_RechangeInfo_His where CustName=@0  order by save_date desc";
            if (dbSet.DbType == DatabaseType.SQLite) sql = "select CustNumber,save_date from vw_RechangeInfo_His where CustName=@0 order by save_date desc limit 1";
            string CustNumber;
            DataTable dtCust, dtRecharge, dtSettle;
            decimal cumRecharge = 0,
                  currentRecharge = 0,
                  settleAmt = 0;
            DateTime backupTime = DateTime.MinValue;
            LogHelper.Trace($"查询客户{custName}最近过磅确认记录");
            dtCust = db.GetDataTable(sql, custName);
            // With no matching row, backupTime stays DateTime.MinValue and cumRecharge stays 0, so
            // the later queries cover every row for that name.
            if (dtCust != null && dtCust.Rows.Count > 0)
            {
                CustNumber = dtCust.Rows[0]["CustNumber"].ToString();
                object saveDate = dtCust.Rows[0]["save_date"];
                // save_date may arrive as a DateTime or as text; text that won't parse leaves
                // backupTime at DateTime.MinValue.
                if (saveDate is DateTime)
                    backupTime = (DateTime)saveDate;
                else
                    DateTime.TryParse(saveDate.ToString(), out backupTime);

                // Net total of CashValue minus consumption over all rows that carry both this
                // number and this name.
                sql = $"select sum(CashValue-consumption) as cumRecharge from vw_RechangeInfo_His where CustNumber=@0 and CustName=@1";
                DataTable dt = db.GetDataTable(sql, CustNumber, custName);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // An all-NULL sum comes back as DBNull, whose text is empty, so here and below
                    // TryParse fails and the value stays 0.
                    decimal.TryParse(dt.Rows[0]["cumRecharge"].ToString(), out cumRecharge);
                    LogHelper.Trace($"查询客户{custName}充值金额({cumRecharge})，过磅确认时间{backupTime}");
                }
            }
            else
            {
                LogHelper.Trace($"没有查询到客户数据");
            }

            // 当前充值金额
            sql = $"select Sum(case  (CashValue-consumption) when null then 0 else (CashValue-consumption) end) CurrentRecharge from vw_RechangeInfo_His where Save_Date>'{backupTime.ToString("yyyy-MM-dd HH:mm:ss.fff")}' and CustName=@0";
            LogHelper.Trace($"查询客户{custName}当前充值金额:{sql}");
            dtRecharge = db.GetDataTable(sql, custName);
            if (dtRecharge != null && dtRecharge.Rows.Count > 0)
            {
                decimal.TryParse(dtRecharge.Rows[0]["CurrentRecharge"].ToString(), out currentRecharge);
                LogHelper.Trace($"查询客户{custName}当前充值金额:{currentRecharge}");
            }

            // 提货金额
            sql = $"select sum(UnitPrice*SettlementWeight) as SettleAmt from vw_Verify_OrderInfo where Save_Date>'{backupTime.ToString("yyyy-MM-dd HH:mm:ss")}' and SettlementCustomerName=@0 and State=3 and ispass=1";
            LogHelper.Trace($"查询客户{custName}提货金额:{sql}");
            dtSettle = db.GetDataTable(sql, custName);
            if (dtSettle != null && dtSettle.Rows.Count > 0)
            {
                decimal.TryParse(dtSettle.Rows[0]["SettleAmt"].ToString(), out settleAmt);
                LogHelper.Trace($"查询客户{custName}提货金额:{settleAmt}");
            }

            LogHelper.Trace($"客户{custName}最终余额:{cumRecharge + currentRecharge - settleAmt}");
            // For example, cumRecharge 1000, currentRecharge 200 and settleAmt 350 give a balance
            // of 850.
            return cumRecharge + currentRecharge - settleAmt;
        }

        /// <summary>
        /// 充值
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Recharge(RechangeInfoHisEntity model)
        {
            try
            {
                // A missing customer name rejects the record before any write.
                if (string.IsNullOrWhiteSpace(model.CustName))
                {
                    LogHelper.Error($"充值失败，客户名称为空:{model.PlatformNo}");
                    return false;
                }
                var result = 0;
                // Records without a PlatformNo go through the base Save; the others go through
                // db.Insert with the table name, "Save_Info" and true.
                if (string.IsNullOrEmpty(model.PlatformNo))
                {
                    result = Save(model);
                }
                else
                {
                    result = db.Insert(TableName, "Save_Info", model, true);
                }
                // 本地保存
                if (result > 0)
                {
                    // Success needs a positive result from the write; zero, an exception or an
                    // empty name all return false.
                    return true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("充值失败", ex);
            }
            return false;
        }
    }
}
