using System;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 供应商/发货方（PresetInfo1：Field1 云端ID，Field2 名称，Field3 编码）
    /// </summary>
    public class PresetInfo1BLL : DataDB<PresetInfo1Entity>
    {
        /// <summary>
        /// 找不到供应商编码时用的编码
        /// </summary>
        public const string DEFAULT_SUPPLIER = "000";

        private PresetInfo1BLL()
        {
        }

        private static readonly Lazy<PresetInfo1BLL> _instance = new Lazy<PresetInfo1BLL>(() => new PresetInfo1BLL());

        public static PresetInfo1BLL Instance
        {
            get { return _instance.Value; }
        }

        /// <summary>
        /// 按名称取供应商编码，找不到返回 null
        /// </summary>
        public string GetSupplierCodeByName(string name)
        {
            if (string.IsNullOrWhiteSpace(name)) return null;
            // The name is trimmed and sent as parameter @0, never spliced into the SQL. Only the
            // first matching row's code is returned when several share a name.
            return db.ExecuteScalar<string>("SELECT Field3 FROM " + TableOrView + " WHERE Field2=@0", name.Trim());
        }
    }

    /// <summary>
    /// 备份称重数据表
    /// </summary>
    public class BackupWeighingDataBLL
    {
        /// <summary>
        /// 备份表名
        /// </summary>
        public static string tablename = "backupweighingdata";
    }
}
