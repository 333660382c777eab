/*
 * Host hooks that tie weighing records to orders. The constructor registers OrderSelectClick as
 * the order picker; the picker copies the chosen order's serial number, consignee, variety and
 * quantity into the data form. BeforeSaving uses those three fields to find the order, asks for
 * confirmation when the weight exceeds what remains, and for inbound saves writes the new
 * completed and remaining totals into the save dictionary. AfterSaved and AfterEdited reload the
 * saved record and mark its order finished (2) or open (1) from the remaining quantity. The three
 * OptionAttribute properties carry the settings edited by FormSetting.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;

using Newtonsoft.Json;

using Weighing;
using Weighing.Entity;

namespace Customize.alvenor
{
    /// <summary>
    /// alvenor - 集成订单系统的过磅系统
    /// </summary>
    [CustomizeKey("D4569DC0-38BD-4B4E-819F-D63CE08FDB6D", "alvenor")]
    public class GongDianJu : Customizer
    {
        /// <summary>
        /// Backing fields for the option properties; these values stay in effect until a setter is
        /// called.
        /// </summary>
        private bool isOrderRequired = false;
        private string digitFormat = "0.000";
        private int searchDays = 180;

        /// <summary>
        /// The constructor is private, so the static Instance is the only object, and it registers
        /// the order picker on creation.
        /// </summary>
        private GongDianJu ()
        {
            this.OrderSelectHandler = OrderSelectClick;
        }

        /// <summary>
        /// 单例
        /// </summary>
        public static readonly GongDianJu Instance = new GongDianJu();

        /// <summary>
        /// 是否一定要选择订单 - 通过OptionAttribute特性标识此选项需要写入到数据库中
        /// </summary>
        [OptionAttribute("GDJ_IsOrderRequired")]
        public bool IsOrderRequired { get { return isOrderRequired; } set { isOrderRequired = value; } }

        /// <summary>
        /// 数字格式 - 通过OptionAttribute特性标识此选项需要写入到数据库中
        /// </summary>
        [OptionAttribute("GDJ_DigitFormat")]
        public string DigitFormat { get { return digitFormat; } set { digitFormat = value; } }


        /// <summary>
        /// 保存SQL的订单查询视图时，需添加时间约束，按天数计算，此项设置着查询天数
        /// </summary>
        [OptionAttribute("GDJ_SearchDays")]
        public int SearchDays { get { return searchDays; } set { searchDays = value; } }

        /// <summary>
        /// 设置窗体
        /// </summary>
        public override Form SettingForm
        {
            get
            {
                return new FormSetting();
            }
        }


        /// <summary>
        /// 完成称重
        /// </summary>
        public override void AfterWeighing(double weight)
        {
            try
            {
                Object serial_number = IMain.GetFieldText("serial_number");
                Object consignee = IMain.GetFieldText("consignee");
                Object variety = IMain.GetFieldText("variety");
            }
            catch (Exception err)
            { LogHelper.Trace(err.Message); }
        }

        /// <summary>
        /// 保存前检查，单号必须存在于订单中，超过订单数量时需确认
        /// </summary>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            // Every branch below, the catch included, reports its outcome only by setting Cancel
            // and Notify on this one response.
            CustomizeResponse response = new CustomizeResponse();
            try
            {
                String serial_number = IMain.GetFieldText("serial_number");
                String consignee = IMain.GetFieldText("consignee");
                String variety = IMain.GetFieldText("variety");

                // True for an inbound (IN) save; only inbound saves add to the order totals, and
                // the overweight check differs by mode. The host's dictionary has no mode, which
                // counts as not inbound instead of throwing and skipping every check below.
                bool isInSaved = args.Dic.TryGetValue("weighingmode", out var mode) && mode?.ToString() == WeighingMode.IN.ToString();

                if (!string.IsNullOrWhiteSpace(serial_number))
                {
                    // GetOrderInfo returns null both when no row matches and when the query
                    // throws, since it logs the error itself, so a database failure also ends in
                    // the "number does not exist" branch.
                    var view = OrderBLL.Instance.GetOrderInfo(serial_number, consignee, variety);
                    if (view != null)
                    {
                        decimal mineSurplus = 0;
                        decimal mineQty;

                        object obj;
                        args.Dic.TryGetValue("mineweight", out obj);
                        // The weight being saved is taken from the host dictionary's mineweight
                        // entry.
                        mineQty = obj.ToDecimal();

                        //正在保存，则计算比较是否超出余额
                        mineSurplus = mineQty - view.surplus_quantity.GetValueOrDefault();

                        // Example: weight 120, remaining 100, order 500 gives mineSurplus 20,
                        // mineP 2000 and orderP 4, meaning the save is 4% of the order over what
                        // remains.
                        decimal mineP = mineSurplus * 100;
                        // If order_quantity is null the quotient is null and both comparisons
                        // below are false, so no prompt appears. If it is zero, decimal division
                        // throws, and the catch cancels the save.
                        decimal? orderP = mineP / view.order_quantity;

                        // An inbound save prompts only when strictly over. Other modes also prompt
                        // at exactly zero. Example: weight 100 with 100 remaining gives orderP 0,
                        // which prompts only when not inbound.
                        if (orderP > 0 || (!isInSaved && orderP >= 0))
                        {
                            var format = "数量已超过 {0}{2}您的订单已超过{1}%{2}要继续保存吗？";
                            var msg = string.Format(format, $"{mineSurplus}{this.IMain?.BridgeUnit}", orderP
                                , Environment.NewLine);
                            // Any answer other than Yes cancels the save.
                            var cancel = FormDialog.Show(IMain as Form, msg, "alvenor - 验证") != DialogResult.Yes;
                            response.Cancel = cancel;
                        }

                        // The totals come from the order as read before this save. Example:
                        // completed 300, remaining 100 and weight 120 store 420 and -20. A null
                        // total stays null.
                        if (isInSaved)
                        {
                            //入库时将完工数量和余额及时更新
                            args.Dic["completed_quantity"] = view.completed_quantity + mineQty;
                            args.Dic["surplus_quantity"] = view.surplus_quantity - mineQty;
                        }
                    }
                    else
                    {
                        response.Cancel = true;
                        response.Notify = "此单号在订单资料中不存在,请检查您输入的单号是否正确.";
                    }
                }
                else if (IsOrderRequired)
                {
                    // A blank order number blocks saving only when the option requires an order;
                    // otherwise the save goes ahead with no order checks.
                    response.Cancel = true;
                    response.Notify = "订单编号不能为空";
                }
            }
            catch (Exception err)
            {
                // Any exception cancels the save and shows its message to the user.
                LogHelper.Error(err.Message);
                response.Cancel = true;
                response.Notify = err.Message;
            }

            return response;
        }


        public override SavedResponse AfterSaved(string sn)
        {
            // Saving and editing share the same status update; the null return carries no extra
            // response.
            AfterEdited(sn);
            return null;
        }

        /// <summary>
        /// 编辑后
        /// </summary>
        public override void AfterEdited(string sn)
        {
            try
            {
                // The order is found again from the stored record's own serial, consignee and
                // variety, not from the form fields.
                var weight_information = Weighing.BLL.weight_informationBLL.Instance.GetModelByNo(sn);
                var order_serial = weight_information?.order_serial;
                if (!string.IsNullOrWhiteSpace(order_serial))
                {
                    order_infoEntity test = OrderBLL.Instance.GetOrderInfo(order_serial
                        , weight_information.consignee, weight_information.variety);
                    if (test != null)
                    {
                        // A remainder of zero or less marks the order as finished, status 2.
                        if (test.surplus_quantity <= 0) //完成数量大于等于订单数量
                        {
                            //更新完成状态
                            if (OrderBLL.Instance.SetStatus(test.KeyId, 2) > 0)
                            {
                                LogHelper.Customize("订单号" + order_serial + " " + weight_information.consignee
                                    + " " + weight_information.variety + " 已完成");
                            }
                        }
                        else
                        {
                            //还原完成状态 
                            if (test.status != 1)
                            {
                                // Status is written only when it differs from 1, which skips an
                                // update for an order already open. This is the path that reopens
                                // an order whose remainder rose above zero.
                                OrderBLL.Instance.SetStatus(test.KeyId, 1);
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            { LogHelper.Error(err.Message); }
        }


        /// <summary>
        /// 创建按钮列表
        /// </summary>
        public override IEnumerable<Button> Buttons
        {
            get
            {
                // Each read of this property builds a new button wired to open the order list.
                Button logout = new Button() { Text = "订单(&F)" };
                logout.Click += Bt_logOut_Click;
                return new Button[] { logout };
            }
        }

        private void Bt_logOut_Click(object sender, EventArgs e)
        {
            try
            {
                FormHelper.Open<FormOrders>(false);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// 订单选择
        /// </summary>
        public static void OrderSelectClick(object sender, EventArgs e)
        {
            try
            {
                // In selector mode the form returns the chosen row's key through KeyId when the
                // dialog ends with OK.
                using (FormOrders form = new FormOrders())
                {
                    form.IsSelector = true;
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        string key = form.KeyId;
                        // If sender is not a Control, the cast yields null and the call throws;
                        // the catch then shows the exception message.
                        IDataForm dataForm = ((sender as Control).FindForm() as IDataForm);
                        // The key is looked up in the view, and a blank key or a failed query
                        // gives null.
                        var view = OrderBLL.Instance.GetViewByKey(key);
                        if (view != null)
                        {
                            if (dataForm != null)
                            {
                                dataForm.SetFieldText("serial_number", view.serial_number);
                            }
                            if (dataForm != null)
                            {
                                dataForm.SetFieldText("consignee", view.consignee);
                            }
                            if (dataForm != null)
                            {
                                dataForm.SetFieldText("variety", view.variety);
                            }
                            if (dataForm != null)
                            {
                                dataForm.SetFieldText("order_quantity", view.order_quantity);
                            }
                        }
                        else
                        {
                            // This message appears for any null view from GetViewByKey, including
                            // a logged query error.
                            MessageBox.Show("网络超时,建议稍后再试.");
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }
    }
}
