/*
 * Stores and reads system option rows through one shared instance built on the BaseDB data access.
 * BulkInsert replaces the stored rows with a new list inside one transaction. Export returns the
 * rows not marked deleted as JSON. InsertOption and UpdateOption run parameterized statements for
 * the entities given. GetByOption searches the list from GetList in memory.
 */
namespace Weighing.BLL
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using global::Weighing.Entity;

    public class SystemSettingsBLL : BaseDB<SystemSettingsEntity>, IConfigIO
    {
        private SystemSettingsBLL()
        {
        }

        public static SystemSettingsBLL Instance = new SystemSettingsBLL();

        public int BulkInsert(List<SystemSettingsEntity> entitys)
        {
            var trans = db.BeginTrans();
            try
            {
                // New rows are inserted only when the delete removed at least one row. If it
                // removed none, the transaction is rolled back and 0 is returned, so an empty
                // table cannot be filled through this method.
                if (trans.Delete<SystemSettingsEntity>("") > 0)
                {
                    trans.Insert(entitys);
                    trans.Commit();
                    return 1;
                }

                trans.Rollback();
            }
            catch (Exception ex)
            {
                LogHelper.Error("BulkInsert", ex);
                trans.Rollback();
            }

            return 0;
        }

        public override string Export()
        {
            string exString = "select * from " + TableOrView + " where F_DeleteMark = 0";
            var dt = db.GetDataTable(exString);
            return dt.ToJson();
        }

        public int InsertOption(params SystemSettingsEntity[] list)
        {
            // Starting at -1 means a null or empty list returns -1, while UpdateOption returns 0
            // for the same input.
            int num = -1;
            if (list != null && list.Count() > 0)
            {
                // The VALUES list names no columns, so the parameter order must match the table's
                // column order.
                string sql = "INSERT INTO " + TableName + " VALUES(@Option,@Value,@DeleteMark,@Remark,@CreateUser,@ModifyTime)";
                num = db.ExecuteBySql(sql, list);
            }

            return num;
        }

        public int UpdateOption(params SystemSettingsEntity[] list)
        {
            int num = 0;
            if (list != null && list.Count() > 0)
            {
                string sql = "update " + TableName + " set F_Value=@Value where F_Option=@Option";
                num = db.ExecuteBySql(sql, list);
            }

            return num;
        }

        public SystemSettingsEntity GetByOption(string option)
        {
            // Returns null when no row has that option; with duplicates, the first row from
            // GetList wins.
            return GetList().FirstOrDefault((item) => item.Option == option);
        }
    }
}
