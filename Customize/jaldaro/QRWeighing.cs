/*
 * Guards each qualifying save by net weight. BeforeSaving cancels a save whose net weight lies
 * outside MinWeight..MaxWeight, sets a voice and a notice, and records the serial number in
 * ErrorSN with IsNetError raised. That pair stays on the singleton until Reset, which calls
 * ObsoleteErrorWeighing to void the recorded record when AutoObsoleteInvalidWeight is on, and then
 * clears both. AfterSaved reads the saved record back: after a gross weight it marks the vehicle's
 * QR code as used, and after a tare weight it can reset the screen one second later on a
 * background task. A toolbar button opens the QR code list window.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.jaldaro
{
    /// <summary>
    /// 扫码称重：净重超出允许范围时取消保存并提示，保存毛重后记录二维码使用
    /// </summary>
    [CustomizeKey("BC513476-6132-4E26-89DF-A82D62B500B7", "曲靖磷铁扫码称重")]
    public class QRWeighing : Customizer
    {
        /// <summary>
        /// The constructor is private so every caller shares Instance, and the button's click
        /// handler is attached once on that single object.
        /// </summary>
        private QRWeighing() { this.QRCodeButton.Click += this.QRCodeButton_Click; }
        public static readonly QRWeighing Instance = new QRWeighing();

        #region 辅助方法

        /// <summary>
        /// Read once when the singleton is built; if no bridge is enabled it stays null, and the
        /// notices in BeforeSaving then show no unit after the number.
        /// </summary>
        private readonly string Unit = Weighing.BLL.WeighbridgeSettingBLL.Instance.FirstEnableBridge?.unit;
        /// <summary>
        /// Set by BeforeSaving when a save is cancelled for weight, together with ErrorSN; both are
        /// cleared in the finally block of ObsoleteErrorWeighing.
        /// </summary>
        private bool _IsNetError = false;
        private string _ErrorSN = null;
        /// <summary>
        /// 净重读取异常标记
        /// </summary>
        public bool IsNetError { get => _IsNetError; set => _IsNetError = value; }
        /// <summary>
        /// 净重获取异常业务流水号
        /// </summary>
        public string ErrorSN { get => _ErrorSN; set => _ErrorSN = value; }
        private QRCodeBLL QRBLL { get => QRCodeBLL.Instance; }
        private Button QRCodeButton { get; set; } = new Button() { Text = "扫码记录" };
        /// <summary>
        /// Each read builds a new array, but it always holds the same button, so the click handler
        /// stays attached.
        /// </summary>
        public override IEnumerable<Button> Buttons => new Button[] { QRCodeButton };

        #endregion


        #region 获取配置项

        /// <summary>
        /// Each Option key names the stored setting loaded into the property it marks, and the
        /// initial values apply when none is stored; here, true makes a completed tare save
        /// schedule DelayedReset.
        /// </summary>
        bool _ResetAfterFirstWeigh { get; set; } = true;
        [Option("QRWeigh_ResetAfterFirstWeigh")]
        public bool ResetAfterFirstWeigh
        {
            get => _ResetAfterFirstWeigh;
            set => _ResetAfterFirstWeigh = value;
        }

        /// <summary>
        /// When true, Reset voids the record whose save was cancelled for weight; when false,
        /// ErrorSN is still cleared, but nothing is voided.
        /// </summary>
        bool _AutoObsoleteInvalidWeight { get; set; } = true;
        [Option("QRWeigh_AutoObsoleteInvalidWeight")]
        public bool AutoObsoleteInvalidWeight
        {
            get => _AutoObsoleteInvalidWeight;
            set => _AutoObsoleteInvalidWeight = value;
        }


        /// <summary>
        /// StdWeight only sets the deviation reported to the user; accepting or rejecting a weight
        /// uses MinWeight and MaxWeight alone.
        /// </summary>
        double _stdWeight { get; set; } = 400;
        /// <summary>
        /// 标准净重
        /// </summary>
        [Option("QRWeigh_StdWeight")]
        public double StdWeight
        {
            get => _stdWeight;
            set => _stdWeight = value;
        }

        /// <summary>
        /// The bounds are inclusive: with the defaults 397 and 403, a net weight of 403 passes and
        /// 403.01 is rejected.
        /// </summary>
        double _minWeight { get; set; } = 397;
        /// <summary>
        /// 允许最小净重
        /// </summary>
        [Option("QRWeigh_MinWeight")]
        public double MinWeight
        {
            get => _minWeight;
            set => _minWeight = value;
        }

        double _maxWeight { get; set; } = 403;
        /// <summary>
        /// 允许最大净重
        /// </summary>
        [Option("QRWeigh_MaxWeight")]
        public double MaxWeight
        {
            get => _maxWeight;
            set => _maxWeight = value;
        }


        int _validHours { get; set; } = 72;
        /// <summary>
        /// 获取计划有效小时数，超过该时间，扫码到期，无法使用
        /// </summary>
        [Option("QRWeigh_ExpireHours")]
        public int PlanExpireHours
        {
            get => _validHours;
            set => _validHours = value;
        }

        string _TipQRCodeNotExists { get; set; } = "无效业务卡";
        /// <summary>
        /// 业务卡不存在提示
        /// </summary>
        [Option("QRWeigh_TipQRNotExists")]
        public string TipQRCodeNotExists
        {
            get => _TipQRCodeNotExists;
            set => _TipQRCodeNotExists = value;
        }

        string _TipQRCodeIsUsed { get; set; } = "业务卡已使用";
        /// <summary>
        ///  业务卡已使用提示
        /// </summary>
        [Option("QRWeigh_TipQRCodeIsUsed")]
        public string TipQRCodeIsUsed
        {
            get => _TipQRCodeIsUsed;
            set => _TipQRCodeIsUsed = value;
        }


        string _TipQRCodeExpired { get; set; } = "业务卡已过期";
        /// <summary>
        /// 业务卡已过期提示
        /// </summary>
        [Option("QRWeigh_TipQRCodeExpired")]
        public string TipQRCodeExpired
        {
            get => _TipQRCodeExpired;
            set => _TipQRCodeExpired = value;
        }



        /// <summary>
        /// In the net-weight tips, {err_weight} and {net_weight} are replaced by the deviation and
        /// the weight read from the form.
        /// </summary>
        string _TipNetWeightShort { get; set; } = "净重不足";
        /// <summary>
        /// 净重不足提示
        /// </summary>
        [Option("QRWeigh_TipNetWeightShort")]
        public string TipNetWeightShort
        {
            get => _TipNetWeightShort;
            set => _TipNetWeightShort = value;
        }



        string _TipNetWeightOver { get; set; } = "净重超量";
        /// <summary>
        /// 净重超量提示
        /// </summary>
        [Option("QRWeigh_TipNetWeightOver")]
        public string TipNetWeightOver
        {
            get => _TipNetWeightOver;
            set => _TipNetWeightOver = value;
        }
        #endregion


        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            CustomizeResponse res = new CustomizeResponse();
            // The flag is cleared on every call so a new save starts unflagged; ErrorSN keeps its
            // value until it is overwritten or cleared.
            IsNetError = false;
            string serialNumber = args.SN;

            // The range check runs when this save is not a first weighing, or when it is a
            // one-time weighing; any other first weighing passes without a check.
            bool isFirstOrOneTime = !args.IsFirst || args.IsOneTime;
            string card_num = IMain.GetFieldText(ProjectCommon.FieldNames.WSR_CARD_NO);
            // The net weight comes from the form field rather than from args, so it is the value
            // shown on screen at save time.
            double weight = IMain.GetFieldText(ProjectCommon.FieldNames.NET_WEIGHT).ToDouble();
            if (isFirstOrOneTime)
            {
                // Example with the defaults: a net of 405 exceeds 403, giving err_weight = |405 −
                // 400| = 5 and the over-weight tip; a net of 395 is under 397, also gives 5, and
                // takes the short-weight branch.
                if (weight > MaxWeight || weight < MinWeight)
                {
                    double err_weight = Math.Round(Math.Abs(weight - StdWeight), 2);
                    if (weight > MaxWeight)
                    {
                        // With the null-conditional, a null TipNetWeightOver makes the whole chain
                        // null, so Voice ends up null.
                        string voice = TipNetWeightOver?.Replace("{err_weight}", err_weight.ToString()).Replace("{net_weight}", weight.ToString());
                        res.Voice = voice;
                        res.Notify = string.Format("您超其{0}{1}，极度不易！！！", err_weight, Unit);
                        res.Cancel = true;
                    }
                    else
                    {
                        string voice = TipNetWeightShort?.Replace("{err_weight}", err_weight.ToString()).Replace("{net_weight}", weight.ToString());
                        res.Voice = voice;
                        res.Notify = string.Format("客官，请走了{0}{1}，保证质量！！！", err_weight, Unit);
                        res.Cancel = true;
                    }

                
                    // Keeping the serial number lets the next Reset void this record.
                    IsNetError = true;
                    ErrorSN = serialNumber;
                }
            }

            return res;
        }

        /// <summary>
        /// Always returns null, since the work is done through side effects; if the record is
        /// missing, the status is null and neither branch runs.
        /// </summary>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            SavedResponse res = null;
            try
            {
                weight_informationEntity entity = weight_informationBLL.Instance.GetModelByNo(serialNumber);
                string dataStatus = entity?.data_status;
                if (dataStatus == ProjectCommon.DataSaveStatus.SAVE_GROSS_DONE)
                {
                    // Passes the plate number, the gross weighman and the serial number; the
                    // returned count is only logged.
                    int num = QRBLL.SetQRCodeUsed(entity.car_number, entity.gross_weighman, serialNumber);
                    LogHelper.Customize($"二维码使用计数：{num}");
                }
                else if (dataStatus == ProjectCommon.DataSaveStatus.SAVE_TARE_DONE && ResetAfterFirstWeigh)
                {
                    //皮重称量后，延时重置界面
                    Task.Run(DelayedReset);
                }
            }
            catch (Exception ex)
            {
                // Any failure in the lookup or in QR marking is logged here, and the method still
                // returns null.
                Weighing.LogHelper.Error("Customize-曲靖磷铁扫码称重, 保存后二维码计数失败" + ex.Message);
            }
            return res;
        }

        /// <summary>
        /// base.Reset runs first, so any flagged record is voided after the screen has been reset.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            ObsoleteErrorWeighing();
        }


        /// <summary>
        /// Errors while opening the form are logged and do not reach the caller.
        /// </summary>
        private void QRCodeButton_Click(object sender, EventArgs e)
        {
            try
            {
                FormHelper.Open<FrmQRCodeList>();
            }
            catch (Exception ex) 
            {
                LogHelper.Error("曲靖磷铁扫码称重打开手动输入二维码录入窗体异常:" + ex.Message);
            }
        }

        private void ObsoleteErrorWeighing()
        {
            try
            {
                // All three conditions must hold; ErrorSN is set to empty after every clear, and
                // that empty value fails the whitespace check.
                if (AutoObsoleteInvalidWeight && IsNetError && !string.IsNullOrWhiteSpace(ErrorSN))
                {
                    int r = weight_informationBLL.Instance.ObsoleteUndone(ErrorSN, "判定为磅称重量获取异常");
                    if (r > 0)
                    {
                        LogHelper.Customize($"曲靖磷铁扫码称重重称后-作废业务单。 serialNumber={ErrorSN}");
                    }
                    else
                    {
                        LogHelper.Customize($"曲靖磷铁扫码称重重称后-作废失败。已保存的数据可能无法作废。 serialNumber={ErrorSN}");
                    }
                }
            }
            catch(Exception e) 
            { 
                LogHelper.Error("曲靖磷铁扫码称重-自动作废上次异常业务单异常" + e.Message); 
            }
            finally
            {
                // The flag and the number are cleared whether voiding succeeded, failed or threw,
                // so a cancelled save is voided at most once.
                this.IsNetError = false;
                this.ErrorSN = string.Empty;
            }
        }

        private void DelayedReset()
        {
            // Runs on a thread-pool task started by AfterSaved, so the one-second wait does not
            // hold up the save; if IMain is null, nothing is reset.
            Thread.Sleep(1000);
            IMain?.Reset();
        }
    }

}
