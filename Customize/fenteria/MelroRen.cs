/*
 * Gates trucks on plate recognition by whether they have a usable car plan, and copies that plan
 * into OrderInfo. AfterNewPlate checks for an open weighing record first: trucks with one are
 * weighed normally, and trucks without one need a valid plan whose consignee, consigner and
 * variety are all filled in, or the weighing is cancelled with messages. AfterSaved runs when
 * opt.IsInOut is true and passes the saved record's car_serial to car_planBLL.ReeableCarPlan.
 */
using MiniExcelLibs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Weighing;
using Weighing.BLL;
using Weighing.Entity;
using System;
using System.Collections.Concurrent;

namespace Customize.fenteria
{
    [CustomizeKey("D2ECA0BF-C4EA-4712-AEC7-F840417AE539", "fenteria")]
    public class MelroRen : Customizer
    {
        private readonly weight_informationBLL weight_informationBLL = weight_informationBLL.Instance;
        private readonly car_planBLL car_planBLL = car_planBLL.Instance;

        /// <summary>
        /// Private so the static Instance is the only object, and the two BLL fields hold the
        /// shared BLL instances.
        /// </summary>
        private MelroRen()
        {
        }

        /// <summary>
        /// 自定义单例(每个自定义模块都是一个实例)
        /// </summary>
        public static MelroRen Instance = new MelroRen();

        /// <summary>
        /// Starts from a non-cancelling response, so every path that does not set Cancel lets the
        /// weighing continue.
        /// </summary>
        public override CustomizePlateResponse AfterNewPlate(PlateInfo info)
        {
            CustomizePlateResponse response = new CustomizePlateResponse();
            response.Cancel = false;

            string plate = info.Plate;
            //计划单模式，这里进行控制，判断有没有做计划
            if (!weight_informationBLL.ExistsIncompletedOrder(plate))
            {
                // Only trucks without an open order (first weighing) need a plan. A truck with one
                // falls through with Cancel still false and is weighed normally.
                var validCarPlan = car_planBLL.GetValidCarPlanByPlate(plate);
                // With no valid plan for the plate, the weighing is cancelled and the same text
                // goes to the LED, voice and notification outputs.
                if (validCarPlan == null)
                {
                    response.Cancel = true;
                    response.Led = plate + "车未安排";
                    response.Voice = plate + "车未安排";
                    response.Notify = plate + "车未安排";
                    LogHelper.Customize($"车牌号[{plate}],车辆识别成功.");
                    return response;
                }
                else
                {
                    // A value of null, empty or only spaces in any one of these three fields
                    // counts as missing, so a plan with consignee "  " is rejected as incomplete.
                    if (string.IsNullOrWhiteSpace(validCarPlan.consignee) ||
                        string.IsNullOrWhiteSpace(validCarPlan.consigner) || string.IsNullOrWhiteSpace(validCarPlan.variety))
                    {
                        response.Cancel = true;
                        response.Led = plate + "车未安排完整";
                        response.Voice = plate + "车未安排完整";
                        response.Notify = plate + "车未安排完整";
                        LogHelper.Customize($"车牌号[{plate}],车辆识别成功.");
                        return response;
                    }
                    // Only plans that passed both checks get here, so OrderInfo is filled only for
                    // complete plans.
                    AssignTemporaryInfo(validCarPlan);
                }
            }
            return response;
        }

        public override SavedResponse AfterSaved(string serialNumber)
        {
            if (opt.IsInOut)
            {
                // Looks up the record just saved by its serial number; a null record or a blank
                // car_serial takes the error branch.
                var info = weight_informationBLL.GetModelByNo(serialNumber);
                if (!string.IsNullOrWhiteSpace(info?.car_serial))
                {
                    car_planBLL.ReeableCarPlan(info.car_serial);
                }
                else
                {
                    LogHelper.Error("保存后，未获取出计划单号");
                }
            }

            return null;
        }

        /// <summary>
        /// 分配临时节点信息
        /// </summary>
        /// <param name="e">计划单实体</param>
        private void AssignTemporaryInfo(car_planEntity e)
        {
            try
            {
                if (e != null)
                {
                    // Each assignment overwrites any value already stored under that key.
                    OrderInfo["car_number"] = e.car_number;
                    OrderInfo["consignee"] = e.consignee;
                    OrderInfo["consigner"] = e.consigner;
                    OrderInfo["specification"] = e.specification;
                    OrderInfo["variety"] = e.variety;
                    OrderInfo["memo1>一卡通"] = e.memo1;
                    OrderInfo["memo2>流向"] = e.memo2;
                    OrderInfo["memo3>供货商编码"] = e.memo3;
                    OrderInfo["memo4>供应商"] = e.memo4;
                    OrderInfo["memo5>供货单时间"] = e.memo5;
                    OrderInfo["memo6>供货单号"] = e.memo6;
                    OrderInfo["memo7>是否返水"] = e.memo7;
                    OrderInfo["memo8>装货地编码"] = e.memo8;
                    OrderInfo["memo9>装货地名称"] = e.memo9;
                    OrderInfo["memo10>时间计算规则"] = e.memo10;
                    OrderInfo["memo11>全深"] = e.memo11;
                    OrderInfo["memo12>进出厂"] = e.memo12;
                    OrderInfo["memo13>接卸地名称"] = e.memo13;
                    OrderInfo["memo14>接卸地编码"] = e.memo14;
                    OrderInfo["memo15>路上"] = e.memo15;
                    OrderInfo["memo16>称重功能"] = e.memo16;
                    OrderInfo["memo17>托架号"] = e.memo17;
                    OrderInfo["memo18>地磅口岸代码"] = e.memo18;
                    //只保存需要的数据字段，用id字段用来存储计划id
                    OrderInfo["id"] = e.id;

                    // Drops every entry whose value is null or blank, including entries set before
                    // this call. For example, a null memo5 removes its key, but an id of 0 stays
                    // because "0" is not blank.
                    foreach (var kv in OrderInfo)
                    {
                        if (string.IsNullOrWhiteSpace(kv.Value?.ToString()))
                        {
                            OrderInfo.TryRemove(kv.Key, out _);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so AfterNewPlate still returns a
                // response that does not cancel the weighing.
                LogHelper.Error("获取计划单临时数据节点失败" + ex.Message);
            }
        }
    }
}
