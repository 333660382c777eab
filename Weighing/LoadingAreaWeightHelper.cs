/*
 * Compares a vehicle's scale weight with the latest net weight recorded for the same plate in an
 * external database. IsOverload calls GetCheckWeight, which queries through ThirdPartyBLL and
 * picks one of two stored weights by comparing two timestamps. Settings come from the SysOptions
 * instance captured in the static constructor.
 */
using System;
using System.Data;
using Weighing.BLL;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// 装货区设备 上磅重量判定帮助类
    /// </summary>
    public class LoadingAreaWeightHelper
    {
        private static readonly SysOptions _options;

        static LoadingAreaWeightHelper()
        {
            _options = SysOptions.Instance;
        }
        public LoadingAreaWeightHelper()
        {
        }
        /// <summary>
        /// Returns true only when the absolute difference exceeds LoadingAreaWeightRange. For
        /// example, 30.5 against a reference of 30.0 with a range of 0.3 differs by 0.5 and is
        /// flagged. A reference of 0, which comes back when the database is unconfigured or has no
        /// row, flags any weight above the range. Exceptions are logged and reported as false.
        /// </summary>
        public static bool IsOverload(string carNumber, decimal weight, out decimal outCheckWeight)
        {
            outCheckWeight = 0;
            try
            {
                decimal weigth = GetCheckWeight(carNumber);
                outCheckWeight = weigth;
                if (Math.Abs(weight - weigth) > (decimal)_options.LoadingAreaWeightRange)
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error("上磅重量判定异常", ex);
            }
            return false;
        }

        /// <summary>
        /// 获取待检测的重量
        /// </summary>
        /// <returns></returns>
        private static decimal GetCheckWeight(string carNumber)
        {
            decimal weight = 0;
            if (_options.OverloadLimitDbIp.IsEmpty())
            {
                LogHelper.Error("未配置二次超限除效减重系统的数据库连接,请尽快进行配置！");
                return weight;
            }

            // Single quotes are doubled so the plate can sit inside the SQL string literal. A null
            // plate stays null and interpolates as an empty literal.
            string safeCarNumber = carNumber?.Replace("'", "''");
            string sql =
      $"SELECT TOP 1 * FROM WB_WeighingNumberV2 (NOLOCK) WHERE VehicleNumber = '{safeCarNumber}' ORDER BY AddTime DESC";
            DataTable dt = ThirdPartyBLL.Instance.GetDataTable(sql);
            if (dt.Rows.Count > 0)
            {
                decimal.TryParse(dt.Rows[0]["IntakeNetWeight"].ToString(), out decimal intakeNetWeight);
                decimal.TryParse(dt.Rows[0]["LightningNetWeight"].ToString(), out decimal lightningNetWeight);
                DateTime.TryParse(dt.Rows[0]["IntakeTime"].ToString(), out DateTime intakeTime);
                DateTime.TryParse(dt.Rows[0]["PreLightningTime"].ToString(), out DateTime preLightningTime);
                // Equal times select the intake weight, and otherwise the lightning weight is
                // used. Unparsable fields become 0 or DateTime.MinValue, so two empty times also
                // count as equal.
                if (intakeTime == preLightningTime)
                {
                    weight = intakeNetWeight;
                    LogHelper.Trace($"入日赋车辆最后一次数据时间为{intakeTime} 过磅时间为{preLightningTime} 使用入日赋重量判定");
                }
                else
                {
                    weight = lightningNetWeight;
                    LogHelper.Trace($"入日赋车辆最后一次数据时间为{intakeTime} 过磅时间为{preLightningTime} 使用闪电系统重量判定");
                }
            }

            return weight;
        }
    }
}
