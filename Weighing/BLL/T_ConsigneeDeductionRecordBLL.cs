/*
 * Records changes to a customer's prepaid balance caused by weighing tickets. UpdateDeductionTrans
 * resolves the customer and computes the amount available from the last balance and the credit
 * amount. It refuses a deduction that exceeds it unless manual weighing may go over the limit,
 * then writes one or two records through CreateDeduction inside a transaction. The
 * UpdateDeductionTransWith methods wrap that step in an outer transaction with a second write: raw
 * SQL, a saved weight model or a value dictionary. They commit only when both writes succeed. When
 * opt.HasDeductionTable is false, the deduction step reports success without writing anything.
 */
namespace Weighing.BLL
{
    using Dapper;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Weighing.Entity;

    /// <summary>
    /// 客户扣款主表
    /// </summary>
    public class T_ConsigneeDeductionRecordBLL : DataDB<T_ConsigneeDeductionRecordEntity>
    {
        /// <summary>
        /// Customer lookup for consignees, used to resolve both the current and the previous
        /// customer name of a ticket.
        /// </summary>
        private PresetInfoBLL _presetInfoBLL = new PresetInfoBLL(PresetType.Consignee);

        private T_ConsigneeDeductionRecordBLL() { }
        /// <summary>
        /// The constructor is private, so callers reach this class only through Instance.
        /// </summary>
        public static T_ConsigneeDeductionRecordBLL Instance => Instance<T_ConsigneeDeductionRecordBLL>.Create();

        public List<T_ConsigneeDeductionRecordEntity> GetCustAmountList(string type)
        {
            // A type of "1" adds newest-first ordering; any other value, including null, runs the
            // same filter without an ORDER BY.
            var sql = $"select * from {TableName} where {IsNull}";
            if (type == "1") sql = $"select * from {TableName} where {IsNull} ORDER BY F_CreatorTime DESC";
            return db.Fetch<T_ConsigneeDeductionRecordEntity>(sql);
        }


        public ActionResult UpdateDeductionTransWithSql(CustDeductionModel data, string sqlStr)
        {
            var cdb = db.BeginTrans();
            ActionResult res = new ActionResult();
            res.Code = ResultCode.Failed;
            try
            {
                // The deduction step's transaction nests in this one, so a failure of the
                // follow-up statement undoes it too.
                var result1 = UpdateDeductionTrans(data);
                if (result1.Code == ResultCode.Success)
                {
                    // An Execute that changes no rows counts as failure; for example, an UPDATE
                    // whose WHERE matches nothing leads to a rollback.
                    var result2 = Execute(sqlStr) > 0 ? ResultCode.Success : ResultCode.Failed;
                    res.Code = result2;
                }
                if (res.Code == ResultCode.Success) cdb.Commit(); else cdb.Rollback();
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller sees only the Failed
                // code with no Msg.
                LogHelper.Error("异常", ex.Message);
                cdb.Rollback();
            }

            return res;
        }

        public ActionResult UpdateDeductionTransWithModel(CustDeductionModel data, weight_informationEntity model, string modelId)
        {
            var cdb = db.BeginTrans();
            ActionResult res = new ActionResult();
            res.Code = ResultCode.Failed;
            try
            {
                var result1 = Instance.UpdateDeductionTrans(data);
                if (result1.Code == ResultCode.Success)
                {
                    // cdb is passed so the weight record is written in the same outer transaction.
                    // Save must return a positive value for the result to be Success.
                    var result2 = weight_informationBLL.Instance.Save(model, modelId, cdb);
                    res.Code = result2 > 0 ? ResultCode.Success : ResultCode.Failed;
                }
                if (res.Code == ResultCode.Success) cdb.Commit(); else cdb.Rollback();
            }
            catch (Exception ex)
            {
                LogHelper.Error("UpdateDeductionTransWithModel", ex.Message);
                cdb.Rollback();
            }

            return res;
        }

        public ActionResult UpdateDeductionTransWithDic(CustDeductionModel data, Dictionary<string, object> valDic)
        {
            var cdb = db.BeginTrans();
            ActionResult res = new ActionResult();
            res.Code = ResultCode.Failed;
            try
            {
                var result1 = UpdateDeductionTrans(data);
                if (result1.Code == ResultCode.Success)
                {
                    // Same flow as UpdateDeductionTransWithModel, but the weight record comes as a
                    // dictionary of values saved through SaveDict.
                    var result2 = weight_informationBLL.Instance.SaveDict(valDic, cdb);
                    res.Code = result2 > 0 ? ResultCode.Success : ResultCode.Failed;
                }
                if (res.Code == ResultCode.Success) cdb.Commit(); else cdb.Rollback();
            }
            catch (Exception ex)
            {
                LogHelper.Error("UpdateDeductionTransWithModel", ex.Message);
                cdb.Rollback();
            }

            return res;
        }

