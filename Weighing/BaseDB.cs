/*
 * Base class over DBService<T> that adds JSON import and export. Import parses JSON into a
 * List<T>, deletes each row by primary key and then inserts all the rows in one transaction, so
 * imported rows replace stored rows with the same key. Export serializes GetList() back to JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Weighing.Entity;
using Weighing.Comm;

namespace Weighing
{
    public class BaseDB<T> : DBService<T> where T : BaseEntity, new()
    {
        readonly object _lock = new object();

        public BaseDB()
        {
        }

        /// <summary>
        /// 刷新缓存
        /// </summary>
        public void RefreshCache()
        {
        }

        public virtual string DeleteSql()
        {
            // With TableOrView "car_plan" and PrimaryKey "KeyId" this gives "DELETE FROM car_plan
            // WHERE KeyId=@KeyId", and the parameter takes its name from the key.
            return "DELETE FROM " + TableOrView + " WHERE " + PrimaryKey + "=@" + PrimaryKey;
        }

        /// <summary>
        /// 数据导入
        /// </summary>
        /// <param name="strJson"></param>
        /// <returns></returns>
        public virtual int Import(string strJson)
        {
            try
            {
                List<T> l_Rows = Json.ToList<T>(strJson);
                var bll = db.BeginTrans();
                try
                {
                    // 先删，再入
                    string strDeleteSql = DeleteSql();
                    // The delete runs before the insert so rows already stored under the same keys
                    // don't collide.
                    bll.ExecuteBySql(strDeleteSql, l_Rows);
                    var num = bll.Insert(l_Rows, TableOrView);
                    bll.Commit();
                    return num;
                }
                catch (Exception ex)
                {
                    LogHelper.Error("数据导入失败：", ex);
                    db.Rollback();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("数据格式错误：", ex);
            }
            // Returns 0 when parsing or the transaction fails; the error is logged, not thrown.
            return 0;
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <returns></returns>
        public virtual string Export()
        {
            // Dates are written as yyyy-MM-dd HH:mm:ss.
            return Json.ToJson(GetList(), "yyyy-MM-dd HH:mm:ss");
        }
    }
}
