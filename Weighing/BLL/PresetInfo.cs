/*
 * A generic data-access class for entities derived from PresetInfoEntity; SaveDict inserts a raw
 * column dictionary and uses the class's TableOrView when no table name is given.
 */
using System.Collections.Generic;
using MiroTix.SqlSugar;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class PresetInfo<T> : DataDB<T> where T : PresetInfoEntity, new()
    {
        public PresetInfo()
        {

        }

        /// <summary>
        /// 保存Dict
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public int SaveDict(Dictionary<string, object> dict, string tableName)
        {
            if (tableName.IsEmpty())
            {
                tableName = this.TableOrView;
            }
            // PrimaryKey supplies the key column for the insert, and the method returns Insert's
            // own integer result.
            return this.db.Insert(dict, tableName, PrimaryKey, false);
        }
    }
}
