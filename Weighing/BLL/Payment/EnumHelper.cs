/*
 * Turns an enum or other convertible value into the text of its integer value, or into an empty
 * string.
 */
using System;

namespace Weighing.BLL.Payment
{
    /// <summary>
    /// 获取枚举的int类型值
    /// </summary>
    public class EnumHelper
    {
        /// <summary>
        /// 获取枚举的int类型值
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public static string GetValue<T>(T request)
        {
            if (request == null) return string.Empty;
            int value;
            try
            {
                value = Convert.ToInt32(request);
            }
            catch (Exception)
            {
                value = 0;
            }
            // Zero and failed conversions both end here as empty, so a member with value 0 looks
            // the same as no value; a member with value 3 gives "3".
            if (value != 0)
            {
                return value.ToString();
            }
            return string.Empty;
        }
    }
}
