/*
 * Decides whether a vehicle's net weight exceeds its stored limit by more than the configured
 * percentage. GetGapWeight looks up the limit by car number in the third-party database and yields
 * 0 when the server IP is unset or no row matches, in which case IsOverload returns false. For
 * example, a limit of 40 with a 10 percent allowance gives 44, so a net weight of 45 is an
 * overload. Exceptions are logged and also give false.
 */
using System;
using Weighing.BLL;

namespace Weighing
{
    public class OverloadLimitHelper
    {
        private static readonly SysOptions sysOptions;
        static OverloadLimitHelper()
        {
            sysOptions = SysOptions.Instance;
        }

        public static bool IsOverload(string carNumber, decimal netWeight)
        {
            try
            {
                var fleetWeight = GetGapWeight(carNumber);
                if (fleetWeight > 0)
                {
                    var threshold = fleetWeight * (1 + sysOptions.OverloadLimitPercent.ToDecimal() / 100);
                    return netWeight > threshold;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("IsOverload:" + ex.ToString());
            }
            return false;
        }

        private static decimal GetGapWeight(string carNumber)
        {
            decimal result = 0;
            if (sysOptions.OverloadLimitDbIp.IsEmpty())
            {
                LogHelper.Error("接口服务器IP未配置，请配置后重启软件生效");
                return result;
            }
            string sql = "SELECT * FROM sys_field WHERE `value` = @0 AND ckey = 'raodiWeight' limit 1";
            var table = ThirdPartyBLL.Instance.GetDataTable(sql, carNumber);
            if (table.Rows.Count > 0)
            {
                result = Utils.StrToDecimal(table.Rows[0]["vkey"].ToString(), 0);
            }
            return result;
        }
    }
}
