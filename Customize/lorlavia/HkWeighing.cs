/*
 * Customizes the weighing flow so each vehicle is charged by its length before its ticket can be
 * saved. A QR scan either carries a JSON plan that corrects the plate and fills the memo and money
 * fields, or, at step 2 while unpaid, is used as a payment code. Paying writes a row to the
 * payment table first, then calls the pay service and records the outcome against that row. Car
 * length comes from the vehicle info service or, after a wait, from the cheapest preset rule, and
 * ComputePrice maps it to a price. BeforeSaving blocks auto saves until paymentStatus is Success,
 * AfterSaved binds the payment row to the saved record, and Reset clears the per-vehicle state.
 */
using Customize;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Weighing.Entity;
using Weighing;
using Alvimex.Pay;
using Weighing.BLL;
using Weighing.BLL.VIC;

namespace Customize.lorlavia
{
    /// <summary>
    /// 二维码功能
    /// </summary>
    [CustomizeKey("26D6E271-4BB3-4A6B-8D0A-0431D0CA9DEC", "lorlavia")]
    public partial class HkWeighing : Customizer
    {
        #region 单例
        /// <summary>
        /// Single shared instance; the private constructor keeps it the only one, so the payment
        /// and timing fields below are shared by every hook call for the current vehicle.
        /// </summary>
        public static readonly HkWeighing Instance = new HkWeighing();
        private HkWeighing() 
        {
            // VicService is only created when vehicle info collection is enabled; otherwise it
            // stays null, and car length must come from the form or from the preset rule fallback.
            if (opt.VehicleInfoCollectionEnable)
            {
                VicService = VICServiceFactory.Create(opt.VehicleProfileModel);
                // Measured dimensions arrive through this event and are written into the length,
                // width and height fields.
                VicService.OnReceiveVehicleInfo += VicService_OnReceiveVehicleInfo;
            }
            // Seeds the default price rules when the rule table is empty, so ComputePrice has data
            // on first run; the field initializers have already run by this point.
            init();
        }
        #endregion
        #region 业务接口
        /// <summary>
        /// Payment rows are written through this BLL both before paying and after, and are found
        /// again by their paySerialNumber.
        /// </summary>
        private readonly WeightPaymentBLL weightPaymentBLL = WeightPaymentBLL.Instance;
        /// <summary>
        /// Payment service used by PayByQrCode; the status it returns decides whether paymentStatus
        /// becomes Success.
        /// </summary>
        private readonly ICodePay codePay = WoSaiPay.Instance;
        #endregion
#region 配置参数
        /// <summary>
        /// 重新检测的重量阈值
        /// </summary>
        [Option("HkWeighing_RedetectWeight")]
        public double RedetectWeight { get; set; } = 100.0;
        /// <summary>
        /// 检测车长时间
        /// </summary>
        [Option("HkWeighing_DetectionDuration")]
        public int DetectionDuration { get; set; } = 15;
        /// <summary>
        /// 自动设置车长前的等待时间,秒
        /// </summary>
        [Option("HkWeighing_AutoSetCarLengthSeconds")]
        public int AutoSetCarLengthSeconds { get; set; } = 60;
        #endregion

        #region 成员变量
        /// <summary>
        /// Holds the last successful payment; it is replaced only on success and set to null by
        /// Reset, so later reads go through null-conditional access.
        /// </summary>
        private PaymentInfo paymentInfo = new PaymentInfo();
        /// <summary>
        /// Gate checked by BeforeSaving and OnQRCodeReceived; only a successful PayByQrCode sets it
        /// to Success, and Reset returns it to NotPaid.
        /// </summary>
        private PaymentStatus paymentStatus;
        /// <summary>
        /// Read once when the singleton is built; null when no bridge is enabled, which leaves the
        /// unit blank in the LED text.
        /// </summary>
        private readonly string unit = WeighbridgeSettingBLL.Instance.FirstEnableBridge?.unit;
        private double? beginWeight = null;
        /// <summary>
        /// Time of the first auto-save attempt for the current vehicle, used to measure the wait
        /// before the car length is filled from the rules.
        /// </summary>
        private DateTime? carComeDateTime = null;
        /// <summary>
        /// Serializes QR scan handling so a plate correction and a payment cannot interleave.
        /// </summary>
        private readonly object G_objLock = new object();
        private readonly object G_taskLock = new object();
        /// <summary>
        /// Null unless vehicle info collection was enabled at construction.
        /// </summary>
        public readonly AbstractVICService VicService;
        #endregion
        #region 定时器
        private DateTime task_10S_1mins_lastdetected;

