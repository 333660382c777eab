/*
 * Keeps period closes of customer accounts. Lock writes a close header and one balance row per
 * customer in a single transaction. It carries each customer's last amount forward and flags card
 * rows as closed, while Unlock and InitData remove closes and clear those flags. TotalBalance
 * feeds Lock with per-customer recharge and sale sums, and GetBalance reports live balances from
 * the latest close plus later transactions. The remaining methods read the latest close to choose
 * or validate times, or to refuse edits.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using Weighing.Comm;
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 封账业务逻辑
    /// </summary>
    public class BalanceBLL :DataDB<BalanceEntity>
    {
        public BalanceBLL() { }
        /// <summary>
        /// Hides the base Instance so callers get a BalanceBLL; every read goes through
        /// Instance&lt;BalanceBLL&gt;.Create.
        /// </summary>
        public static new BalanceBLL Instance
        {
            get
            {
                return Instance<BalanceBLL>.Create();
            }
        }

        /// <summary>
        /// 获取封账开始时间
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public string GetBalanceTime(DateTime date)
        {
            // Fallback when no earlier close exists: seven days before the current clock, not
            // before the date argument.
            string begin_time = DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd HH:mm:ss");
            //当日凌晨
            long millSeconds = Utils.GetTimestamp(date);
            //查询小于等于该时间点的最大封账时间，即间接查询已封账数据的截止时间
            BalanceEntity data = db.FirstOrDefault<BalanceEntity>("select * from t_info_balance where timestamp < @0 order by timestamp desc", millSeconds);
            if (data != null)
            {
                //比该时间大一秒即为开始时间
                begin_time = data.balance_time.AddSeconds(1).ToString("yyyy-MM-dd HH:mm:ss");
            }
            // Both paths return yyyy-MM-dd HH:mm:ss text; a close at 23:59:59 yields 00:00:00 of
            // the following day.
            return begin_time;
        }

        /// <summary>
        /// 判断开始时间能否封账
        /// </summary>
        /// <param name="beginTime"></param>
        /// <returns>要封账开始时间 > 上次系统自动封账时间或手动封账的时间 >> true</returns>
        public bool CheckBalanceBeginTime(DateTime beginTime)
        {
            // MinValue stands for no close yet, so any later begin time passes the check.
            DateTime begin = DateTime.MinValue;

            var now = DateTime.Now;
            // Only the newest close strictly before the current clock counts, whatever beginTime
            // is.
            long millSeconds= Utils.GetTimestamp(now);

          
            //当日数据
            var data = db.FirstOrDefault<BalanceEntity>("select * from t_info_balance where timestamp < @0 order by timestamp desc", millSeconds);
            if (data != null)
            {
                begin = data.balance_time;
            }

            // The comparison is strict: a begin time equal to the last close time fails.
            var flag= beginTime > begin;
            LogHelper.Trace($"要封账开始时间{beginTime} >上次封账时间{begin} >>{flag}");
            return flag;
        }
        /// <summary>
        /// 封账
        /// </summary>
        /// <returns></returns>
        public ResultModel Lock(DateTime endTime)
        {
            // All writes below go through this transaction; each early return and the catch roll
            // it back, so a failed run writes nothing.
            var dba = db.BeginTrans();
            try
            {
                //时间戳
                long timestamp = Utils.GetTimestamp(endTime);

                //取最大的封账时间
                if (db.Fetch<BalanceEntity>("where timestamp > @0 order by timestamp desc", timestamp).Count > 0)
                {
                    // Closing is only allowed at or after the newest close; any header with a
                    // larger timestamp stops the run before anything is written.
                    dba.Rollback();
                    return Error("当前时间之后有封账数据无法封账");
                }

                //设置封账时间
                var data = new BalanceEntity();
                data.Create();
                // The number is the end date as yyyyMMdd and is copied into each data row's
                // remark, so two closes on one day share a number.
                data.balance_number = endTime.ToString("yyyyMMdd");
                data.balance_time = endTime;
                data.timestamp = timestamp;
                data.remark = "系统自动封账";
                data.updator = UserLoginManager.UserName;

                // The new header is inserted before the lookup below, which therefore needs a
                // strict less-than to skip it and reach the previous close.
                dba.Insert(data);

                List<BalanceModel> resultlist = new List<BalanceModel>();
                List<BalanceDataEntity> listBalanceData = new List<BalanceDataEntity>();

                var beginTime = string.Empty;
                var thisTime = endTime.ToString("yyyy-MM-dd HH:mm:ss");

                //获取上次封账数据
                var beginTimestampEntity = dba.FirstOrDefault<BalanceEntity>("select * from t_info_balance where timestamp < @0 order by timestamp desc", timestamp);
                if (beginTimestampEntity != null)
                {
                    beginTime = beginTimestampEntity.balance_time.ToString("yyyy-MM-dd HH:mm:ss");
                    //本次封账截止上次封账时间段内的数据

                    resultlist = TotalBalance(beginTime, thisTime);

                    //上次封账日期
                    listBalanceData = dba.Fetch<BalanceDataEntity>("where timestamp = @0", beginTimestampEntity.timestamp);
                }
                else
                {
                    // With no earlier close the window opens at this fixed start and
                    // listBalanceData stays empty, so every last_amount of a first close is 0.
                    beginTime = "2020-01-01 00:00:00";
                    //本次封账截止日期(首次封账将所有的客户数据封了)
                    resultlist = TotalBalance(beginTime, thisTime);
                }

                //删除原来的数据
                dba.Delete<BalanceDataEntity>("where timestamp = @0", timestamp);

                // Only customers returned by TotalBalance get a row; a customer with no qualifying
                // transactions in the window gets none for this close.
                foreach(var model in resultlist)
                {
                    var balanceData = new BalanceDataEntity();
                    balanceData.Create();

                    //上次剩余
                    var lastData = listBalanceData.FirstOrDefault(p => p.cust_name == model.custName);
                    balanceData.cust_code = model.custNumber;
                    balanceData.cust_name = model.custName;
                    balanceData.timestamp = timestamp;
                    // Carry-over is matched by customer name only; no match makes last_amount 0.
                    balanceData.last_amount = lastData != null ? lastData.amount : 0;

                    balanceData.recharge = model.rechange;
                    balanceData.sale_amount = model.sale;
                    // Example: last_amount 500, recharge 200 and sale 150 give amount 550.
                    balanceData.amount = balanceData.last_amount + model.rechange - model.sale;

                    balanceData.remark = data.balance_number;
                    balanceData.updator = UserLoginManager.UserName;

                    dba.Insert(balanceData);
                    //卡信息表表更已封账标识
                    dba.Execute("update t_info_card set balance_flag = 1 where timestamp <= @0 and cust_name = @1", timestamp, model.custName);
                }
                // Commit happens only after every customer row and card update succeeded; any
                // exception goes to the catch, which logs, rolls back and falls through to the
                // error result.
                dba.Commit();
                return Success("数据封账成功");
            }
            catch (Exception ex)
            {
                LogHelper.Error("封账异常", ex);
                dba.Rollback();
            }
            return Error("数据封账失败");
        }
        /// <summary>
        /// 解除封账
        /// 封账数据解锁，只删除最近一次封账解锁；删除封账数据子集，删除封账数据；
        /// 修改该封账数据起时间内销售的数据封账标识为0未封账
        /// </summary>
        /// <returns></returns>
        public ResultModel Unlock(long timestamp)
        {
            var dba = db.BeginTrans();
            try
            {
                var data = db.FirstOrDefault<BalanceEntity>("where timestamp = @0", timestamp);
                if (data == null)
                {
                    dba.Rollback();
                    return Error("未找到要解除封账的数据");
                }
                //判断是否最近一次封账
                if (data.lock_flag == 1)
                {
                    // A header with lock_flag 1 cannot be removed.
                    dba.Rollback();
                    return Error("只能解除最近的一次封账。");
                }
                // A later header with balance_flag 1 also blocks the unlock, whatever this
                // header's own state.
                if (db.Fetch<BalanceEntity>("where balance_flag = 1 and timestamp > @0",timestamp).Count>0)
                {
                    dba.Rollback();
                    return Error("只能解除最近的一次封账。");
                }
                dba.Delete<BalanceDataEntity>("where timestamp = @0", timestamp);
                dba.Delete<BalanceEntity>("where timestamp = @0", timestamp);
                // Card rows after the previous close and at or before this timestamp are unflagged;
                // rows covered by earlier closes keep their flag.
                var prevBalance = dba.FirstOrDefault<BalanceEntity>("select * from t_info_balance where timestamp < @0 order by timestamp desc", timestamp);
                // With no earlier close the lower bound is long.MinValue, so every flagged card
                // row at or before this timestamp is reset.
                dba.Execute("update t_info_card set balance_flag = 0 where balance_flag = 1 and timestamp>@0 and timestamp<=@1", prevBalance != null ? prevBalance.timestamp : long.MinValue, timestamp);
                dba.Commit();
                return Success("解除封账成功");

            }
            catch (Exception ex)
            {
                LogHelper.Error("解除封账失败", ex);
                dba.Rollback();
            }

            return Error("解除封账失败");
        }

        /// <summary>
        /// 初始化封账数据
        /// 封账数据解锁，只删除最近一次封账解锁；删除封账数据子集，删除封账数据；
        /// 修改该封账数据起时间内销售的数据封账标识为0未封账
        /// </summary>
        /// <returns></returns>
        public ResultModel InitData(long timestamp)
        {
            var dba = db.BeginTrans();
            try
            {
                // Only confirms that a close exists at this timestamp; that close and its data
                // rows are kept.
                var data = db.FirstOrDefault<BalanceEntity>("where timestamp = @0", timestamp);
                if (data == null)
                {
                    dba.Rollback();
                    return Error("未找到要解除封账的数据");
                }

                //首先删除该封账时间之后所有的封账数据及清除封账标识
                var items= db.Fetch<BalanceEntity>("where timestamp > @0", timestamp);
                // Every close after the given one is deleted with its data rows, and each pass
                // clears flags on card rows later than that close.
                if (items.Count > 0)
                {
                    // Trace with closes at 100, 200 and 300 and a call for 100: the loop removes
                    // 200 and 300 and clears flagged rows above each, flagged card rows between
                    // 100 and 200 survive, and the final update restamps them with the current
                    // clock and clears their flag.
                    foreach (var item in items)
                    {
                        dba.Delete<BalanceDataEntity>("where timestamp = @0", item.timestamp);
                        dba.Delete<BalanceEntity>("where timestamp = @0", item.timestamp);
                        dba.Execute("update t_info_card set balance_flag = 0 where balance_flag = 1 and timestamp>@0", item.timestamp);
                    }
                }
                //对锁定的最近一次封账时间后的销售数据重新归集，归集至锁定时间
                dba.Execute("update t_info_card set balance_flag = 0, timestamp = @0 where balance_flag = 1 and timestamp>@1", Utils.GetTimestamp(DateTime.Now), timestamp);
                dba.Commit();
                return Success("解除封账成功");

            }
            catch (Exception ex)
            {
                LogHelper.Error("解除封账失败", ex);
                dba.Rollback();
            }

            return Error("解除封账失败");
        }


        public List<BalanceModel> TotalBalance(string lastTime,string thisTime) {
            // Per customer name and number, recharge sums tr_type 2 and sale sums tr_type 1 over
            // the window after lastTime up to and including thisTime. Only rows with state 1,
            // opera_type other than 3 and a non-empty tr_end_time count. The aliases are the
            // BalanceModel members Lock reads.
            string sql = $@"select cust_name as custName,cust_number as custNumber,{IsNull}(sum(case when tr_type = 2 then tr_amount else 0 end),0) rechange,{IsNull}(sum(case when tr_type= 1 then tr_amount else 0 end),0) sale 
                        from t_info_transaction where timestamp > @0 and timestamp <= @1  and opera_type !=3 and state = 1 and {IsNull}(tr_end_time,'')<>''
                        group by cust_name,cust_number order by cust_name";
            
            return db.Fetch<BalanceModel>(sql, lastTime, thisTime);
        }

        public DataTable GetBalance(string lastTime, string thisTime, string custName)
        {
            //检索条件
            var itemFilter = string.Empty;
            // The name filter is added only for a non-empty custName, but all three arguments are
            // always passed, leaving @2 unused otherwise.
            if (!custName.IsEmpty())
            {
                itemFilter = " and cust_name = @2 ";
            }

            // Opening amounts come from the data rows of the newest close at or before lastTime,
            // and transactions after that close up to thisTime are added on top. The balance
            // column is 0 in both union arms, so remain is initial + recharge - sale_amount; for
            // example, 500 + 200 - 150 gives 550.
            string sql = $@"select t2.cust_name ,cust_number,balance,recharge,sale_amount,(initial+balance+recharge-sale_amount) remain from (
	                        select t1.cust_name,t1.cust_number,round(sum(t1.initial),2) initial,round(sum(t1.balance),2) balance,round(sum(t1.recharge),2) recharge,round(sum(t1.sale_amount),2) sale_amount from (
	                        select d1.cust_name,d1.cust_code cust_number,d1.amount initial,0 balance,0 recharge,0 sale_amount  from t_info_balance_data d1 where timestamp = (select MAX(timestamp) from t_info_balance where timestamp<=@0)
	                        union all
	                        select d2.cust_name,d2.cust_number,0 initial,0 balance,if(tr_type=2,d2.tr_amount,0) recharge,(if(tr_type=1,tr_amount,0) - if(opera_type=3,tr_amount,0)) sale_amount from t_info_transaction d2 
	                        where opera_type!=3 and state = 1 and IFNULL(tr_end_time,'')<>'' and timestamp>(select MAX(timestamp) from t_info_balance where timestamp<=@0) and timestamp<=UNIX_TIMESTAMP(@1)
	                        ) t1	GROUP BY t1.cust_name,t1.cust_number
	                        ) t2  where 1=1 { itemFilter }order by cust_name";

            return db.GetDataTable(sql, lastTime, thisTime, custName);
        }

        /// <summary>
        /// 检查计磅单或客户是否已封账
        /// </summary>
        /// <param name="serial_number"></param>
        /// <returns></returns>
        public ResultModel CheckLockStatus(string serial_number)
        {

            // Looks up the weighing record by serial number and checks its account_timestamp with
            // the exact-match rule, since isCheck stays false.
            var weightInfo = weight_informationBLL.Instance.Get(w => w.serial_number == serial_number);
            if(weightInfo!=null)
            {
                return CheckLockStatus(weightInfo.account_timestamp);
            }
            else
            {
                return Error("未找到对应的计磅单");
            }
        }
        /// <summary>
        /// 检查计磅单或客户是否已封账
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="isCheck"></param>
        /// <returns></returns>
        public ResultModel CheckLockStatus(long timestamp, bool isCheck = false)
        {
            // With isCheck the timestamp is blocked only by a later header with balance_flag 1;
            // without it, only by a header at exactly this timestamp.
            if (isCheck)
            {
                if (db.Fetch<BalanceEntity>("where balance_flag = 1 and timestamp > @0", timestamp).Count > 0)
                {
                    return Error("当前时间之后有封账数据无法操作");
                }
            }
            else if (db.FirstOrDefault<BalanceEntity>("where timestamp = @0", timestamp) != null)
            {
                return Error("该数据已封账无法操作");
            }
            return Success("未封账");
        }



    }
}
