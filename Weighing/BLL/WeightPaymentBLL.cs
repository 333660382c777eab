/*
 * Records and runs barcode payments for weighing serial numbers against the WoSaiPayUtil payment
 * service. CodePayment first calls CreatePaymentRecord, which calls FindWhenNeedCreateNew to
 * either build a new record or reuse the stored record for the same serial number, and then saves
 * or updates it. Pay then calls CallPay to send the amount and the scanned dynamic id, and stores
 * the mapped status through UpdatePayment. QueryPaymentStatus maps a later status lookup onto the
 * same PaymentStatusEnum values. Callers reach the class only through the shared Instance
 * singleton.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Weighing.BLL.Payment;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class WeightPaymentBLL : DataDB<WeightPaymentEntity>
    {
        /// <summary>
        /// The constructor is private, so the only instance is the static Instance below.
        /// </summary>
        private WeightPaymentBLL()
        {
        }

        public static readonly WeightPaymentBLL Instance = new WeightPaymentBLL();

        /// <summary>
        /// 条码付款：因为有了dynamic_id，当订单号是同一个时，是不生成二维码的，直接刷条码的
        /// 目前借用磅单的表，后续创建新的表完善业务
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public ActionResult<WeightPaymentEntity> CodePayment(WeightPaymentModel model)
        {
            ActionResult<WeightPaymentEntity> result = new ActionResult<WeightPaymentEntity>();
            try
            {
                // model.price is stored as PayBusinessPrice and model.amount as PayBusinessAmount,
                // which is the amount that is actually charged.
                var ret = CreatePaymentRecord(model.serial_number, model.price.ToDecimal(), model.weight.ToDecimal(), model.amount.ToDecimal());

                // When opt.MqttPaymentStatus is set, the record is still saved but no charge is
                // sent, and the default result is returned.
                if (!opt.MqttPaymentStatus)
                {
                    result = Pay(ret, model.paymentCode);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("Payment Error", ex);
                result.Code = ResultCode.Exception;
                result.Msg = ex.Message;
            }
            return result;
        }

        public PaymentStatusEnum QueryPaymentStatus(string paymentSerialNumber)
        {
            // The reply is logged in full before it is read, so the raw fields remain available in
            // the debug log.
            JObject rJo = WoSaiPayUtil.Query(opt.PaymentApiSecret, opt.PaymentApiSN, string.Empty, paymentSerialNumber, string.Empty);
            LogHelper.Debug($"查询支付Response:{Json.ToJson(rJo, "yyyy-MM-dd HH:mm:ss")}");
            var paymentStatus = PaymentStatusEnum.Unknown;
            var errCode = rJo["err_code"]?.ToString();
            // Any err_code other than SUCCESS counts as Failure. With SUCCESS, only the listed
            // result statuses are decided, and any other status or a missing result stays Unknown.
            if (errCode == "SUCCESS")
            {
                var result = rJo["result"];
                if (result != null)
                {
                    var status = result["status"]?.ToString();
                    if (status == "SUCCESS")
                        paymentStatus = PaymentStatusEnum.Success;
                    else if (status == "EXCEPTION_FAILURE" || status == "FAILURE" || status == "REVOKED" || status == "CLOSED")
                        paymentStatus = PaymentStatusEnum.Failure;
                }
            }
            else
                paymentStatus = PaymentStatusEnum.Failure;

            return paymentStatus;
        }

        /// <summary>
        /// Code is Success whenever the call finishes without an exception, so callers must read
        /// Data.PaidStatus for the real outcome, which may be Unknown or Failure.
        /// </summary>
        private ActionResult<WeightPaymentEntity> Pay(WeightPaymentEntity ret, string dynamicId)
        {
            ActionResult<WeightPaymentEntity> result = new ActionResult<WeightPaymentEntity>();
            try
            {
                var payStatus = CallPay(ret, dynamicId);
                // The enum value is cast and stored as the int column, so PaidStatus codes follow
                // PaymentStatusEnum.
                ret.PaidStatus = (int)payStatus;
                //修改付款状态
                UpdatePayment(ret);

                result.Code = ResultCode.Success;
                result.Msg = "付款成功";
                result.Data = ret;
            }
            catch (Exception ex)
            {
                LogHelper.Error("Payment Error", ex);
                result.Code = ResultCode.Exception;
                result.Msg = ex.Message;
            }
            return result;
        }

        private PaymentStatusEnum CallPay(WeightPaymentEntity paySerialNumber, string dynamicId)
        {
            const int bBPrice = 100;
            //PayBusinessAmount单位是元，参数total_amount是分
            var tAmount = (paySerialNumber.PayBusinessAmount * bBPrice).ToInt32();
            // A total below one fen, such as a zero amount, is raised to 1 so the request always
            // carries a positive amount.
            if (tAmount < 1)
                tAmount = 1;
            var request = new PayRequest
            {
                terminal_key = opt.PaymentApiSecret,
                terminal_sn = opt.PaymentApiSN,
                client_sn = paySerialNumber.paySerialNumber,
                total_amount = tAmount.ToString(),
                dynamic_id = dynamicId,
                subject = "磅单支付",
                _operator = "InterfaceMan",
                payWay = PayWay.Default,
                description = string.Empty,
                notify_url = string.Empty
            };
            var rJo = WoSaiPayUtil.Pay(request.terminal_key, request.terminal_sn, request.client_sn, request.total_amount, request.dynamic_id, request.subject, request._operator, request.payWay.GetValue(), request.description, request.notify_url);

            string errCode = rJo["err_code"].ToString();
            // USERPAYING means the payment has not been settled yet, so it stays Unknown rather
            // than Failure, and the result can be checked later with QueryPaymentStatus.
            if (errCode == "USERPAYING")
                return PaymentStatusEnum.Unknown;
            else if (errCode == "SYSTEMERROR" || errCode == "FAIL")
                return PaymentStatusEnum.Failure;
            else
            {
                var result = rJo["result"];
                if (result != null && result.HasValues)
                {
                    string status = result["status"].ToString();
                    //NONE:直接进入结果查询循环状态
                    if (status == "SUCCESS")
                        return PaymentStatusEnum.Success;
                    else if (status == "EXCEPTION_FAILURE" || status == "FAILURE" || status == "REVOKED" || status == "CLOSED")
                        return PaymentStatusEnum.Failure;
                }
            }
            // Any reply that none of the branches above matches, such as a status of NONE or an
            // empty result, ends here as Unknown.
            return PaymentStatusEnum.Unknown;
        }

        private void UpdatePayment(WeightPaymentEntity item)
        {
            // Only PaidStatus and a fresh OperateDate are written, and the other columns of the
            // record are left as CreatePaymentRecord stored them.
            var setColDic = new Dictionary<string, object>
            {
                {"PaidStatus",item.PaidStatus },
                {"OperateDate",DateTime.Now }
            };
            Update(setColDic, it => it.Serial_Number == item.Serial_Number);
        }

        /// <summary>
        /// 通过条码获取付款记录
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public IEnumerable<WeightPaymentEntity> GetPaymentBySn(string sn)
        {
            // The method returns null, not an empty list, when sn is blank or when the query
            // throws; the exception is logged.
            List<WeightPaymentEntity> ret = null;
            try
            {
                if (!string.IsNullOrWhiteSpace(sn))
                    ret = GetList(it => it.Serial_Number == sn);
            }
            catch (Exception ex)
            {
                LogHelper.Error("查询通过称重号错误：" + ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// 创建申请了付款的记录
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="amount"></param>
        private WeightPaymentEntity CreatePaymentRecord(string sn, decimal amount, decimal weight, decimal totalPrice)
        {
            var find = FindWhenNeedCreateNew(sn, amount, weight, totalPrice, out bool bNewRecord);
            if (bNewRecord)
            {
                // A new record is inserted under its generated Id, and a save count of zero
                // becomes an exception that CodePayment turns into an Exception result.
                if (Save(find, find.Id) > 0)
                    return find;
                else
                    throw new Exception("存储支付记录错误");
            }
            else
            {
                find.PayBusinessPrice = amount;
                find.Weight = weight;
                find.PayBusinessAmount = totalPrice;
                // The new paySerialNumber, the reset PaidStatus and the current amounts all
                // overwrite the stored row, which is matched by Serial_Number.
                var colDic = new Dictionary<string, object>
                {
                    { "paySerialNumber",find.paySerialNumber},
                    {"OperateDate",find.OperateDate },
                    {"PaidStatus",find.PaidStatus },
                    {"PayBusinessPrice",find.PayBusinessPrice},
                    {"Weight",find.Weight },
                    {"PayBusinessAmount",find.PayBusinessAmount }
                };
                Update(colDic, it => it.Serial_Number == find.Serial_Number);
                return find;
            }
        }

        /// <summary>
        /// 查询获取对称付款的称重记录
        /// </summary>
        /// <param name="sn"></param>
        /// <param name="amount"></param>
        /// <param name="bNewRecord"></param>
        /// <returns></returns>
        private WeightPaymentEntity FindWhenNeedCreateNew(string sn, decimal amount, decimal weight, decimal totalPrice, out bool bNewRecord)
        {
            // Serial_Number is the lookup key, so repeated payments for one weighing reuse a
            // single row.
            var recordExisted = Get(it => it.Serial_Number == sn);
            if (recordExisted == null)
            {
                recordExisted = new WeightPaymentEntity();
                recordExisted.Id = Guid.NewGuid().ToString("N");
                recordExisted.Serial_Number = sn;
                recordExisted.PayBusinessPrice = amount;
                recordExisted.Weight = weight;
                recordExisted.PayBusinessAmount = totalPrice;
                //暂时用当作业务号
                recordExisted.PaymentType = "payware";
                recordExisted.OperateDate = DateTime.Now;
                recordExisted.PaidStatus = 0;
                // Id and paySerialNumber are separate GUIDs. Id stays fixed for the row, while
                // paySerialNumber is replaced on every attempt.
                recordExisted.paySerialNumber = Guid.NewGuid().ToString("N");
                bNewRecord = true;
            }
            else
            {
                //同订单号刷新时间就行
                recordExisted.OperateDate = DateTime.Now;
                // Each new attempt resets the status to 0 before the charge is made, so a status
                // from an earlier attempt is not carried over.
                recordExisted.PaidStatus = 0;
                recordExisted.paySerialNumber = Guid.NewGuid().ToString("N");
                bNewRecord = false;
            }
            return recordExisted;
        }
    }
}