        #endregion
        #region 业务逻辑
        /// <summary>
        /// Each read builds a new button with its own click handler, which opens the price rule
        /// form.
        /// </summary>
        public override IEnumerable<Button> Buttons
        {
            get
            {
                Button btn_car_length = new Button() { Text = "价格规则" };
                btn_car_length.Click += btn_car_length_Click;
                return new[] { btn_car_length };
            }
        }
        /// <summary>
        /// Clears the per-vehicle state between weighings, so the next vehicle starts unpaid and
        /// gets a fresh wait window.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            paymentInfo = null;
            paymentStatus = PaymentStatus.NotPaid;
            beginWeight = null;
            carComeDateTime = null;
            LogHelper.Customize("重置");
        }
        /// <summary>
        /// Only logs the plate and the current bridge weight; returning null leaves plate handling
        /// unchanged.
        /// </summary>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo pi)
        {
			double weight = IMain.BridgeWeight;
			LogHelper.Customize($"[{pi?.CameraIP}]收到车牌[{pi?.Plate}],当前重量{weight}kg");
            return null;
        }
        /// <summary>
        /// Cancel is set before any work and never cleared, so every scan, valid or not, is
        /// consumed here, and an exception also returns this canceled response.
        /// </summary>
        public override CustomizeResponse OnQRCodeReceived(string qrCode)
        {
            var res = new CustomizeResponse();
            res.Cancel = true;
            lock (G_objLock)
            {
                try
                {
                    int step = IMain.Step;
                    // Text starting with CMD_LOAD or with a JSON object whose first key is id is
                    // treated as a vehicle plan; anything else is taken as a possible payment
                    // code.
                    if (qrCode.StartsWith("CMD_LOAD") || qrCode.StartsWith("{\"id\":"))
                    {
                        LogHelper.Customize("扫描二维码时软件状态:" + qrCode);
                        res.Notify = "扫描二维码成功";
                        // A null result means the text could not be read as a plan, and only a
                        // notice is returned.
                        QrCarPlan model = Json.ToObject<QrCarPlan>(qrCode);
                        if (model != null)
                        {
                            var plateInput = model.carNumber;
                            if (!string.IsNullOrWhiteSpace(plateInput))
                            {
                                // Plate correction is only allowed for steps -1 through 2; outside
                                // that range the method returns before any memo or money field is
                                // filled.
                                if (step >= -1 && step <= 2)//-1<=step<3
                                {
                                    var carNumOld = ((IDataForm)IMain).GetFieldText("car_number");
                                    IMain.CorrectPlate(plateInput);
                                    // Only a changed plate is reported and written to the day log;
                                    // an unchanged plate is still passed to CorrectPlate.
                                    if (carNumOld != plateInput)
                                    {
                                        res.Notify = "更新车牌" + plateInput;
                                        var log = $"三轴屏的车号{carNumOld}不正确，已经更正为{plateInput}";
                                        LogHelper.Customize(log);
                                        DayLogBLL.Instance.WriteLog(log);
                                    }
                                }
                                else
                                {
                                    LogHelper.Error("当前状态(" + step + ")不能错误矫正车牌");
                                    return res;
                                }
                            }
                            ((IDataForm)IMain).SetFieldText("memo1", model.memo1);
                            ((IDataForm)IMain).SetFieldText("memo2", model.memo2);
                            ((IDataForm)IMain).SetFieldText("memo3", model.memo3);
                            ((IDataForm)IMain).SetFieldText("memo16", model.memo16);
                            decimal money;
                            // TryParse leaves money at 0 on a blank or non-numeric memo5, and the
                            // check below then keeps the existing money field; for example memo5
                            // "85.5" writes 85.5, while "abc" writes nothing.
                            decimal.TryParse(model.memo5, out money);
                            if (money > 0)
                            {
                                ((IDataForm)IMain).SetFieldText("money", money);
                            }
                            LogHelper.Customize("扫描二维码成功");
                            // Re-reads the plate from the form so the LED text shows the corrected
                            // or existing plate even when the plan had no carNumber.
                            plateInput = ((IDataForm)IMain).GetFieldText("car_number");
                            res.Led = plateInput + ",欢迎下次光临";
                        }
                        else
                        {
                            res.Notify = "二维码对应信息无效";
                        }
                    }
                    else
                    {
                        var plate = ((IDataForm)IMain).GetFieldText("car_number");
                        LogHelper.Customize("扫描二维码非计重数据:" + qrCode + ",当前车牌:" + plate);
                        // A non-plan code is only used for payment at step 2 while unpaid; at
                        // other steps, or after payment, it is just logged.
                        if (step == 2 && paymentStatus != PaymentStatus.Success)
                        {
                            IMain.ShowMsg("请先完成车辆支付");
                            PayByQrCode(qrCode);
                        }
                        else
                        {
                            var msg = "扫描的二维码不是计重数据,请使用专用的二维码扫描枪";
                            LogHelper.Customize(msg);
                        }
                    }
                    return res;

                }
                catch (Exception ex)
                {
                    LogHelper.Error("扫描二维码异常" + ex.Message);
                }
            }
            return res;
        }
        #region 重量联动车长
        /// <summary>
        /// 称重后根据车长计算费用
        /// </summary>
        public override void AfterWeighing(double weight)
        {
            // Recomputes the fee from the current car length after each weighing; when no price is
            // found the money field keeps its previous value.
            var fee = ComputePrice();
            if (fee.HasValue)
            {
                ((IDataForm)IMain).SetFieldText("money", fee.Value);
            }
        }
        #endregion
        /// <summary>
        /// Manual saves are not intercepted; a null response lets them proceed.
        /// </summary>
        public override CustomizeResponse BeforeSaving(DataSaveArgs args)
        {
            if (!IMain.IsAutoWeighing)
            {
                return null;
            }
            CustomizeResponse res = new CustomizeResponse();
            // Cancel stays true on every path except the paid one, so an exception thrown below
            // also blocks the save.
            res.Cancel = true;
            try
            {
                // Set on the first auto-save attempt only and cleared by Reset; with
                // AutoSetCarLengthSeconds at 60, attempts at 0 and 30 seconds ask for a QR scan,
                // while one at 61 seconds fills the length from the cheapest rule.
                if (!carComeDateTime.HasValue)
                {
                    carComeDateTime = DateTime.Now;
                }

                var _carnum = ((IDataForm)IMain).GetFieldText("car_number");
                var carLenInput = ((IDataForm)IMain).GetFieldText("TiXiBar003Edit");
                HkWeighing_OnReceiveVehicleInfo();
                // When no car length is entered, the save is held with a scan prompt until the
                // wait expires, then the cheapest preset rule is applied.
                if (string.IsNullOrWhiteSpace(carLenInput))
                {
                    if ((DateTime.Now - carComeDateTime.Value).TotalSeconds < AutoSetCarLengthSeconds)
                    {
                        res.Voice = "请扫描二维码";
                        res.Notify = "请扫描二维码";
                        return res;
                    }
                    else
                    {
                        SetCarLengthBySelectFirstRule();
                    }
                }
                // The fee is written to the form even when the save is then blocked for
                // non-payment, so the operator sees the amount due.
                var fee = ComputePrice();
                if (fee.HasValue)
                {
                    ((IDataForm)IMain).SetFieldText("money", fee.Value);
                    if (paymentStatus != PaymentStatus.Success)
                    {
                        var msg = $"车辆{_carnum}未支付{fee},不能打印磅单";
                        res.Notify = msg;
                        res.Voice = msg;
                        LogHelper.Customize("定时计费拦截:" + msg);
                        res.Cancel = true;
                    }
                    else
                    {
                        // Copies the payment way, code and third-party id into the record fields
                        // being saved, so the ticket carries its payment details.
                        var dic = args.Dic;
                        if (paymentInfo != null)
                        {
                            dic["Field_010"] = paymentInfo?.PayWay;
                            dic["Field_009"] = paymentInfo?.PaymentCode;
                            dic["Field_011"] = paymentInfo?.PaymentId;
                        }
                        res.Cancel = false;
                    }
                }
                else
                {
                    res.Voice = "获取计费金额失败";
                    res.Notify = "获取计费金额失败";
                    res.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("保存时更新收费异常" + ex.Message);
            }
            return res;
        }

        public override SavedResponse AfterSaved(string sn)
        {
            var res = new SavedResponse();
            try
            {
                // Looks up the saved record by its number to show the gross weight on the LED; a
                // missing record is still logged and bound.
                var m = weight_informationBLL.Instance.GetModelByNo(sn);
                if (m != null)
                {
                    res.Led = $"称重完成,毛重{m.gross_weight}{unit}欢迎下次光临";
                }
                LogHelper.Customize($"保存成功车牌:{sn},车号:{m?.car_number},毛重:{m?.gross_weight},收费方式:{m?.memo13},交通费:{m?.money}");
                // Links the payment row created at payment time to this saved record number.
                BindPaymentSerialNumber(sn);
            }
            catch (Exception ex)
            {
                LogHelper.Error("保存处理异常" + ex.Message);
            }
            return res;
        }

        #region 订阅车长と计费
        /// <summary>
        /// 根据预设的车辆规则，选择最小一条作为车长
        /// </summary>
        private void SetCarLengthBySelectFirstRule()
        {
            try
            {
                // Does nothing when a length is already present, so a measured or typed value is
                // not overwritten.
                var _t = ((IDataForm)IMain).GetFieldText("TiXiBar003Edit");
                if (string.IsNullOrWhiteSpace(_t))
                {
                    // Rules are built from the preset fields (name, length, price) and sorted by
                    // price ascending, so the first is the cheapest; with the seeded rules, length
                    // 12 at price 90 and length 16 at price 120, this sets length 12.
                    var rules = PresetInfo15BLL.Instance.GetList()?.Select(s => new PriceRule { Name = s.Field1, CarLength = s.Field2.ToInt32(), Price = s.Field3.ToDecimal() })?.OrderBy(o=>o.Price);
                    var carLength = rules?.FirstOrDefault()?.CarLength;
                    if (carLength.HasValue) 
                    {
                        ((IDataForm)IMain).SetFieldText("TiXiBar003Edit", carLength.HasValue ? carLength.Value.ToString() : null);
                        LogHelper.Customize($"根据预设规则设置车长{carLength}");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("根据预设规则设置车长异常" + ex.Message);
            }
        }


        private void VicService_OnReceiveVehicleInfo(object sender, Vehicle e)
        {
            try
            {
                var weight = IMain.BridgeWeight;
                var step = IMain.Step;
                LogHelper.Customize($"根据[{weight}]获取车辆信息Step[{step}]：{(e != null ? Json.ToJson(e) : null)}");
                // Dimensions are only written at steps 1 and 2; events at other steps are logged
                // and dropped.
                if (step > 0 && step < 3)
                {
                    ((IDataForm)IMain).SetFieldText("TiXiBar003Edit", e.Length.ToString());
                    ((IDataForm)IMain).SetFieldText("TiXiBar004Edit", e.Width.ToString());
                    ((IDataForm)IMain).SetFieldText("TiXiBar019Edit", e.Height.ToString());
                    LogHelper.Customize($"更新车辆信息成功");
                }
                else
                {
                    LogHelper.Customize($"流程不匹配更新车辆信息失败:{step}");
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"获取车辆信息异常:{ex.Message}");
            }
        }
        private void PayByQrCode(string id)
        {
            try
            {
                // Skips a code equal to the last successful payment's code, so rescanning it does
                // not charge twice; a code that failed can be tried again because paymentInfo is
                // only set on success.
                if (id == paymentInfo?.PaymentCode)
                {
                    LogHelper.Customize("不重复送入二维码支付");
                    return;
                }
                var feeInput = ((IDataForm)IMain).GetFieldText("money").ToDecimal();
                var weight = IMain.BridgeWeight.ToDecimal();
                var plateInput = ((IDataForm)IMain).GetFieldText("car_number");
                // No payment is made when the money field is zero, negative or blank.
                if (feeInput > 0)
                {
                    // A new 32-hex-digit id ties together the local payment row, the pay request's
                    // client order and the later status updates.
                    var paySerialNumber = Guid.NewGuid().ToString("N");
                    WeightPaymentEntity model = new WeightPaymentEntity()
                    {
                        CarNo = plateInput,
                        PayAmount = feeInput,
                        paySerialNumber = paySerialNumber,
                        Weight = weight,
                        OperateDate = DateTime.Now,
                        PaymentType = "payment_qr_supply",
                    };
                    model.Create();
                    // The row is inserted before paying so the outcome can be recorded against it;
                    // if the insert fails, no payment is attempted.
                    var result = weightPaymentBLL.InsertByList(new List<WeightPaymentEntity> { model });
                    if (result > 0)
                    {
                        var req = new PaymentRequest { PaymentCode = id, Amount = feeInput, ClientOrder = paySerialNumber, Subject = "地磅收费" };
                        var res = codePay.Pay(req);
                        // Copied onto the result because SavePaymentInfo uses it to find the row
                        // to update.
                        res.ClientOrder = paySerialNumber;
                        var status = res.Status;
                        if (status == PaymentStatus.Success)
                        {
                            paymentInfo = new PaymentInfo() { PaymentCode = id, ClientOrder = req.ClientOrder, PaymentId = res.PaymentId, PayWay = res.PaymentWay };
                            // Setting Success here is what lets BeforeSaving allow the save.
                            paymentStatus = status;
                            SavePaymentInfo(res);
                            var msg = $"{plateInput}收费{feeInput}元完成";
                            LogHelper.Customize(msg);
                            DayLogBLL.Instance.WriteLog(msg);
                            IMain.ShowMsg(msg);
                            IMain.Speak(plateInput+",请称重" );
                        }
                        else
                        {
                            LogHelper.Customize($"支付失败与{res?.Message}");
                            IMain.ShowMsg(res?.Message);
                            // A failed payment is still recorded in the table, but paymentStatus
                            // and paymentInfo keep their previous values.
                            SavePaymentInfo(res);
                        }
                    }
                    else
                    {
                        LogHelper.Error("保存支付信息失败" + Json.ToJson(model));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("支付操作异常" + ex.Message);
            }
        }
        private void SavePaymentInfo(PaymentResult result) 
        {
            if (result != null) 
            {
                var cliengOrder = result.ClientOrder;
                var paidStatus = result.Status;
                var paymentType = result.PaymentWay;
                var paymentId = result.PaymentId;
                List<string> sets = new List<string>();
                // PaidStatus is always updated; the other two columns are added only when the
                // result carries a non-blank value, so a blank never overwrites stored data. A
                // result with a payment way but no payment id gives SET [PaidStatus] =
                // @PaidStatus,PaymentType = @PaymentType.
                sets.Add("[PaidStatus] = @PaidStatus");//枚举值
                if (!string.IsNullOrWhiteSpace(paymentType))
                {
                    sets.Add("PaymentType = @PaymentType");
                }
                if (!string.IsNullOrWhiteSpace(paymentId))
                {
                    sets.Add("[BusinessCrId] = @BusinessCrId");
                }
                var setSql = string.Join(",", sets);
                var sql = $"UPDATE {weightPaymentBLL. TableName} SET {setSql} WHERE paySerialNumber=@paySerialNumber";
                WeightPaymentEntity entity = new WeightPaymentEntity()
                {
                    PaidStatus = (int)paidStatus,
                    BusinessCrId = paymentId,
                    PaymentType = paymentType,
                    paySerialNumber = cliengOrder
                };
                // Parameters are taken from the entity's matching property names; the logged count
                // shows how many rows matched the serial number.
                var updateResult = weightPaymentBLL.Dapper.ExecuteBySql(sql, entity);
                LogHelper.Customize($"支付记录【{cliengOrder}】流水状态{paidStatus}更新数据库{updateResult}行");
            }
        }
        /// <summary>
        /// 保存成功会调用
        /// </summary>
        /// <param name="id"></param>
        private void BindPaymentSerialNumber(string id)
        {
            try
            {
                // Binding is skipped when no payment has succeeded for this vehicle, or after
                // Reset has cleared paymentInfo.
                if (!string.IsNullOrWhiteSpace(paymentInfo?.ClientOrder)) 
                {
                    //支付流水绑定称重单号
                    var sql = $"UPDATE {weightPaymentBLL.TableName} SET Serial_Number=@Serial_Number  WHERE paySerialNumber=@paySerialNumber";
                    WeightPaymentEntity entity = new WeightPaymentEntity() {
                        paySerialNumber= paymentInfo?.ClientOrder, Serial_Number=id};
                    weightPaymentBLL.Dapper.ExecuteBySql(sql, entity);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
        }
        /// <summary>
        /// 根据车长计算价格
        /// </summary>
        private decimal? ComputePrice()
        {
            decimal? result = null;
            try
            {
                var carLen = ((IDataForm)IMain).GetFieldText("TiXiBar003Edit");
                if (!string.IsNullOrWhiteSpace(carLen))
                {
                    var carLength = carLen.ToInt32();
                    //查询价格表
                    var rule = PresetInfo15BLL.Instance.GetList()?.Select(s => new PriceRule { Name = s.Field1, CarLength = s.Field2.ToInt32(), Price = s.Field3.ToDecimal() })?.OrderByDescending(o => o.CarLength);
                    if (rule != null && rule.Count() > 0)
                    {
                        var data = rule.FirstOrDefault(f => carLength >= f.CarLength);
                        if (data == null)
                        {
                            // A vehicle shorter than every rule falls back to the last rule, the
                            // shortest tier; length 10 with the seeded rules costs 90.
                            data = rule.LastOrDefault();
                        }
                        result = data?.Price;
                    }
                }
                
            }
            catch (Exception ex)
            {
                LogHelper.Error($"计算交通费价格异常：" + ex.Message);
            }
            // Null means no length, no rules or an error; AfterWeighing then leaves the money
            // field untouched and BeforeSaving blocks the save.
            return result;
        }
        #endregion
        private void init() 
        {
            try
            {
                var bll = PresetInfo15BLL.Instance;
                var list = bll.GetList();
                // Seeds two default rules only when the table is empty; existing rules are left as
                // they are.
                if (list.Count < 1)
                {
                    list.Add(new PresetInfo15Entity
                    {
                        Field1 = "短栏板",
                        Field2 = "12",
                        Field3 = "90"
                    });
                    list.Add(new PresetInfo15Entity
                    {
                        Field1 = "大泵车",
                        Field2 = "16",
                        Field3 = "120"
                    });
                    bll.InsertByList(list);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error($"初始化交通费异常：" + ex.Message);
            }
        }
        #endregion
        #region 菜单的费用配置
        /// <summary>
        /// Opens the price rule form; an error is shown in a message box instead of being thrown
        /// into the UI.
        /// </summary>
        private void btn_car_length_Click(object sender, EventArgs e)
        {
            try
            {
                FormHelper.Open<FormPriceRule>();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
    #region 支付接口
    /// <summary>
    /// Details of the last successful payment; ClientOrder equals the paySerialNumber of its
    /// payment row.
    /// </summary>
    public class PaymentInfo
    {
        /// <summary>
        /// 付款码
        /// </summary>
        public string PaymentCode { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayWay { get; set; }
        /// <summary>
        /// 三方支付单据号
        /// </summary>
        public string PaymentId { get; set; }
        /// <summary>
        /// 商户订单流水
        /// </summary>
        public string ClientOrder { get; set; }
    }
    /// <summary>
    /// 交易记录
    /// </summary>
    public class PaymentRecord : WeightPaymentEntity
    {
        #region 展示类型
        /// <summary>
        /// Maps stored PaidStatus 2 and 3 to success and failure text; any other value gives null.
        /// </summary>
        public string StatusText 
        {
            get 
            {
                string state = null;
                switch (this.PaidStatus) 
                {
                    case 2:state = "交易成功";break;
                    case 3:state = "交易失败";break;
                }
                return state;
            }
        }
        #endregion
    }
    /// <summary>
    /// JSON shape of a scanned vehicle plan; the memo values are copied into the form fields of the
    /// same name, and memo5 is parsed as the money amount.
    /// </summary>
    public class QrCarPlan
    {
        /// <summary>
        /// 主键ID
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNumber { get; set; }
        /// <summary>
        /// 计划失效时间
        /// </summary>
        public DateTime expireTime { get; set; }
        /// <summary>
        /// 车辆类型
        /// </summary>
        public string memo1 { get; set; }
        /// <summary>
        /// 送货目的地
        /// </summary>
        public string memo2 { get; set; }
        /// <summary>
        /// 损耗
        /// </summary>
        public string memo3 { get; set; }
        /// <summary>
        /// 运输费
        /// </summary>
        public string memo5 { get; set; }
        /// <summary>
        /// Copied into the memo16 form field along with the other memo values.
        /// </summary>
        public string memo16 { get; set; }
    }
    /// <summary>
    /// 结果包装
    /// </summary>
    public class Response
    {
        /// <summary>
        /// 返回码0成功
        /// </summary>
        public int code { get; set; } = -1;
        /// <summary>
        /// 提示信息
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 返回数据
        /// </summary>
        public object data { get; set; }
    }
    /// <summary>
    /// 价格规则
    /// </summary>
    public class PriceRule
    {
        /// <summary>
        /// 车型描述
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 车长
        /// </summary>
        public int CarLength { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
    }
    #endregion
}
