/*
 * Decides whether a vehicle arriving at the weighbridge may continue, from either a recognised
 * plate or a scanned QR code. Both entry points reduce their input to a plate number and hand it
 * to CheckQueue, which does nothing unless the HYJCISChekQueue option is on. When the option is
 * on, a plate passes if it matches a preset railway transport plan, has an incomplete weighing
 * order, or has a queue record. Otherwise the returned response cancels the weighing and carries
 * LED, voice and notify text. The option lives on the shared Instanse object, which FrmDRATENEX
 * edits.
 */
using HslCommunication.Core;
using HslCommunication.Profinet.Omron;
using System;
using System.Windows.Forms;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.DRATENEX
{
    [CustomizeKeyAttribute("43cd7aae-b6bd-4fce-b15b-bcf4807c673b", "示例材料公司")]
    public class DRATENEX : Customizer
    {
        /// <summary>
        /// Built once when the class is first used; FrmDRATENEX reads and writes the queue option
        /// on this object.
        /// </summary>
        private static DRATENEX instanse = new DRATENEX();
        /// <summary>
        /// HYJC实例，单实例
        /// </summary>
        public static DRATENEX Instanse
        {
            get { return instanse; }
        }

        bool hYJCISChekQueue;
        /// <summary>
        /// Bound to the stored option of the same key; false makes CheckQueue return the default
        /// response with no lookups.
        /// </summary>
        [Option("HYJCISChekQueue")]
        public bool HYJCISChekQueue
        {
            set { hYJCISChekQueue = value; }
            get { return hYJCISChekQueue; }
        }
        #region 新进车辆
        public override CustomizePlateResponse AfterNewPlate(PlateInfo info)
        {
            string plateNumber = info.Plate;
            return CheckQueue(plateNumber);
        }
        #endregion

        #region 二维码车牌识别
        /// <summary>
        /// TrimStart removes every leading U+FEFF, so a byte-order mark in front of the QR payload
        /// cannot stop the JSON parse; null and empty strings come back as given.
        /// </summary>
        public static string RemoveBom(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return json;
            }
            json = json.TrimStart('\uFEFF');

            return json;

        }
        public override CustomizeResponse OnQRCodeReceived(string qrCode)
        {

            // Returned unchanged if trimming, parsing or the check throws, so an unreadable code
            // leaves Cancel unset rather than rejecting the vehicle.
            CustomizePlateResponse response = new CustomizePlateResponse() { };
            try
            {
                qrCode = RemoveBom(qrCode);
                CarPlanQRCode info = Json.ToObject<CarPlanQRCode>(qrCode);

                LogHelper.Customize("qrCode_Reader" + qrCode);
                LogHelper.Customize("carNumber" + info.carNumber);

                response = CheckQueue(info.carNumber);
            }
            catch (Exception ex)
            {
                LogHelper.Customize("若通讯Reader" + ex.Message);
            }
            return response;
        }




        #endregion
        #region 排队过滤
        private readonly QueueInfoBLL bllInstance = QueueInfoBLL.Instance;
        private readonly NetPortBLL netPortBLL = NetPortBLL.Instance;
        private readonly WeighbridgeSettingBLL settingBLL = WeighbridgeSettingBLL.Instance;
        private readonly car_planBLL carBLL = car_planBLL.Instance;
        readonly weight_informationBLL bll = weight_informationBLL.Instance;
        DateTime lastCheckZcStateTime = DateTime.Now;
        PresetInfoBLL presetInfoBLL = new PresetInfoBLL(PresetType.铁路计划运输计划单);
        /// <summary>
        /// 验证车牌号
        /// </summary>
        /// <param name="carNumber"></param>
        /// <returns></returns>
        public CustomizePlateResponse CheckQueue(string carNumber)
        {
            CustomizePlateResponse response = new CustomizePlateResponse() { };
            if (HYJCISChekQueue)
            {
                LogHelper.Customize("启动排队" + $"DRATENEXIsChekQueue='{HYJCISChekQueue}'");


                if (presetInfoBLL.Get(x => x.Field1 == carNumber) != null)
                {
                    return response;
                }
                ///查询 对应的未完成的单据
                var incompletedOrder = bll.GetIncompletedOrderByCarNumber(carNumber);

                // True when the plate has no incomplete order; a plate that already has one skips
                // the queue lookup and is let through.
                var notComplete = incompletedOrder == null;

                if (notComplete)
                {
                    LogHelper.Customize($"{notComplete}");
                    ///查询排队信息
                    var queueInfo = bllInstance.GetQueueInfoByCarNumber(carNumber);


                    // Only a plate with no preset plan, no incomplete order and no queue record
                    // reaches this rejection.
                    if (queueInfo == null)
                    {
                        LogHelper.Debug($"debug为1是进行下一步,查看一下queueinfo的值{queueInfo}");
                        response = new CustomizePlateResponse()
                        {
                            Cancel = true,
                            Led = carNumber + "请选地磅上磅",
                            Voice = carNumber + "请你下磅",
                            Notify = carNumber + "请你下磅"
                        };
                        return response;
                    }
                }

            }


            return response;
        }
        #endregion
    }
}
