/*
 * Fills consigner, consignee, variety and specification from the vehicle record bound to a swiped
 * card. Values go straight onto the form when the car number field already has text, and into
 * OrderInfo otherwise.
 */
using Weighing.BLL;
using Customize.draverio;
using Weighing.Entity;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Weighing;

namespace Customize.刷卡带货品
{
    [CustomizeKey("5833EEBD-4413-4287-AFA0-0A6A3371B9E6", "刷卡带出货品")]
    public class CustCardBindingGoods : Customizer
    {

        private readonly CarFileBLL fjz = CarFileBLL.Instance;

        private CustCardBindingGoods() { }
        /// <summary>
        /// The private constructor makes this static field the only way to get an instance.
        /// </summary>
        public static CustCardBindingGoods Instance = new CustCardBindingGoods();


        public override CustomizePlateResponse AfterCardReceived(string cardId)
        {
            var res = new CustomizePlateResponse();
            try
            {
                if (string.IsNullOrWhiteSpace(cardId)) return res;

                CarFileModel plateNumber = fjz.GetCarFileByCardId(cardId);

                if (plateNumber != null)
                {
                    // Only this branch sets res.Cancel.
                    if (!string.IsNullOrWhiteSpace(IMain.GetFieldText("car_number")))
                    {
                        res.Cancel = true;
                        Dictionary<string, object> dataDic = new Dictionary<string, object>
                        {
                            ["consigner"] = plateNumber.Supplier,
                            ["consignee"] = plateNumber.Customer,
                            ["variety"] = plateNumber.Goods,
                            ["specification"] = plateNumber.Specs,
                        };
                        // Drops blank entries (x.Value + "" turns null into ""), so only non-blank
                        // values reach SetFieldText. For example, Supplier "A" with a null
                        // Customer passes only consigner.
                        dataDic = dataDic.Where(x => !string.IsNullOrWhiteSpace(x.Value + "")).ToDictionary(x => x.Key, x => x.Value);

                        IMain.SetFieldText(dataDic);
                    }
                    else
                    {
                        // Unlike the form branch, null or empty values are stored here as they
                        // are.
                        OrderInfo["consigner"] = plateNumber.Supplier;
                        OrderInfo["consignee"] = plateNumber.Customer;
                        OrderInfo["variety"] = plateNumber.Goods;
                        OrderInfo["specification"] = plateNumber.Specs;
                    }
                }
                else
                {
                    // An unknown card leaves the form and OrderInfo untouched and only sets the
                    // notice.
                    res.Notify = "未找到的卡：" + cardId;
                }
            }
            catch (Exception ex)
            {
                // The error is logged and res is still returned, with whatever was set before the
                // failure.
                LogHelper.Error("获取拓展码卡信息出错：" + ex.Message);
            }
            return res;
        }
    }
}
