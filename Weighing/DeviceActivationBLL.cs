/*
 * Keeps one device activation row per device name through a singleton. Save inserts a new row or
 * overwrites the row that has the same name, while UpdateMac changes only the Mac column of the
 * named row.
 */
using System.Linq;
using System.Linq.Expressions;
using System;
using static System.Math;

namespace Weighing
{
    /// <summary>
    /// 硬件的设备类 
    /// </summary>
    public class DeviceActivationBLL : BaseDB<DeviceActivationEntity>
    {
        /// <summary>
        /// 私有构造方法
        /// </summary>
        private DeviceActivationBLL() { }

        /// <summary>
        /// 实例方法
        /// </summary>
        public static readonly DeviceActivationBLL Instance = new DeviceActivationBLL();
        /// <summary>
        /// 保存
        /// </summary>
        public int Save(DeviceActivationEntity e)
        {
            // All rows are loaded and matched on Name in memory; if names repeat, the first match
            // wins.
            var b = GetList().FirstOrDefault(t => t.Name == e.Name);
            if (b == null)
            {
                return this.db.Insert(e);
            }
            else
            {
                // Taking the stored Id makes the update overwrite that row instead of adding a
                // second one with the same name.
                e.Id = b.Id;
                return this.db.Update(e, e.Id);
            }
        }

        /// <summary>
        /// 更新设备的Mac地址
        /// </summary>
        /// <param name="name">设备名称</param>
        /// <param name="mac">Mac地址</param>
        /// <returns>受影响的行数</returns>
        public int UpdateMac(string name, string mac)
        {
            // Arguments bind by position, so name must come first (@0) and mac second (@1).
            return Execute("update Device_Activation set Mac=@1 where name=@0", name, mac);
        }
    }
}
