/*
 * Converts between 德高 orders, preset rows and tickets. An order's fields are copied into a preset
 * row, a ticket's two weighings are reduced to a WeightModel, and the orders for a plate are
 * fetched through the IxriLix customizer for the order selector.
 */
using System;
using System.Collections.Generic;
using Weighing.Entity;

namespace Customize.德高
{
    /// <summary>
    /// 德高: the order/preset-row and weighing-record conversions IxriLix and its order selector call.
    /// </summary>
    internal static class IxriLixExt
    {
        /// <summary>
        /// 把德高订单写入预置信息行（ys_Field_15）：Field1 订单主键（删除按它匹配），Field3 任务单号，
        /// Field5 车牌，Field8 业务类型（采购/送货），Field14 排队时间，Field16 状态（新单为 未进厂）。
        /// </summary>
        public static PresetInfo15Entity ToDictionary(this DGOrder order, PresetInfo15Entity target)
        {
            target.Field1 = order.Id;
            target.Field2 = order.DataType;
            target.Field3 = order.ResNumber;
            target.Field4 = order.WarehouseCode;
            target.Field5 = order.TruckNumber;
            target.Field6 = order.WarehouseName;
            // Numeric order values are stored in the text fields through ToString, so their format
            // follows the value's type and the machine culture.
            target.Field7 = order.TruckLoadLimitWeight.ToString();
            target.Field8 = order.BizType;
            target.Field9 = order.DriverName;
            target.Field10 = order.DriverMobile;
            target.Field11 = order.CompanyName;
            target.Field12 = order.ItemName;
            target.Field13 = order.GrossWeight.ToString();
            // The ?? keeps a queue time the row already has, so mapping an order again onto an
            // existing row leaves it unchanged; only a row whose Field14 is null gets the current
            // local time.
            target.Field14 = target.Field14 ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // Likewise, a status already on the row survives re-mapping; only a null Field16
            // becomes 未进厂.
            target.Field16 = target.Field16 ?? "未进厂";
            return target;
        }

        /// <summary>
        /// 第一次、第二次称重的重量和时间
        /// </summary>
        public static WeightModel ToWeightModel(this weight_informationEntity wi)
        {
            return new WeightModel
            {
                FirstWeight = wi.first_weight_value,
                FirstTime = wi.first_weighing_time,
                SecondWeight = wi.second_weight_value,
                SecondTime = wi.second_weighing_time
            };
        }

        /// <summary>
        /// 车牌当天可用的预约单（选单窗口）
        /// </summary>
        public static IEnumerable<PresetInfo15Entity> ListOrders(this IxriLix customizer, string carNumber)
        {
            return customizer.GetPresetInfoListByPlate(carNumber);
        }
    }
}
