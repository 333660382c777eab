/*
 * Keeps per-table rows that say which fields are shown in lists or edited, and lines them up with
 * the table's real columns. GetOptions is the shared entry point: when a table has no rows yet it
 * calls FixData, which diffs the live column list against the stored field names, deletes rows for
 * vanished columns, inserts rows for new ones, and then reads again. GetSelectString,
 * GetDisplayFields and GetEditableFieldOptions all filter and order the GetOptions result.
 * IsInited only compares counts. Callers normally go through the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;

using Dapper;
using SqlSugar;
using System.Reflection;
using System.Reflection.Emit;
using System.Data.SqlClient;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class FieldOptionBLL : BaseDB<FieldOptionEntity>
    {
        private readonly MultiLanguage blu = MultiLanguage.Instance;

        public FieldOptionBLL() { }

        /// <summary>
        /// Shared instance for callers; the constructor is public, so separate instances can still
        /// be made.
        /// </summary>
        public static readonly FieldOptionBLL Instance = new FieldOptionBLL();

        public bool IsInited(string table)
        {
            // Initialization is judged by count alone: a table with 12 columns and 12 stored rows
            // counts as initialized, while 11 rows does not. Names are not compared.
            string[] buf = ((car_planBLL)car_planBLL.Instance).GetFields(table);

            var list = GetList().Where(u => u.TableName == table);

            if (buf.Length == list.Count())
            {
                return true;
            }

            return false;
        }

        public string GetSelectString(string table)
        {
            // Visible field names are sorted by OrderInList and joined with commas, for example
            // "Id,CarNo,Weight", for use as a SELECT column list.
            var buf = GetOptions(table).Where(u => u.ShowInList == true).OrderBy(u => u.OrderInList).Select(u => u.FieldName);
            var str = string.Join(",", buf);

            // With no visible fields the result is "*", so the column list is never empty.
            if (string.IsNullOrWhiteSpace(str))
                str = "*";

            return str;
        }

        /// <summary>
        /// 获取要显示的字段
        /// </summary>
        public IEnumerable<string> GetDisplayFields(string table)
        {
            return GetOptions(table)
                .Where(u => u.ShowInList == true)
                .OrderBy(u => u.OrderInList)
                .Select(u => u.FieldName);
        }

        /// <summary>
        /// 获取能编辑的字段
        /// </summary>
        public IEnumerable<FieldOptionEntity> GetEditableFieldOptions(string table)
        {
            var buf = GetOptions(table);

            // If at least one field is marked editable, only those are returned, sorted by
            // EditableOrder. If none is marked, every option for the table is returned in the
            // order GetOptions yields it.
            if (buf.Count(u => u.Editable == true) > 0)
            {
                buf = buf
                    .Where(u => u.Editable == true)
                    .OrderBy(u => u.EditableOrder);
            }

            return buf;
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        public IEnumerable<FieldOptionEntity> GetOptions(string table)
        {
            var options = GetList().Where(u => u.TableName == table);

            // An empty result triggers one repair and one reread. If FixData fails, the reread can
            // still be empty, and that empty sequence is returned.
            if (options != null && !options.Any())
            {
                FixData(table);

                options = GetList().Where(u => u.TableName == table);
            }

            return options;
        }

        /// <summary>
        /// 修改字段配置
        /// </summary>
        public int UpdateOption(FieldOptionEntity entity)
        {
            // Matches the row by entity.Id and returns the count reported by db.Update.
            return this.db.Update(entity, entity.Id);
        }

        /// <summary>
        /// 修订数据
        /// </summary>
        public void FixData(string table)
        {
            // A blank table name skips the repair entirely.
            if (!string.IsNullOrWhiteSpace(table))
            {
                try
                {
                    var buf = ((weight_informationBLL)weight_informationBLL.Instance).GetFields(table);                    
                    var option_fields = GetList(u => u.TableName == table).Select(u => u.FieldName);
                    // Set differences: columns {A,B,C} with stored fields {B,C,D} remove D and add
                    // A. Except also drops duplicate names.
                    var remove_fields = option_fields.Except(buf);
                    var add_fields = buf.Except(option_fields);

                    if(remove_fields != null && remove_fields.Count() > 0)
                    {
                        RemoveOptions(table, remove_fields);
                    }

                    if (add_fields != null && add_fields.Count() > 0)
                    {
                        InsertOptions(table, add_fields);
                    }
                }
                catch (Exception ex)
                {
                    // The error is logged and swallowed, so GetOptions still returns whatever rows
                    // exist.
                    LogHelper.Error($"修订表{table}的字段显示配置数据失败！{ex.Message}");
                }
            }
        }

        /// <summary>
        /// 删除配置
        /// </summary>
        /// <param name="table">表名</param>
        /// <param name="fields">字段</param>
        private int RemoveOptions(string table, IEnumerable<string> fields)
        {
            int result = 0;

            if (!string.IsNullOrWhiteSpace(table) && fields != null && fields.Count() > 0)
            {
                foreach (var buf in fields)
                {
                    // Runs one delete per field name and adds up the deleted-row counts.
                    result += base.Delete(u => u.TableName == table && u.FieldName == buf);
                }
            }

            return result;
        }

        /// <summary>
        /// 批量添加配置
        /// </summary>
        public int InsertOptions(string table, IEnumerable<string> fields)
        {
            int result = 0;

            if (!string.IsNullOrWhiteSpace(table) && fields != null && fields.Count() > 0)
            {
                var buf = new List<FieldOptionEntity>();
                // Numbering restarts at 1 on each call, so new fields A and B get 1 and 2 for both
                // list and editor order, whatever numbers existing rows already hold.
                int order = 1;

                foreach (var field in fields)
                {
                    var item = new FieldOptionEntity()
                    {
                        TableName = table,
                        FieldName = field,
                        OrderInList = order,
                        OrderInEditor = order
                    };

                    buf.Add(item);

                    order++;
                }

                result = this.InsertByList(buf);
            }

            return result;
        }

    }
}
