/*
 * Reads and updates weighbridge settings through the inherited BaseDB access.
 */
using Dapper;
using System.Linq;
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 地磅设置的相关操作
    /// </summary>
    public class WeighbridgeSettingBLL : BaseDB<WeighbridgeSettingEntity>
    {
        private WeighbridgeSettingBLL() { }

        public static readonly WeighbridgeSettingBLL Instance = new WeighbridgeSettingBLL();

        /// <summary>
        /// Each read loads the whole list again and returns null if no bridge is enabled.
        /// </summary>
        public WeighbridgeSettingEntity FirstEnableBridge => GetList().FirstOrDefault(t => t.Enable == true);

        /// <summary>
        /// 一次性修改各种单位
        /// </summary>
        public int UpdateUnit(string unit, string morethan, string lessthan, string oscillation, int scaleDivision, int meterId, int digits)
        {
            // The statement has no filter, so the units, thresholds, meter and digits change on
            // every settings row at once. It returns the affected row count from Execute.
            string sql = "update br_weighbridge_setting set unit=@unit,morethan=@morethan,lessthan=@lessthan,oscillation=@oscillation,scale=@scaleDivision,meterId=@meterId,digits=@digits";
            return db.Execute(sql, new object[] { unit, morethan, lessthan, oscillation, scaleDivision, meterId, digits });
        }
    }
}