        /// <summary>
        /// custName is passed as the parameter argument to both statements.
        /// </summary>
        public ActionResult UpdateDeductionTransWith2Sql(string custName, string updateDeductionSql, string updateRechangeInfoHisSql)
        {
            var cdb = db.BeginTrans();
            ActionResult res = new ActionResult();
            res.Code = ResultCode.Failed;
            try
            {
                // Both statements must change at least one row; if either changes none the result
                // is Failed and both statements are rolled back.
                var result1 = Instance.Execute(updateDeductionSql, custName);
                var result2 = cdb.Execute(updateRechangeInfoHisSql, custName);
                res.Code = result1 > 0 && result2 > 0 ? ResultCode.Success : ResultCode.Failed;
                if (res.Code == ResultCode.Success) cdb.Commit(); else cdb.Rollback();
            }
            catch (Exception ex)
            {
                LogHelper.Error("UpdateDeductionTransWith2Sql", ex.Message);
                cdb.Rollback();
            }

            return res;
        }

        public ActionResult<T_ConsigneeDeductionRecordEntity> UpdateDeductionTrans(CustDeductionModel data)
        {
            var res = new ActionResult<T_ConsigneeDeductionRecordEntity>();
            // With the feature off, the result is Success with Data null, so the wrapping methods
            // go on to their second write.
            if (!opt.HasDeductionTable)
            {
                LogHelper.Trace($"不启用客户扣款功能，SQL未更新，获得的数据：{data.ToJson()}，成功返回");
                return new ActionResult<T_ConsigneeDeductionRecordEntity>()
                {
                    Code = ResultCode.Success,
                };
            }

            try
            {
                // An unknown customer name fails before any transaction is opened.
                var customer = _presetInfoBLL.GetCustInfoByName(data.CustName);
                if (customer == null)
                {
                    return new ActionResult<T_ConsigneeDeductionRecordEntity>()
                    {
                        Code = ResultCode.Error_Customer_NotExist,
                        Msg = $"客户信息表中不存在：{data.CustName}",
                    };
                }

                decimal balance = 0M;    // 实际余额。注意：正代表客户欠款，负代表客户余额
                decimal creditAmount = 0M;
                decimal amountLimit = 0M;
                int decimals = 0;

                balance = RechangeInfoHisBLL.Instance.GetBalanceByCustNumber(customer.CustCode); // 获取上次余额
                creditAmount = customer.CreditAmount.StrToDecimal();    // 授信额
                // ReminderValue is parsed as an int and widened to decimal; in this method
                // amountLimit is only written to the log.
                amountLimit = customer.ReminderValue.StrToInt();
                decimals = customer.Decimals.StrToInt();  // 扣款小数显示位数。
                var paymentMode = customer.PaymentMode;   // 付款方式。
                // For example, with balance mode on, balance 10 and creditAmount 50 give remaining
                // -40. With it off, only a negative creditAmount changes the value: -20 adds 20.
                decimal remaining = balance;

                if (opt.EnableBalanceReminder)
                {
                    remaining -= creditAmount;
                    LogHelper.Trace($"启用了余量模式，现有余额 {creditAmount} 吨，当前报警限额 {amountLimit} 吨。");
                }
                else if (creditAmount < 0)
                {
                    LogHelper.Trace($"不启用余量模式，现有余额 {creditAmount} 吨。");
                    remaining += Math.Abs(creditAmount);
                }

                if (customer.CheckAdvancePayment())
                {
                    // For the same customer, only the increase is checked: remaining 5, Amount 30,
                    // OldAmount 28 needs 2 and passes. For a new customer, the whole Amount must
                    // fit.
                    if ((data.CustName == data.OldCustName && remaining < data.Amount - data.OldAmount)     // 前后客户相同
                        || (data.CustName != data.OldCustName && remaining < data.Amount))                  // 前后客户不同，检查当前客户是否满足
                    {
                        // 需求：【手工及时出厂可超额出厂】允许手工出厂时超额
                        if (opt.ManualDeductNoLimit && data.IsManuWeighing)
                        {
                            LogHelper.Trace($"客户 {data.CustName} 现余额{remaining}吨。【手工及时出厂可超额出厂√】此次扣款不再判断余额是否充足。");
                        }
                        else
                        {
                            // This failure also returns before any record is written.
                            return new ActionResult<T_ConsigneeDeductionRecordEntity>()
                            {
                                Code = ResultCode.Failed,
                                Msg = $"客户 {data.CustName} 的余额无法满足当前扣款数。相关功能：【手工及时出厂可超额出厂Χ】",
                            };
                        }
                    }


                }

                // This inner transaction nests in the one opened by a wrapping method, if there is
                // one.
                var trans = db.BeginTrans();
                try
                {
                    // 如果客户名发生了变化，需要恢复原客户扣款记录
                    if (data.CustName != data.OldCustName)
                    {
                        var customer_orig = _presetInfoBLL.GetCustInfoByName(data.OldCustName);    // 原客户信息
                        // If the old customer is not found or does not pay in advance, no refund
                        // record is written.
                        if (customer_orig != null && customer_orig.CheckAdvancePayment())
                        {
                            var balance_orig = RechangeInfoHisBLL.Instance.GetBalanceByCustNumber(customer_orig.CustCode); // 原客户余额
                            // The refund passes OldAmount as a positive change, so its
                            // CurrentAmount is balance_orig plus OldAmount.
                            CreateDeduction(data.SerialNumber
                                , customer_orig
                                , balance_orig
                                , data.OldAmount
                                , "退款”客户变更“",
                                data.ActionUser,
                                trans);
                        }

                        if (customer.CheckAdvancePayment())
                        {
                            // The new customer is charged the full Amount as a negative change
                            // against the balance read earlier.
                            var rec = CreateDeduction(data.SerialNumber, customer, balance, -data.Amount, (data.Description ?? "扣款_客户名检验"), data.ActionUser, trans);
                            res.Data = rec;
                        }
                    }
                    else if (customer.CheckAdvancePayment())
                    {
                        // This lookup only writes a debug log entry and does not change the flow.
                        if (Get(x => x.SerialNumber == data.SerialNumber && x.CustName == customer.CustName && x.Description == "原始重量") == null)
                        {
                            LogHelper.Debug("当前流水号res.Data.CustName=");
                        }
                        // 与上次客户名相同，但是数量修改过时
                        var diffAmount = data.Amount - data.OldAmount;  // 退款的话，此值为负
                        T_ConsigneeDeductionRecordEntity rec = null;
                        // Both branches pass -diffAmount; only the default description differs.
                        // With Amount 30 and OldAmount 25, the change is -5. A zero difference
                        // still writes a record with change 0 through the else branch.
                        if (diffAmount > 0)
                            rec = CreateDeduction(data.SerialNumber, customer, balance, -diffAmount, (data.Description ?? "数量修改磅单-退"), data.ActionUser, trans);
                        else
                            rec = CreateDeduction(data.SerialNumber, customer, balance, -diffAmount, (data.Description ?? "数量修改磅单-扣"), data.ActionUser, trans);

                        res.Data = rec;
                    }
                    // Success is also returned when the customer does not pay in advance; then no
                    // record is written and Data stays null.
                    res.Code = ResultCode.Success;
                    res.Msg = "未知对客户余额的修改情况，本次处理未知。";
                    trans.Commit();
                }
                catch (Exception ex)
                {
                    LogHelper.Error("异常", ex);
                    res.Code = ResultCode.Failed;
                    res.Msg = "Exception_" + ex.Message;
                    trans.Rollback();
                }
                // This returns after the inner commit or rollback. The outer catch handles
                // exceptions from the lookups made before the transaction.
                return res;
            }
            catch (Exception ex)
            {
                LogHelper.Error("异常", ex);
                db.Rollback();
            }
            return res;
        }

        /// <summary>
        /// CurrentAmount is balance plus changeAmount; for example, balance 100 and change -30 give
        /// 70. Without trans, the row is inserted directly through db; otherwise it joins the
        /// caller's transaction. Each record gets a new GUID in F_HisId and starts with IsUpload
        /// false. The returned entity is the object that was inserted.
        /// </summary>
        public T_ConsigneeDeductionRecordEntity CreateDeduction(string serialNumber, CustInfoModel customer
            , decimal balance, decimal changeAmount, string desc, string createUser, DbContext trans = null)
        {
            var rec = new T_ConsigneeDeductionRecordEntity()
            {
                ChangeAmount = changeAmount,
                CreateDate = DateTime.Now,
                CurrentAmount = balance + changeAmount,
                CustName = customer.CustName,
                CustNumber = customer.CustCode,
                Description = desc,
                IsUpload = false,
                SerialNumber = serialNumber,
                CreateUser = createUser,
                F_HisId = Guid.NewGuid().ToString(),
            };

            if (trans == null)
            {
                db.Insert(rec);
            }
            else
            {
                trans.Insert(rec);
            }

            return rec;
        }
    }
}
