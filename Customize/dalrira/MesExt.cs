/*
 * Ext.NotEmpty is a null-safe check that a sequence has at least one item. MesExt.ToMesWeight
 * copies a weight record into the DTO sent back to MES, converting the weight and time fields
 * through ToDecimal, ToDateTimeOrNull and ToDateTime.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Weighing;
using Weighing.Entity;

namespace Customize.dalrira
{
    /// <summary>
    /// 集合判空
    /// </summary>
    public static class Ext
    {
        /// <summary>
        /// 集合不为 null 且至少有一项
        /// </summary>
        public static bool NotEmpty<T>(IEnumerable<T> items) => items != null && items.Any();
    }

    /// <summary>
    /// MES 磅单与称重记录之间的转换
    /// </summary>
    public static class MesExt
    {
        /// <summary>
        /// 称重记录转为回传 MES 的磅单：单号、站点、行号、物料、条码分别取 memo11、memo10、memo12、memo13、memo14
        /// </summary>
        public static MesWeightDto ToMesWeight(this weight_informationEntity info)
        {
            // A null record yields a null DTO, so callers must check the result before sending it.
            if (info == null) return null;
            // memo11 to memo14 are written twice, once under the MES field names (docNumber,
            // docLineNumber, materialCode, barcodeNumber) and once under their own names, so both
            // carry the same values. update_time goes through ToDateTime, while the three weighing
            // times go through ToDateTimeOrNull.
            return new MesWeightDto
            {
                car_number = info.car_number,
                net_weight = info.net_weight.ToDecimal(),
                weighing_time = info.weighing_time.ToDateTimeOrNull(),
                first_weighing_time = info.first_weighing_time.ToDateTimeOrNull(),
                second_weighing_time = info.second_weighing_time.ToDateTimeOrNull(),
                docNumber = info.memo11,
                stationId = info.memo10,
                unit1 = info.unit1,
                update_user = info.update_user,
                update_time = info.update_time.ToDateTime(),
                remarks = info.remarks,
                docLineNumber = info.memo12,
                materialCode = info.memo13,
                barcodeNumber = info.memo14,
                memo11 = info.memo11,
                memo12 = info.memo12,
                memo13 = info.memo13,
                memo14 = info.memo14
            };
        }
    }
}
