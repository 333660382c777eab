using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Customize;
using Weighing.BLL;
using Weighing.BLL.Process;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// The weighing flow: plate, card or QR code in; first or second weigh decided by weight_information
    /// (an unfinished record of the plate means second weigh); the plug-in hooks at their steps; save; print.
    /// </summary>
    public partial class MainForm
    {
        public const string FieldCarNumber = "car_number";
        const string StatusUnfinished = "unfinished";
        const string StatusComplete = "complete";

        /// <summary>Serial number of the record saved last in this cycle.</summary>
        public string LastSerialNumber { get; private set; }

        #region Inputs

        /// <summary>A plate typed or received (camera, API): BeforeTheProcess, AfterNewPlate.</summary>
        public void OnPlateTyped(string plate)
        {
            if (string.IsNullOrWhiteSpace(plate) || customizer == null)
            {
                OpenGateOnPlate(plate);
                return;
            }
            var pi = new PlateInfo { Plate = plate.Trim() };
            hookedPlate = pi.Plate;
            plateRefused = false;
            if (customizer.CurrentCarInfo != null)
            {
                customizer.CurrentCarInfo.CarNumber = customizer.CurrentCarInfo.Plate = pi.Plate;
            }
            var r = customizer.BeforeTheProcess(pi);
            Tell(r);
            if (r?.Cancel == true)
            {
                return;
            }
            ApplyPlate(r);
            r = customizer.AfterNewPlate(pi);
            Tell(r);
            plateRefused = r?.Cancel == true;
            ApplyPlate(r);
            if (!plateRefused)
            {
                OpenGateOnPlate(plate);
            }
        }

        /// <summary>The plate the plate hooks were last asked about (or a hook gave), and whether AfterNewPlate refused it (the weighing then refuses it too).</summary>
        string hookedPlate;
        bool plateRefused;

        /// <summary>A card read: AfterCardReceived may give the plate; else the unfinished record of the card does.</summary>
        public void OnCardReceived(string cardId)
        {
            var r = customizer?.AfterCardReceived(cardId);
            Tell(r);
            // A card the plug-in refuses is not saved, nor is the card read before it.
            SetFieldText("card_id", r?.Cancel == true ? null : string.IsNullOrWhiteSpace(r?.CardNumber) ? cardId : r.CardNumber);
            if (r?.Cancel == true)
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(r?.CarPlate))
            {
                ApplyPlate(r);
                return;
            }
            var open = weight_informationBLL.Instance.GetIncompletedOrderByCardId(cardId);
            if (open != null)
            {
                SetFieldText(FieldCarNumber, open.car_number);
            }
        }

        /// <summary>The scanned-code payment of the second weigh's amount (option PaymentEnabled); null when off.</summary>
        PaymentProcess payment;

        /// <summary>A QR code scanned: the payment code while a payment waits for it (sent off the UI thread, it polls the gateway), else OnQRCodeReceived.</summary>
        public void OnQRCodeReceived(string code)
        {
            if (payment?.PaymentStatus == PaymentStatusEnum.Waiting)
            {
                System.Threading.Tasks.Task.Run(() => payment.ReceivePayCode(code));
                return;
            }
            if (payment?.PaymentStatus == PaymentStatusEnum.Pending)
            {
                payment.ShowPaymentState();
                return;
            }
            Tell(customizer?.OnQRCodeReceived(code));
        }

        void ApplyPlate(CustomizePlateResponse r)
        {
            if (!string.IsNullOrWhiteSpace(r?.CarPlate))
            {
                CorrectPlate(r.CarPlate);
                hookedPlate = r.CarPlate.Trim();
            }
        }

        void OnWeightStable(int index, float weight)
        {
            Ui(() =>
            {
                hostDevices.SetMeterWeight(weight.ToString());
                if (weight < bridges[index].GoUpWeight)
                {
                    return;
                }
                if (Step == 0)
                {
                    Step = 1;   // a truck stands on the scale
                }
                customizer?.AfterWeightStable(weight, customizer.CurrentCarInfo);
                AutoWeigh();
            });
        }

        /// <summary>Automatic weighing; a truck a hook holds at its weigh (Step 2, e.g. until it has paid) is weighed again every 2 s while it stands.</summary>
        readonly Timer autoWeighTimer = new Timer { Interval = 2000 };

        void AutoWeigh()
        {
            autoWeighTimer.Stop();
            if (IsAutoWeighing && Step < 3 && GetStableWeight(0) != null && !string.IsNullOrWhiteSpace(GetFieldText(FieldCarNumber)) && !Wighing() && Step == 2)
            {
                autoWeighTimer.Start();
            }
        }

        void OnGoneDown(int index)
        {
            Ui(() =>
            {
                if (Step != 0)
                {
                    if (savedComplete)
                    {
                        ShowStep(3, null);
                    }
                    if (!string.IsNullOrEmpty(LastSerialNumber))
                    {
                        Tell(customizer?.BeforeLeaving(LastSerialNumber));
                    }
                    Reset();
                }
            });
        }

        #endregion

        /// <summary>The reading ManualWeighing took for the next ManualSaving.</summary>
        float? takenWeight;

        /// <summary>Weighs the truck in the plate field with the stable weight.</summary>
        public bool Wighing() => Weigh(false);

        /// <summary>Takes the current reading as the weight the next ManualSaving saves.</summary>
        public void ManualWeighing()
        {
            takenWeight = GetCurrentWeight(0);
            ShowMsg(string.Format(MultiLanguage.Instance.Trans("取重 {0}{1}"), takenWeight, BridgeUnit));
        }

        /// <summary>Saves with the weight taken (ManualWeighing) or shown, stable or not (the operator's save button).</summary>
        public void ManualSaving()
        {
            SaveClickCounter++;
            Weigh(true);
            takenWeight = null;
        }

        /// <summary>Shows the weighing records the SQL condition (given by the plug-in) selects.</summary>
        public void ShowWeighList(string title, string where)
        {
            Ui(() =>
            {
                var table = weight_informationBLL.Instance.Dapper.GetDataTable("select * from weight_information where " + where);
                using (var f = new TableViewForm(title, table))
                {
                    f.ShowDialog(this);
                }
            });
        }

        public object GetDevice(string name) => name == nameof(RFIDReader) ? CardWriter : null;

        /// <summary>The weighing step; true when a record was saved.</summary>
        bool Weigh(bool manual)
        {
            try
            {
                return WeighCore(manual);
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                ShowMsg("称重失败:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The plate of the truck saved in this cycle (Step 3: it is not weighed again before it leaves) and whether
        /// its save completed the ticket (its leaving then shows LED step 3).
        /// </summary>
        string savedPlate;
        bool savedComplete;

        /// <summary>
        /// One weigh. Step (IMain.Step, as the plug-ins read it): 0 waiting, 1 a truck standing on the scale, -1 a weigh
        /// begun without it, 2 once the weigh (first or second) is known, before the hooks are asked (a truck a hook
        /// refuses stays there), 3 saved until the truck leaves (OnGoneDown resets to 0).
        /// </summary>
        bool WeighCore(bool manual)
        {
            var opt = SysOptions.Instance;
            if (Step == 0)
            {
                Step = -1;
            }
            var plate = GetFieldText(FieldCarNumber)?.Trim();
            bool asked = string.IsNullOrWhiteSpace(plate) && customizer != null;
            if (asked)
            {
                // Asked before the plate is checked, a plug-in may fill it in (e.g. its default plate).
                var r = customizer.BeforeWeighing(new WeighEventArgs { CarNumber = plate, IsFirst = true });
                Tell(r);
                if (r?.Cancel == true)
                {
                    return false;
                }
                plate = GetFieldText(FieldCarNumber)?.Trim();
            }
            if (string.IsNullOrWhiteSpace(plate))
            {
                ShowMsg(MultiLanguage.Instance.Trans("请输入车号"));
                return false;
            }
            if (Step == 3 && plate == savedPlate)
            {
                ShowMsg(string.Format(MultiLanguage.Instance.Trans("{0} 已称重，请下磅"), plate));
                return false;
            }
            if (customizer != null && plate != hookedPlate)
            {
                // A plate typed and weighed without leaving its field has not been through the plate hooks yet.
                OnPlateTyped(plate);
                plate = GetFieldText(FieldCarNumber)?.Trim();
            }
            if (plateRefused)
            {
                return false;
            }
            float? reading = manual ? (takenWeight ?? GetCurrentWeight(0)) : opt.StableToSave ? GetStableWeight(0) : GetCurrentWeight(0);
            if (reading == null)
            {
                ShowMsg(MultiLanguage.Instance.Trans("重量不稳定"));
                return false;
            }
            decimal weight = (decimal)reading.Value;
            if (!manual && reading.Value < bridges[0].GoUpWeight)
            {
                ShowMsg(MultiLanguage.Instance.Trans("磅上无车"));
                return false;
            }

            var open = weight_informationBLL.Instance.GetIncompletedOrderByCarNumber(plate);
            bool isFirst = open == null;
            Step = 2;

            if (Itrafficlightopen1 && customizer != null)
            {
                var red = customizer.ExcludeRedSignal(plate);
                Tell(red);
                if (red?.Cancel == true)
                {
                    return false;
                }
            }
            if (customizer != null && !asked)
            {
                var r = customizer.BeforeWeighing(new WeighEventArgs { CarNumber = plate, Direction = isFirst ? 0 : 1, IsFirst = isFirst });
                Tell(r);
                if (r?.Cancel == true)
                {
                    return false;
                }
            }
            if (isFirst && (opt.DownloadCarPlan || opt.CarPlanWeighOnly) && !MatchCarPlan(plate))
            {
                return false;
            }
            customizer?.AfterWeighing((double)weight);

            var now = DateTime.Now.ToString(Consts.DateTimeFormat);
            var dic = GetFieldValues();
            // The plug-in's order data ("column" or "column>caption"; "id" is its plan's id) fills what the fields leave empty.
            foreach (var kv in customizer?.OrderInfo ?? Enumerable.Empty<KeyValuePair<string, object>>())
            {
                var column = kv.Key == "id" ? "car_serial" : kv.Key.Split('>')[0];
                if (string.IsNullOrEmpty(dic.TryGetValue(column, out var v) ? Convert.ToString(v) : null))
                {
                    dic[column] = kv.Value;
                }
            }
            dic[FieldCarNumber] = plate;
            string sn;
            if (isFirst)
            {
                sn = weight_informationBLL.Instance.GenSerialNumber(dic);
                dic["id"] = Guid.NewGuid().ToString();
                dic["serial_number"] = sn;
                dic["gross_weight"] = weight;
                dic["gross_weight_time"] = now;
                dic["first_weight_value"] = weight;
                dic["gross_pound_number"] = opt.LaneNum;
                dic["first_weighing_time"] = now;
                dic["create_time"] = now;
                dic["gross_weighman"] = UserLoginManager.UserName;
                dic["data_status"] = StatusUnfinished;
                dic["create_time"] = now;
                // The net weight the ticket before left in the fields is not this weigh's.
                dic.Remove("net_weight");
                if (poundType != PoundTypes.None)
                {
                    dic["pound_type"] = poundType.ToString();
                }
            }
            else
            {
                sn = open.serial_number;
                dic["serial_number"] = sn;
                decimal first = Convert.ToDecimal((object)open.gross_weight ?? 0m);
                decimal gross = Math.Max(first, weight), tare = Math.Min(first, weight);
                dic["gross_weight"] = gross;
                dic["tare_weight"] = tare;
                dic["net_weight"] = gross - tare;
                dic["tare_weight_time"] = now;
                dic["second_weighing_time"] = now;
                dic["second_weight_value"] = weight;
                dic["tare_pound_number"] = opt.LaneNum;
                dic["tare_weighman"] = UserLoginManager.UserName;
                dic["data_status"] = StatusComplete;
                // The completed ticket is due again for the plug-ins' uploads that sent the first weigh (as SaveSplitBill does).
                dic["uploadZcState"] = dic["reupload"] = 0;
                SetFieldText("net_weight", gross - tare);
                WeightInfoHelper.CalculateFormula(dic);
            }
            dic["weighing_time"] = now;
            dic["update_time"] = dic["modifytime"] = now;
            dic["update_user"] = UserLoginManager.UserName;
            if (hostDevices.LastAxleNum is int axles)
            {
                dic["VehicleAxle"] = axles.ToString();
            }

            if (customizer != null)
            {
                var r = customizer.BeforeSaving(new DataSaveArgs { Dic = dic, SN = sn, IsFirst = isFirst, IsManual = manual });
                Tell(r);
                if (r?.Cancel == true)
                {
                    return false;
                }
            }

            Save(dic, sn, isFirst);
            LastSerialNumber = sn;
            savedPlate = plate;
            savedComplete = !isFirst;
            Step = 3;
            ShowStep(isFirst ? 1 : 2, dic);
            if (!isFirst && payment != null && Dec(dic, "money") > 0)
            {
                payment.BeginPayment(new WeightPaymentModel { serial_number = sn, price = Dec(dic, "price"), weight = Dec(dic, "net_weight"), amount = Dec(dic, "money") });
            }
            GetPicture(plate, sn, !isFirst || weight >= 0, isFirst, DateTime.Now.Ticks.ToString());
            ShowMsg(string.Format(MultiLanguage.Instance.Trans(isFirst ? "{0} 一次称重 {1}{2} 已保存" : "{0} 二次称重 {1}{2} 已保存，净重 {3}{2}"),
                plate, weight, BridgeUnit, dic.TryGetValue("net_weight", out var net) ? net : null));

            var saved = customizer?.AfterSaved(sn);
            UploadServices.Saved(sn, isFirst);
            Tell(saved);
            if (IsGateOpenDelay)
            {
                gateHeldFor = sn;
                AskLeaving();
            }
            else if (saved?.OpenGate == true || (customizer?.IsOpenGateAfterSaved(sn) ?? true))
            {
                OpenGate(true, true);
            }
            if (saved?.TurnGreenLight == true)
            {
                TurnGreenLight(true, true);
            }
            RefreshGridData();
            if (saved?.PrintReport == true || (opt.WeighingSavePrint && (!isFirst || opt.IsPrintFirstWeighing)))
            {
                Print(sn);
            }
            return true;
        }

        /// <summary>With IsGateOpenDelay the gate stays shut after a save until BeforeLeaving lets the truck go (asked again every 2 s).</summary>
        readonly Timer leaveTimer = new Timer { Interval = 2000 };
        string gateHeldFor;

        void AskLeaving()
        {
            var r = customizer?.BeforeLeaving(gateHeldFor);
            Tell(r);
            if (r?.Cancel == true)
            {
                leaveTimer.Start();
                return;
            }
            leaveTimer.Stop();
            gateHeldFor = null;
            OpenGate(true, true);
        }

        /// <summary>Writes the record: a new row at the first weigh, the second weigh's columns into it at the second.</summary>
        void Save(Dictionary<string, object> dic, string sn, bool isFirst)
        {
            var columns = new HashSet<string>(weight_informationBLL.Instance.GetFields("weight_information"), StringComparer.OrdinalIgnoreCase);
            var row = dic.Where(kv => columns.Contains(kv.Key) && kv.Value != null && !(kv.Value is string s && s.Length == 0 && kv.Key != "remarks"))
                .ToDictionary(kv => kv.Key, kv => kv.Value);
            if (isFirst)
            {
                weight_informationBLL.Instance.SaveDict(row);
            }
            else
            {
                foreach (var kv in row.Where(kv => kv.Key != "serial_number" && kv.Key != "id"))
                {
                    weight_informationBLL.Instance.UpdateField(sn, kv.Key, kv.Value);
                }
            }
            LogHelper.Trace($"保存称重 {sn} 首次:{isFirst} " + string.Join(",", row.Select(kv => kv.Key + "=" + kv.Value)));
        }

        /// <summary>Matches the plate against the car plans (CheckCarPlanHandler, BeforeCarPlanMatch) and fills the fields from the plan.</summary>
        bool MatchCarPlan(string plate)
        {
            if (customizer != null)
            {
                var r = customizer.CheckCarPlanHandler(plate);
                Tell(r);
                if (r != null)
                {
                    return !r.Cancel;
                }
            }
            var plans = car_planBLL.Instance.MathPlanCarNo(plate, out int errLong);
            if (plans == null || plans.Rows.Count == 0)
            {
                ShowMsg(string.Format(MultiLanguage.Instance.Trans("{0} 没有车辆计划"), plate));
                return !SysOptions.Instance.CarPlanWeighOnly || SysOptions.Instance.AllowNoOrderWeigh;
            }
            var plan = plans.Rows[0];
            customizer?.BeforeCarPlanMatch(plan);
            foreach (DataColumn c in plans.Columns)
            {
                if (FieldExists(c.ColumnName) && string.IsNullOrEmpty(GetFieldText(c.ColumnName)))
                {
                    SetFieldText(c.ColumnName, plan[c]);
                }
            }
            return true;
        }

        /// <summary>Back to waiting for the next truck.</summary>
        public void Reset()
        {
            Ui2(() =>
            {
                Step = 0;
                LastSerialNumber = null;
                hostDevices.ResetAxles();
                hookedPlate = gateHeldFor = savedPlate = null;
                savedComplete = false;
                plateRefused = false;
                leaveTimer.Stop();
                autoWeighTimer.Stop();
                SaveClickCounter = 0;
                if (!SysOptions.Instance.KeepFieldTextAfterSaved)
                {
                    ClearFields();
                }
                payment?.Reset();
                customizer?.Reset();
            });
        }

        static decimal Dec(Dictionary<string, object> dic, string key) => dic.TryGetValue(key, out var v) && decimal.TryParse(Convert.ToString(v), out var d) ? d : 0m;

        /// <summary>Shows a hook's answer: LED, voice, notification.</summary>
        void Tell(CustomizeResponse r)
        {
            if (r == null)
            {
                return;
            }
            if (!string.IsNullOrWhiteSpace(r.Led))
            {
                LedDisplay(r.Led.Split('|'), r.LedDelay);
            }
            if (!string.IsNullOrWhiteSpace(r.Voice))
            {
                Speak(r.Voice);
            }
            if (!string.IsNullOrWhiteSpace(r.Notify))
            {
                ShowMsg(r.Notify);
            }
        }

        string SelectedSerial()
        {
            var row = grid.CurrentRow?.DataBoundItem as weight_informationEntity;
            return row?.serial_number;
        }

        void PrintSelected()
        {
            var sn = SelectedSerial() ?? LastSerialNumber;
            if (!string.IsNullOrEmpty(sn))
            {
                Print(sn);
            }
        }

        /// <summary>Prints the ticket of a record (BeforePrint hook; paper counter).</summary>
        public void Print(string sn)
        {
            try
            {
                var before = customizer?.BeforePrint(sn);
                var table = weight_informationBLL.Instance.GetWeightInfo(sn);
                if (table == null || table.Rows.Count == 0)
                {
                    return;
                }
                var fields = fieldBoxes.Keys.Concat(new[] { "serial_number", "gross_weight", "tare_weight", "net_weight", "weighing_time" }).Distinct(StringComparer.OrdinalIgnoreCase)
                    .Where(f => table.Columns.Contains(f)).Select(f => new KeyValuePair<string, string>(FieldCaption(f), table.Rows[0][f]?.ToString())).ToList();
                var title = string.IsNullOrWhiteSpace(SysOptions.Instance.MainFormTitle) ? "称重单" : SysOptions.Instance.MainFormTitle;
                if (TicketPrinter.Print(title, fields, this))
                {
                    weight_informationBLL.Instance.IncreasePrintTimes(sn);
                    ChangePaperBLL.Instance.CurrentPaperCnt++;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex);
                ShowMsg("打印失败:" + ex.Message);
            }
        }

        void EditSelected()
        {
            var sn = SelectedSerial();
            if (string.IsNullOrEmpty(sn))
            {
                return;
            }
            using (var f = new DataEditForm(sn, fieldBoxes.Keys.ToList(), FieldCaption))
            {
                customizer?.DataEditFormLoaded(f);
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    customizer?.AfterEdited(sn);
                    RefreshGridData();
                }
            }
        }

        /// <summary>Hands the selected record to the plug-in's manual upload (option CustomizeUpLoadByHandEnable).</summary>
        void UploadSelected()
        {
            var sn = SelectedSerial();
            if (!string.IsNullOrEmpty(sn) && customizer != null && customizer.CustomizeUpLoadByHandEnable)
            {
                Tell(customizer.UploadByHand(sn));
            }
        }
    }
}
