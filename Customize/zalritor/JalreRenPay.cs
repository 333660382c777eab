/*
 * Cancels the leaving step for a completed weighing ticket until payments cover its money, with an
 * option that lets manually weighed tickets through. BeforeSaving records the serial number of a
 * ticket saved without automatic weighing. BeforeLeaving skips the check for that number when
 * IgnoreManualWeighing is on, and otherwise sets Cancel for a complete ticket that IsPaid reports
 * as unpaid. One shared Instance holds this state.
 */
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using System;
using Weighing.Comm;
using System.Linq;
using System.Windows.Forms;

namespace Customize.zalritor
{
    [CustomizeKey("E5A0900D-E5A0-4917-9622-572B6B280939", "卓成自助机付款")]
    public class JalreRenPay : Customizer
    {
        /// <summary>
        /// 付款成功标志
        /// </summary>
        public const int PAY_SUCCESS = 2;

        public static readonly JalreRenPay Instance = new JalreRenPay();

        /// <summary>
        /// Set in BeforeSaving to the serial number of a manually weighed ticket (null after an
        /// automatic save) and read in BeforeLeaving, so only that ticket skips the payment check.
        /// </summary>
        private string manualWeighingSn;

        private readonly weight_informationBLL weight = weight_informationBLL.Instance;
        private readonly WeightPaymentBLL paymentBLL = WeightPaymentBLL.Instance;

        /// <summary>
        /// 是否忽略手动称重
        /// </summary>
        [Option("JalreRenPay_IgnoreManualWeighing")]
        public bool IgnoreManualWeighing { get => _IgnoreManualWeighing; set => _IgnoreManualWeighing = value; }
        private bool _IgnoreManualWeighing = true;

        private JalreRenPay()
        {
            // The constructor is private, so this runs once, when the single Instance is created.
            IMain.IsGateOpenDelay = true;
        }

        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            try
            {
                manualWeighingSn = IMain.IsAutoWeighing ? null : args.SN;
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            // Returns null on every path, so this hook only records state.
            return null;
        }

        /// <summary>
        /// 离开前查询单据是否已支付
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public override CustomizeResponse BeforeLeaving(string sn)
        {
            var response = new SavedResponse();
            try
            {
                var model = weight.GetModelByNo(sn);
                //如果不是等待结束则跳过
                if (sn == manualWeighingSn && IgnoreManualWeighing)
                {
                    // A new SavedResponse is returned here with Cancel false, and no payment
                    // lookup is made.
                    response.Cancel = false;
                    return response;
                }
                // Only finished tickets (second weighing saved) are checked. A missing ticket or any other status
                // falls through and is not blocked.
                if (model?.data_status == weight_statusEnum.complete)
                {
                    var flag = IsPaid(sn);
                    response.Cancel = !flag;
                    if (!flag)
                    {
                        // For an unpaid ticket, the LED, voice and notify texts are cleared to
                        // empty.
                        response.Led = response.Voice = response.Notify = string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception leaves the response as it was built so far. If the exception is
                // thrown before Cancel is set, the default SavedResponse is returned.
                LogHelper.Error("zalritor，离开前查询单据是否已支付出错：" + ex.Message);
            }
            return response;
        }

        public override void Reset()
        {
            // manualWeighingSn is not cleared here, so it stays set until the next BeforeSaving.
            base.Reset();
        }

        /// <summary>
        /// 是否支付
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        private bool IsPaid(string sn)
        {
            var flag = false;

            try
            {
                var weightModel = weight.GetModelByNo(sn);

                if (weightModel != null)
                {
                    var payments = paymentBLL.GetPaymentBySn(sn);

                    // A null or empty payment list leaves flag false. A ticket with no payment
                    // records therefore counts as unpaid, even when its money is zero.
                    if (payments != null && payments.Count() > 0)
                    {
                        var perpayment = payments?.Where(q => q.pay_status == PAY_SUCCESS)?.Sum(q => q.perpayment);
                        // With payments of 50 at status 2 and 30 at another status, and money 60,
                        // the sum is 50, which is below 60, so the ticket is unpaid. A sum exactly
                        // equal to money counts as paid.
                        flag = perpayment >= weightModel.money;
                    }
                }
                else LogHelper.Customize("zalritor，未查询到对应称重单据：" + sn);
            }
            catch (Exception ex)
            {
                // Any lookup error is logged and the ticket counts as unpaid.
                LogHelper.Error("zalritor，查询单据是否已支付出错：" + ex.Message);
            }
            return flag;
        }
    }
}
