/*
 * Turns a field's DropDownList text into choices. Text containing '|' is split literally. Text of
 * the form "table/field" runs a query for that column, but only if both names pass
 * IsSafeIdentifier. On any failure it logs and returns an empty array.
 */
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;

using Dapper;
using SqlSugar;
using System.Reflection.Emit;
using System.Data.SqlClient;

using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// FieldOptionEntity 对象的扩展方法
    /// </summary>
    public static class FieldOptionExt
    {
        /// <summary>
        /// 获取字段的下拉列表
        /// </summary>
        public static string[] GetDropDownList(this FieldOptionEntity entity)
        {
            string[] buf = new string[0];
            var str = entity?.DropDownList ?? string.Empty;

            if (!string.IsNullOrWhiteSpace(str))
            {
                try
                {
                    // '|' is checked first, so "A|B/C" gives "A" and "B/C". Empty pieces are kept:
                    // "A||B" yields three items.
                    if (str.Contains('|'))
                    {
                        buf = str.Split('|');
                    }
                    else if (str.Contains('/'))
                    {
                        var arr = str.Split('/').Where(c => !string.IsNullOrWhiteSpace(c));

                        // Only exactly two non-blank parts are accepted: "Car/No" runs SELECT No
                        // FROM Car, while "a/b/c" gives nothing.
                        if (arr != null && arr.Count() == 2)
                        {
                            var table = arr.FirstOrDefault();
                            var field = arr.LastOrDefault();

                            if (IsSafeIdentifier(table) && IsSafeIdentifier(field))
                            {
                                var sql = $"SELECT {field} FROM {table}";

                                buf = weight_informationBLL.Instance.Dapper.Query<string>(sql).ToArray();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error($"获取字段的下拉列表失败！{str}，错误：{ex.Message}");
                }
            }

            return buf.ToArray();
        }

        /// <summary>
        /// 检查表名或字段名只含标识符字符
        /// </summary>
        private static bool IsSafeIdentifier(string name)
        {
            // Allows only word characters, dots and square brackets, so "[dbo].[Car]" passes and a
            // name containing a space or semicolon fails.
            return !string.IsNullOrWhiteSpace(name) && Regex.IsMatch(name, @"^[\w\.\[\]]+$");
        }

    }
}
