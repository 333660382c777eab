/*
 * Copies order values onto a weight record by reflection, matching public instance properties by
 * name. The record's id and data_status are never touched.
 */
using System.Linq;
using System.Reflection;
using Weighing.Entity;

namespace Customize.dalrira
{
    /// <summary>
    /// 订单字段写入称重记录
    /// </summary>
    public static class MesOrderExt
    {
        /// <summary>
        /// 把订单中与称重记录同名的属性（非空值）写到记录上，主键 id 与状态 data_status 除外（后续记录保持待提交）
        /// </summary>
        public static void ToObject(this MesOrderEntity order, weight_informationEntity entity)
        {
            // If either side is null, nothing is copied.
            if (order == null || entity == null) return;
            // The target lookup is rebuilt on every call. It holds only writable properties and
            // leaves out id and data_status, so an order value can never overwrite them.
            var targets = typeof(weight_informationEntity).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.Name != "id" && p.Name != "data_status").ToDictionary(p => p.Name);
            foreach (var source in typeof(MesOrderEntity).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!targets.TryGetValue(source.Name, out var target)) continue;
                var value = source.GetValue(order);
                // Null order values are skipped, so the record keeps whatever it already held for
                // that property.
                if (value == null) continue;
                // When the types are compatible, the value is copied as is. Otherwise only string
                // targets receive value.ToString(): a decimal 12.5 becomes "12.5", but a string
                // source for a decimal target is silently skipped.
                if (target.PropertyType.IsAssignableFrom(source.PropertyType))
                    target.SetValue(entity, value);
                else if (target.PropertyType == typeof(string))
                    target.SetValue(entity, value.ToString());
            }
        }
    }
}
