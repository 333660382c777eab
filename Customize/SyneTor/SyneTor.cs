/*
 * Ties each weighing to a work-order number read from an RFID card. CardReceived stores the card
 * number and, if an open weight record holds that number in memo10, corrects the plate and
 * triggers a manual weigh and save. BeforeSavingInProcess enforces a binding in the preset table.
 * The first weighing binds card to plate; the second checks the card against the stored record and
 * removes the binding. Reset clears the card, so a later weighing needs a fresh read.
 */
using System;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.SyneTor
{
    /// <summary>
    /// 龙岩中福木业定制
    /// </summary>
    [CustomizeKey("CEDC979C-F1F8-431F-8739-06914240AAB5", "dranotec")]
    public class SyneTor : CustomizerBase
    {
        /// <summary>
        /// Set by CardReceived and cleared by Reset; BeforeSavingInProcess refuses to save while it
        /// is blank.
        /// </summary>
        private string _currentCardId;

        /// <summary>
        /// 客户端当前正在使用的卡片编号
        /// </summary>
        public string CurrentCardId => _currentCardId;

        readonly PresetInfoBLL presetInfoBLL = new PresetInfoBLL(PresetType.WorkerNo);

        readonly weight_informationBLL weight_informationBLL = weight_informationBLL.Instance;



        public SyneTor()
        {
            // Subscribes only if IMain is available and exposes a device named RFIDReader of type
            // RFIDReader at construction time. Otherwise no card reads reach this class.
            RegisterEvent();
        }

        public override CustomizeResponse BeforeSavingInProcess(WeighDataSaveEventArgs args)
        {
            var response = new CustomizeResponse();
            var dataDic = args.DataDic;
            var isFirstWeigh = args.IsFirstWeigh;
            var plate = dataDic["Plate"]?.ToString();

            string key = CurrentCardId;

            if (string.IsNullOrWhiteSpace(key))
            {
                var operationStep = isFirstWeigh ? "第一" : "第二";
                response.VoiceMessage = response.LEDMessage = response.NotifyMessage = $"{plate}禁止{operationStep}次过磅：未配置作业单编号";
                response.Cancel = true;
                return response;
            }

            PresetInfoEntity presetInfoEntity = null;
            // On the first weighing, a plate already present in Field2 or a card already present
            // in Field1 blocks the save, so each plate and each card can hold only one open
            // binding.
            if (isFirstWeigh)
            {
                presetInfoEntity = getPresetInfoEntity_Field2(plate);
                if (presetInfoEntity != null)
                {
                    response.LEDMessage = $"{plate}禁止第一次过磅";
                    response.NotifyMessage = response.VoiceMessage = $"{plate}禁止第一次过磅：已过皮称";
                    response.Cancel = true;
                }
                else
                {
                    presetInfoEntity = getPresetInfoEntity_Field1(key);
                    if (presetInfoEntity != null)
                    {
                        response.LEDMessage = $"{plate}禁止第一次过磅";
                        response.NotifyMessage = response.VoiceMessage = $"作业单已使用，请换作业单，作业单号为：{presetInfoEntity?.Field2}";
                        response.Cancel = true;
                    }
                    else
                    {
                        // The card number goes into the weighing data, and a preset row with
                        // Field1 set to the card and Field2 set to the plate is inserted. A failed
                        // insert only sets messages; it does not cancel the save.
                        dataDic["WorkerNo"] = key;//保存到称重表字段
                        presetInfoEntity = new PresetInfo10Entity()
                        {
                            Field1 = key,
                            Field2 = plate,
                        };
                        if (presetInfoBLL.Insert(presetInfoEntity, true) < 1)
                        {
                            response.LEDMessage = response.VoiceMessage = response.NotifyMessage = $"{plate}绑定作业单失败";
                        }
                    }
                }
            }
            else
            {
                // On the second weighing, the card must still be bound and must equal memo10 of
                // the weight record whose ID is in the data dictionary, the same column
                // CardReceived searches. On a match, the binding is deleted so card and plate are
                // free again.
                presetInfoEntity = getPresetInfoEntity_Field1(key);
                if (presetInfoEntity == null)
                {
                    response.LEDMessage = $"{plate}禁止第二次过磅";
                    response.VoiceMessage = $"{plate}禁止第二次过磅：不是第一次过磅保存的作业单";
                    response.NotifyMessage = $"作业单{key}不是第一次过磅保存数据";
                    response.Cancel = true;
                }
                else
                {
                    string weightId = dataDic[WeightTableFieldNames.ID].ToString();
                    weight_informationEntity weight_InformationEntity = weight_informationBLL.GetModelByNo(weightId);
                    if(key != weight_InformationEntity.memo10)
                    {
                        response.LEDMessage = $"{plate}禁止第二次过磅";
                        response.NotifyMessage = response.VoiceMessage = $"{plate}禁止第二次过磅：不是第一次过磅保存的作业单";
                        response.Cancel = true;
                    }
                    else
                    {
                        dataDic["WorkerNo"] = key;//保存到称重表字段

                        // A failed delete likewise only reports and lets the save proceed.
                        if (presetInfoBLL.Delete(presetInfoEntity.ID) < 1)
                        {
                            response.LEDMessage = response.VoiceMessage = response.NotifyMessage = $"{plate}解绑作业单子失败";
                        }
                    }
                }
            }



            return response;
        }
        /// <summary>
        /// Because the card is cleared before base.Reset, the next save fails the blank-card check
        /// until a new card is read.
        /// </summary>
        public override void Reset()
        {
            _currentCardId = string.Empty;
            base.Reset();
        }

        private void RegisterEvent()
        {
            if (IMain?.GetDevice("RFIDReader") is RFIDReader reader)
            {
                reader.CardIDReceived += CardReceived;
            }
        }

        private void CardReceived(object sender, CardIDventArgs e)
        {
            var val = e?.CardID;
            _currentCardId = val;
            var key = val;
            ErrorLog($"当前的作业单号Key：{key}");
            try
            {
                if (!string.IsNullOrWhiteSpace(key))
                {
                    // Only records with status 1 are searched; when one is found, its stored plate
                    // replaces the recognized plate before weighing and saving are started.
                    weight_informationEntity weight_InformationEntity = getDataModelByFirstGrossNo(key);
                    if (weight_InformationEntity != null)
                    {
                        var plate = weight_InformationEntity.car_number;
                        IMain.CorrectPlate(plate);

                        IMain.ManualWeighing();
                        IMain.ManualSaving();
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog("RFID读到卡号后处理异常：" + ex.Message);
            }


        }

        /// <summary>
        /// Both preset lookups log and return null when the query throws, so callers treat a failed
        /// query the same as no binding found.
        /// </summary>
        private PresetInfoEntity getPresetInfoEntity_Field2(string eqpNo)
        {
            PresetInfoEntity retEntity = null;
            try
            {
                retEntity = presetInfoBLL.Get(p => p.Field2 == eqpNo);
            }
            catch (Exception ex)
            {
                ErrorLog($"根据车牌查找预设信息异常：" + ex.Message);
            }
            return retEntity;
        }
        private PresetInfoEntity getPresetInfoEntity_Field1(string eqpNo)
        {
            PresetInfoEntity retEntity = null;
            try
            {
                retEntity = presetInfoBLL.Get(p => p.Field1 == eqpNo);
            }
            catch (Exception ex)
            {
                ErrorLog($"获取工位mac：{eqpNo}绑定客户端预设信息异常：" + ex.Message);
            }
            return retEntity;
        }
        private weight_informationEntity getDataModelByFirstGrossNo(string num)
        {
            weight_informationEntity retEntity = null;
            try
            {
                return weight_informationBLL.Get(" AND memo10 = @0 AND status = @1 ", num, "1");
            }
            catch (Exception ex)
            {
                ErrorLog("根据作业单不获取称重数据异常：" + ex.Message);
            }
            return retEntity;
        }


    }
}
