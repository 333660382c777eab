/*
 * Adds a plate- and batch-driven order-matching step to the weighing workflow through a single
 * shared instance. CheckCarPlanHandler, AfterWeighing and BeforeSaving each look up valid orders
 * for the vehicle's plate, and FillOrderFields copies a uniquely matched order into the main form.
 * BeforeSaving also decides whether the save is cancelled, and it writes the matched order id and
 * the operator-chosen multi-weigh state into the save dictionary. AfterSaved then updates order
 * line status and inserts a follow-up weighing record. The multiWeighState field is set by the
 * 合过重状态 dialog and cleared by Reset, so BeforeSaving sees whatever the operator picked since the
 * last Reset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;

namespace Customize.dalrira
{
    /// <summary>
    /// 电池二厂
    /// </summary>
    [CustomizeKey("576E7EB7-ED8C-40B5-8906-FC87DDAB4247", "福建科达新能源")]
    public class XinNengYuan : Customizer
    {
        /// <summary>
        /// 单例模式实例对象
        /// </summary>
        public static readonly XinNengYuan Instance = new XinNengYuan();

        public string ApiGetWeightList => "DordadorXny_ApiGetWeightList";
        public string ApiOrder => "DordadorXny_ApiOrder";

        /// <summary>
        /// Holds the operator's multi-weigh choice. It is set only by MultiWeighButton_Click and
        /// returned to Unknown by Reset. BeforeSaving writes it into the record when it is not
        /// Unknown, and it blocks the second weighing of an outbound order while it is still
        /// Unknown.
        /// </summary>
        private MultiWeighState multiWeighState;
        /// <summary>
        /// Read once, in the constructor. Changing it later neither registers nor unregisters
        /// MesApiService.
        /// </summary>
        private bool apiServiceEnabled;

        private readonly Weighing.BLL.weight_informationBLL weightBll = Weighing.BLL.weight_informationBLL.Instance;
        private readonly MesOrderBLL orderBll = MesOrderBLL.Instance;

        /// <summary>
        /// Default of 24. The setter, and the constructor when the API service is enabled, copy it
        /// into MesApiService.
        /// </summary>
        private int orderLifespan = 24;
        /// <summary>
        /// A single button instance shared by every Buttons call. Its Enabled state is changed
        /// through Invoke, so its window handle must exist before Reset or BeforeSaving run.
        /// Otherwise Invoke throws and the surrounding catch only logs the error.
        /// </summary>
        private readonly Button multiWeighButton = new Button();

        private bool manualMultiWeighOnly = true;
        private bool resetToAutoWeigh = true;
        private bool queryCompletedOnly = true;

        private XinNengYuan()
        {
            // Attaches the click handler exactly once, because the constructor runs only for the
            // static Instance.
            FormInit();
            if (ApiServiceEnabled)
            {
                // The current option values are pushed to MesApiService here. After this point
                // only the OrderLifespan and QueryCompletedOnly setters keep them in sync.
                ApiHelper.Instance.RegisterApi(MesApiService.Instance);
                MesApiService.QueryCompletedOnly = QueryCompletedOnly;
                MesApiService.OrderLifespan = OrderLifespan;
            }
        }

        /// <summary>
        /// WMS系统缓存订单优先时长
        /// </summary>
        [Option("XnyOrderLifespan")]
        public int OrderLifespan
        {
            get => orderLifespan;
            set
            {
                orderLifespan = value;
                // Updates the static copy in MesApiService even when the API service was never
                // registered.
                MesApiService.OrderLifespan = value;
            }
        }

        /// <summary>
        /// 仅手动合过重的装置允许手动合过重
        /// </summary>
        [Option("XnyManualMultiWeighOnly")]
        public bool ManualMultiWeighOnly
        {
            get => manualMultiWeighOnly;
            set => manualMultiWeighOnly = value;
        }

        /// <summary>
        /// 合过重流程完成后重置为自动合过重
        /// </summary>
        [Option("XnyResetToAutoWeigh")]
        public bool ResetToAutoWeigh
        {
            get => resetToAutoWeigh;
            set => resetToAutoWeigh = value;
        }

        ///<summary>
        /// 过磅计划使用有效状态的（未完成）计划过磅，而不是全部计划列表
        ///</summary>
        [Option("XnyQueryCompletedOnly")]
        public bool QueryCompletedOnly
        {
            get => queryCompletedOnly;
            set
            {
                queryCompletedOnly = value;
                // Keeps MesApiService's static copy in step with this option, as OrderLifespan
                // does.
                MesApiService.QueryCompletedOnly = value;
            }
        }

        /// <summary>
        /// 是否启用接口服务
        /// </summary>
        [Option("DordadorXny_ApiServiceEnabled")]
        public bool ApiServiceEnabled
        {
            get => apiServiceEnabled;
            set => apiServiceEnabled = value;
        }

        /// <summary>
        /// Each read builds a new 多级合磅数量 button with its own Click subscription. The second entry
        /// is always the same multiWeighButton object.
        /// </summary>
        public override IEnumerable<Button> Buttons
        {
            get
            {
                var list = new List<Button>();

                var button = new Button
                {
                    // 以下已经写死文字
                    Text = "多级合磅数量",
                };
                button.Click += OrderButton_Click;

                list.Add(button);

                list.Add(multiWeighButton);

                return list;
            }
        }

        /// <summary>
        /// Clears the per-vehicle state after a weighing cycle. The multi-weigh choice returns to
        /// Unknown, its button is disabled, and the main form switches back to automatic weighing
        /// when ResetToAutoWeigh is on. If base.Reset throws, none of the later steps run; the
        /// error is only logged.
        /// </summary>
        public override void Reset()
        {
            try
            {
                base.Reset();
                multiWeighState = MultiWeighState.Unknown;

                // Invoke runs the disabling on the thread that owns the button and waits for it to
                // finish.
                multiWeighButton.Invoke(new Action(ResetMultiWeighButton));

                if (ResetToAutoWeigh)
                {
                    IMain.IsAutoWeighing = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("宁德.Reset：" + ex.Message);
            }
        }

        /// <summary>
        /// Sets Cancel when the plate already has an undone weighing record, or when it has at
        /// least one valid order. Only an exactly-single order fills the form. Example: no undone
        /// record and two valid orders gives Cancel = true with no fields filled. An empty or blank
        /// plate returns the default response untouched.
        /// </summary>
        public override CustomizeResponse CheckCarPlanHandler(string carNumber)
        {
            var result = new CustomizeResponse();

            try
            {
                if (!string.IsNullOrWhiteSpace(carNumber))
                {
                    var order = weightBll.GetUndoneWeighByPlate(carNumber);

                    // The order lookup happens only when no undone weighing exists. An undone
                    // record alone is enough to set Cancel.
                    if (order == null)
                    {
                        var orders = orderBll.GetValidOrdersByCar(carNumber);

                        if (orders != null && orders.Count() > 0)
                        {
                            result.Cancel = true;

                            if (orders != null && orders.Count() == 1)
                            {
                                FillOrderFields(orders.FirstOrDefault());
                            }
                        }
                    }
                    else
                    {
                        result.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("宁德.CheckCarPlanHandler：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Repeats the plate lookup after a weight is taken. One order fills the form; several
        /// orders are reported to the operator and logged. Nothing happens when the plate is blank
        /// or already has an undone weighing record.
        /// </summary>
        public override void AfterWeighing(double weight)
        {
            var carNumber = IMain.GetFieldText("car_number");

            if (!string.IsNullOrWhiteSpace(carNumber) && weightBll.GetUndoneWeighByPlate(carNumber) == null)
            {
                var orders = orderBll.GetValidOrdersByCar(carNumber);

                // count is a nullable int. With orders null, count is null, the lifted comparison
                // count > 0 is false, and the method does nothing. With 3 orders the message reads
                // 匹配3条计划.
                int? count = orders?.Count();

                if (count > 0)
                {
                    if (count == 1)
                    {
                        FillOrderFields(orders.FirstOrDefault());
                    }
                    else
                    {
                        IMain?.ShowMsg($"当前车辆匹配{count}条计划，请检查计划过磅设置或从右侧选择一条计划并过磅");

                        LogHelper.Customize($"{count}条计划：" + orders?.ToJson("orders"));
                    }

                }
            }
        }

        /// <summary>
        /// Picks exactly one order by plate plus batch/product, then decides whether this save goes
        /// ahead. A plate with no valid orders saves normally with an empty source bill number. A
        /// missing batch number, zero batch matches or several batch matches cancel the save with
        /// LED, voice and notify texts.
        /// </summary>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            var result = new CustomizeResponse();

            try
            {
                var dic = args.Dic;

                // Cleared on every save, so the record carries an order id only when exactly one
                // order is matched below.
                dic["DordadorXny_SourceBillNo"] = string.Empty;

                // Unknown is never written, so the dictionary keeps whatever value it already had
                // for this key.
                if (multiWeighState != MultiWeighState.Unknown)
                {
                    dic["DordadorXny_MultiWeighState"] = multiWeighState.ToString();
                }

                IEnumerable<MesOrderEntity> result2;

                var carNumber = IMain.GetFieldText("car_number");

                var isFirstInWeighing = args.IsFirst;


                var orders = orderBll.GetValidOrdersByCar(carNumber);

                if (orders != null && orders.Count() > 0)
                {
                    var batno = IMain.GetFieldText("batno");

                    if (!string.IsNullOrWhiteSpace(batno))
                    {
                        var prodno = IMain.GetFieldText("product_no");
                        // The key is the two strings joined with no separator. Batch B1 with
                        // product P2 matches an order whose batNo + prodNo reads B1P2.
                        var batchKey = batno + prodno;

                        if (!string.IsNullOrWhiteSpace(prodno))
                        {
                            result2 = orders.Where(x => x.batNo + x.prodNo == batchKey);
                        }
                        else
                        {
                            // With no product number on the form, only the batch number has to
                            // match.
                            result2 = orders.Where(x => x.batNo == batno);
                        }

                        if (result2 != null && result2.Count() > 0)
                        {
                            if (result2 != null && result2.Count() > 1)
                            {
                                result.Led = carNumber + "订单冲突";
                                result.Voice = "该计划无法过磅";
                                result.Notify = "该计划无法过磅";
                                result.Cancel = true;
                            }
                            else if (result2 != null && result2.Count() == 1)
                            {
                                var curOrder = result2.FirstOrDefault();

                                // When ManualMultiWeighOnly is on, misc-weight and outbound orders
                                // are refused on automatic saves. Processing still continues, so
                                // the bill number and form fields below are set even on this
                                // cancel path.
                                if (curOrder.spctype == "Busi_miscWeightRd" || curOrder.spctype == "Busi_OutOrder")
                                {
                                    if (ManualMultiWeighOnly && !args.IsManual)
                                    {
                                        result.Led = carNumber + "请手动过磅";
                                        result.Voice = "请手动过磅";
                                        result.Notify = "请手机过磅";
                                        result.Cancel = true;
                                    }
                                }

                                dic["DordadorXny_SourceBillNo"] = curOrder?.id ?? string.Empty;

                                // The matched order fills the form whether or not the save is
                                // being cancelled.
                                FillOrderFields(curOrder);

                                // On an outbound order's second weighing, a still-Unknown state
                                // cancels the save and enables the multi-weigh button. Once the
                                // operator picks a state, the next attempt passes this check.
                                // First weighings of outbound orders leave the button as it is.
                                if (curOrder?.spctype == "Busi_OutOrder")
                                {
                                    if (!isFirstInWeighing)
                                    {
                                        if (multiWeighState == MultiWeighState.Unknown)
                                        {
                                            result.Led = carNumber + "需要手动合过重";
                                            result.Voice = "将按照正常出库流程完成过磅";
                                            result.Notify = "需要手动合过重-将按照正常出库流程完成过磅";
                                            result.Cancel = true;

                                            multiWeighButton.Invoke(new Action(EnableMultiWeighButton));
                                        }
                                    }
                                }
                                else
                                {
                                    // Any non-outbound match turns the multi-weigh button off.
                                    multiWeighButton.Invoke(new Action(DisableMultiWeighButton));
                                }
                            }
                        }
                        else
                        {
                            result.Led = carNumber + "匹配计划有误";
                            result.Voice = "匹配信息失败-请手动过磅";
                            result.Notify = "匹配信息失败-请手动过磅";
                            result.Cancel = true;
                        }
                    }
                    else
                    {
                        result.Led = carNumber + "未获取批次号";
                        result.Voice = "无法识别批次号-请手动过磅";
                        result.Notify = "无法识别批次号-请手动过磅";
                        result.Cancel = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // On an exception the result is returned as far as it was built, so Cancel may
                // already be true or may still be false.
                LogHelper.Error("宁德.BeforeSaving 保存前触发：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Post-save bookkeeping that acts only on saved records with a memo11 order id, a finished
        /// status and an order_serial. It marks the order line done by serial, optionally by
        /// document number too, then inserts a follow-up record for the related orders.
        /// </summary>
        public override SavedResponse AfterSaved(string serialNumber)
        {
            var result = new SavedResponse();

            try
            {
                var entity = weightBll.GetModelByNo(serialNumber);

                if (entity != null)
                {
                    var mesId = entity.memo11;
                    var spcType = entity.memo15;
                    var docNumber = entity.memo17;

                    if (!string.IsNullOrWhiteSpace(mesId))
                    {
                        // Finished means the stored status text equals FinishWeight.Text(). Any
                        // other status skips every update below.
                        var isFinished = entity.data_status == MesOrderStatus.FinishWeight.Text();
                        var orderSerial = entity.order_serial;

                        if (isFinished && !string.IsNullOrWhiteSpace(orderSerial))
                        {
                            // The call returns an affected-row count, and any count above zero is
                            // logged as success.
                            var updated = orderBll.UpdateLineStatusById(orderSerial, 1);
                            LogHelper.Customize("更新计划明细<" + orderSerial + ">状态：" + (updated > 0 ? "成功" : "失败"));

                            // The extra update keyed on the order id runs only for this document
                            // type, and only when memo17 is blank.
                            if (spcType == "DOC_NUM_SPCTYPE" && string.IsNullOrWhiteSpace(docNumber))
                            {
                                updated = orderBll.UpdateLineStatusByDocNum(mesId, 1);
                                LogHelper.Customize("单据类型<" + spcType + ">单号<" + docNumber + ">按订单<" + mesId + ">更新计划明细状态：" + (updated > 0 ? "成功" : "失败"));
                            }

                            var orders = GetRelatedOrders(entity);

                            if (orders != null && orders.Count() > 0)
                            {
                                string docNum = null;
                                MesOrderEntity entity2 = null;

                                // One related order supplies its docNumber and is itself passed
                                // on. With several orders, only a Busi_miscWeightRd memo17
                                // supplies memo11 as the number; otherwise both arguments are null
                                // and the record is still inserted.
                                if (orders != null && orders.Count() == 1)
                                {
                                    entity2 = orders.FirstOrDefault();
                                    docNum = entity2?.docNumber;
                                }
                                else if (entity.memo17 == "Busi_miscWeightRd")
                                {
                                    docNum = entity.memo11;
                                }

                                InsertFollowRecord(entity, docNum, entity2);
                            }
                        }
                    }
                    else
                    {
                        LogHelper.Customize("未获取订单编号<DordadorXny_SourceBillNo>：" + entity?.serial_number);
                    }
                }
                else
                {
                    LogHelper.Error("未查询到Weight_Information记录：" + serialNumber);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("宁德.AfterSaved 保存后触发：" + ex.Message);
            }
            return result;
        }

        /// <summary>
        /// Gives the shared button its text and click handler. It is called only from the
        /// constructor.
        /// </summary>
        private void FormInit()
        {
            try
            {
                var button = this.multiWeighButton;
                button.Text = "合过重状态";
                button.Click += MultiWeighButton_Click;
            }
            catch (Exception ex)
            {
                LogHelper.Error("宁德.FormInit 初始化窗口" + ex.Message);
            }
        }

        /// <summary>
        /// Converts the order to a field dictionary and writes it into the main form. A null order
        /// is ignored.
        /// </summary>
        private void FillOrderFields(MesOrderEntity model)
        {
            if (model != null)
            {
                var dic = model.ToDictionary();
                IMain.SetFieldText(dic);
            }
        }

        /// <summary>
        /// Chooses related orders by the record's memo17 type. For misc-weight records, these are
        /// the document's orders not flagged Y in currOrderGetlall. For outbound records, they are
        /// the plate's valid orders of the same type, unless memo21 equals Complete. Any other
        /// type, including Complete, gives an empty list; a null model gives null.
        /// </summary>
        private IEnumerable<MesOrderEntity> GetRelatedOrders(weight_informationEntity model)
        {
            IEnumerable<MesOrderEntity> result = null;

            if (model != null)
            {
                var carnumber = model.car_number;

                var spcType = model.memo17;

                result = new List<MesOrderEntity>();

                Func<MesOrderEntity, bool> whereExpression = null;

                switch (spcType)
                {
                    case "Busi_miscWeightRd":
                        {
                            var docNum = model.memo11;

                            whereExpression = x => x.currOrderGetlall != "Y";

                            result = orderBll.GetOrdersByDocNum(docNum).Where(whereExpression);

                            LogHelper.Customize($"合过重入库单{model.memo17}过磅，更新关联的计划明细");
                        }
                        break;
                    case "Busi_OutOrder":

                        if (model.memo21 != MultiWeighState.Complete.ToString())
                            result = orderBll.GetValidOrdersByCar(carnumber).Where(x => x.spctype == spcType);
                        break;
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Only for finished records, adds a new ToSubmit record built from the finished one. The
        /// second weight becomes the gross and first weight, the second-weighing time fills every
        /// time field, and the tare pound number and weighman fill the gross fields. The
        /// serialNumber parameter receives the document number chosen in AfterSaved. Failures are
        /// logged, not thrown.
        /// </summary>
        private void InsertFollowRecord(Weighing.Entity.weight_informationEntity model, string serialNumber, MesOrderEntity order)
        {
            try
            {
                if (model?.data_status == MesOrderStatus.FinishWeight.Text())
                {
                    var entity = new weight_informationEntity();

                    var date = model.second_weighing_time;

                    entity.id = Guid.NewGuid().ToString();
                    entity.stationid = model.stationid;
                    entity.stationname = model.stationname;
                    entity.car_number = model.car_number;
                    entity.pound_type = model.pound_type;
                    entity.data_status = MesOrderStatus.ToSubmit.Text();
                    entity.gross_weight = model.second_weight_value;
                    entity.gross_weight_time = date;
                    entity.first_weighing_time = date;
                    entity.weighing_time = date;
                    entity.update_time = date;
                    entity.gross_pound_number = model.tare_pound_number;
                    entity.gross_weighman = model.tare_weighman;
                    entity.first_weight_value = model.second_weight_value;
                    entity.update_user = model.update_user;
                    entity.weighing_type = model.weighing_type;
                    entity.unit1 = model.unit1;
                    entity.weighing_mode = model.weighing_mode;

                    entity.memo11 = serialNumber;

                    if (order != null)
                    {
                        // Runs after the copies above, so any field ToObject writes replaces the
                        // value set there.
                        order.ToObject(entity);
                    }

                    // Assigned last, just before the insert, so each follow-up record gets its own
                    // new serial number.
                    entity.serial_number = weightBll.GenSerialNumber(null);

                    weightBll.Dapper.Insert(entity);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Customize($"合重流程<{model?.serial_number}>结束的倒数N次过车记录入库错误：{ex.Message}");
            }
        }

        /// <summary>
        /// Shows the state dialog modally and disposes it afterwards. Whatever WeighState the
        /// dialog holds when it closes becomes multiWeighState, including when it is closed without
        /// a choice.
        /// </summary>
        private void MultiWeighButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                using (var frmRetrieveWt = new FrmMultiWeighState())
                {
                    frmRetrieveWt.ShowDialog();
                    multiWeighState = frmRetrieveWt.WeighState;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Opens the order selector for the form's current plate and queries it when the plate is
        /// non-blank. The selection is applied when the selector closes.
        /// </summary>
        private void OrderButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                var carnumber = IMain?.GetFieldText("car_number");

                var frmQueryOrders = FormHelper.Open<BraneRen.FrmOrderSelector>(false, carnumber);

                if (!string.IsNullOrWhiteSpace(carnumber))
                {
                    frmQueryOrders.QueryDataForWeighing(carnumber);
                }

                // Subscribed on every click, on whichever form instance Open returns.
                frmQueryOrders.FormClosed += OrderSelector_FormClosed;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Reloads the chosen order by id and fills the form only when its plate equals the form's
        /// car_number exactly. A mismatch shows a warning and changes nothing; no selection leaves
        /// the form as it is.
        /// </summary>
        private void OrderSelector_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                var model = orderBll.GetOrderById((sender as BraneRen.FrmOrderSelector)?.SelectedOrder?.id);

                if (model != null)
                {
                    var selectedNumber = model.carNumber;
                    var carNumber = IMain.GetFieldText("car_number");

                    if (selectedNumber != carNumber)
                    {
                        IMain.ShowMsg("磅单订单车牌不一致，请检查");
                    }
                    else
                    {
                        FillOrderFields(model);
                    }
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        }

        /// <summary>
        /// Used by Reset. It has the same effect as DisableMultiWeighButton.
        /// </summary>
        private void ResetMultiWeighButton()
        {
            multiWeighButton.Enabled = false;
        }

        private void EnableMultiWeighButton()
        {
            multiWeighButton.Enabled = true;
        }

        private void DisableMultiWeighButton()
        {
            multiWeighButton.Enabled = false;
        }
    }
}
