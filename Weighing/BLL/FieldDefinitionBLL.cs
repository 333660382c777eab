/*
 * Manages field display definitions in two tables. field_definition holds the defaults, and
 * field_definition_ext holds one copy per pound type, tagged by pound_type. The readers choose the
 * table the same way: PoundTypes.None, or a pound type with no ext rows, reads the base table;
 * otherwise they read the ext table filtered by type. CheckDefinitionExtTable creates the ext
 * table and then syncs each type's rows with the columns of weight_information. CopyDefinition and
 * DeleteDefinition replace a type's rows, and GetList and GetDigits read them for display and
 * number formatting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class FieldDefinitionBLL : BaseDB<FieldDefinitionEntity>, IConfigIO
    {
        public static FieldDefinitionBLL Instance = new FieldDefinitionBLL();
        private readonly string SrcTable = "field_definition";
        private readonly string ExtTable = "field_definition_ext";


        private FieldDefinitionBLL() { }

        /// <summary>
        /// Sql语句: 删除所有的数据
        /// </summary>
        public override string DeleteSql()
        {
            // Empties the whole base table; ext rows are not touched.
            return "Delete From field_definition";
        }
        /// <summary>
        /// 批量较正保存长度
        /// 1.对磅类型为空，最大长度不准确的4个字段
        /// 2.不管对磅类型是否空，全部字段的字符长度不够的提升至36
        /// </summary>
        /// <param name="poundType"></param>
        /// <returns></returns>
        public int FixBatchModify(PoundTypes poundType)
        {
            // The values carry their own quotes because they are joined straight into the IN list.
            string[] requiredFields = new string[] { "'supply_name'", "'receive_name'", "'transport_name'", "'car_number'" };
            string sql = string.Empty;
            // The ext table is made from field_definition on first use.
            if (!db.ExistTable(ExtTable)) CheckDefinitionExtTable();
            if (poundType != PoundTypes.None)
            {
                // AND binds tighter than OR, so the pound_type filter limits only the short STRING
                // rows; the four listed fields are widened to 36 for every pound type.
                sql = string.Format("Update field_definition_ext Set column1=36,length=36 Where field2 in ({0}) or type='STRING' and length<36 and pound_type='{1}'", string.Join(",", requiredFields), poundType);
            }
            else
            {
                sql = "Update field_definition_ext Set column1=36,length=36 Where field2 in (" + string.Join(",", requiredFields) + ") or type='STRING' and length<36 ";
            }
            return db.Execute(sql);
        }


        /// <summary>
        /// 获取小数显示为000.000模式的字段
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetDigits(PoundTypes poundType)
        {
            Dictionary<string, string> ncols = new Dictionary<string, string>();
            int i;
            string f;
            // Reads with showAll false, so only visible fields and the four required ones are
            // considered.
            foreach (var item in GetList(poundType, false))
            {
                // Fields whose Digits converts to 0 or less get no entry; Digits "3" gives the
                // pattern "NNN.000".
                i = item.Digits.StrToInt();
                if (i > 0)
                {
                    f = "NNN." + string.Empty.PadLeft(i, '0');
                    ncols.Add(item.FieldName, f);
                }
            }
            return ncols;
        }

        /// <summary>
        /// 获取自定义字段的小数点位数，返回0，默认不格式化，N.1原始数据； 其他：格式化后输出
        /// </summary>
        /// <param name="strPoundType">对磅类型</param>
        /// <param name="fieldName">要检查的字段</param>
        public int GetDigits(string strPoundType, string fieldName)
        {
            PoundTypes poundType = strPoundType.ToEnum<PoundTypes>();
            int digits = 0;
            string tbl = SrcTable;
            string where = string.Empty;
            // Falls back to the base table when the type is None or has no ext rows; a field with
            // no definition gives 0.
            if (poundType != PoundTypes.None && ExistPoundType(poundType))
            {
                tbl = ExtTable;
                where = string.Format("And pound_type='{0}' ", poundType);
            }
            FieldDefinitionEntity define = db.FirstOrDefault<FieldDefinitionEntity>("Select Top 1 * From " + tbl + " Where field2=@0 " + where, fieldName);
            if (define != null)
            {
                digits = define.Digits.StrToInt();
            }

            return digits;
        }


        /// <summary>
        /// 是否存在该对磅类型的定义
        /// </summary>
        /// <param name="poundType"></param>
        /// <returns></returns>
        public bool ExistPoundType(PoundTypes poundType)
        {
            if (poundType == PoundTypes.None)
            {
                // None always counts as existing because it maps to the base table, so callers can
                // treat it like any defined type.
                return true;
            }
            return db.ExecuteScalar<int>("Select Count(1) From field_definition_ext Where pound_type=?", poundType.ToString()) > 0;
        }
        /// <summary>
        /// 从两个表中获取相应的字段配置集合信息
        /// </summary>
        /// <param name="poundType"></param>
        /// <returns></returns>
        public List<FieldDefinitionEntity> GetList(PoundTypes poundType, bool showAll = true, string[] requiredFields = null)
        {
            string tbl = SrcTable;
            string where = string.Empty;
            string orderBy = string.Empty;
            //不用缓存
            if (!showAll)
            {
                where += "And (visible='1' Or field2 in ('supply_name','receive_name','transport_name','car_number')) ";
                // Non-full reads keep visible fields plus the four required ones and sort by
                // layout position: row_num, col_num, flag.
                orderBy = "Order By row_num,col_num,flag";
            }
            else if (!ExistPoundType(poundType))
            {
                // A full read of a type with no ext rows returns an empty list instead of the base
                // definitions; a non-full read falls back to the base table below.
                return new List<FieldDefinitionEntity>();
            }
            if (poundType != PoundTypes.None && ExistPoundType(poundType))
            {
                tbl = ExtTable;
                where += string.Format(" And pound_type='{0}'", poundType);

            }
            if (requiredFields != null && requiredFields.Length > 0)
            {
                // Entries are inserted as given, so callers must pass quoted SQL literals, as
                // FixBatchModify does.
                string requiredPart = string.Join(",", requiredFields.ToArray());
                if (poundType != PoundTypes.None && ExistPoundType(poundType))
                {
                    where += string.Format(" And (pound_type='{0}' OR field2 in({1}))", poundType, requiredPart);
                }
                else
                {
                    where = where + " AND field2 in (" + requiredPart + ")";
                }
            }
            // 1=1 lets every optional clause start with And.
            string sql = "Select * From " + tbl + " Where 1=1 " + where + " " + orderBy;

            return db.Fetch<FieldDefinitionEntity>(sql);
        }
        public List<FieldDefinitionEntity> GetAll(PoundTypes poundType)
        {
            string tbl = SrcTable;
            string where = string.Empty;
            if (poundType != PoundTypes.None && ExistPoundType(poundType))
            {
                tbl = ExtTable;
                where = string.Format(" And pound_type='{0}'", poundType);

            }
            // Unlike GetList with showAll, a type with no ext rows falls back to the base table
            // here, and rows come back unordered.
            return db.Fetch<FieldDefinitionEntity>("Select * From " + tbl + " Where 1=1 " + where);
        }

        public int Update(FieldDefinitionEntity entity, PoundTypes poundType)
        {
            string tbl = SrcTable;
            // Unlike the readers, any type other than None writes to the ext table without
            // checking that ext rows exist, and pound_type is stamped onto the entity.
            if (poundType != PoundTypes.None)
            {
                tbl = ExtTable;
                entity.pound_type = poundType.ToString();
            }
            return db.Update(tbl, "id", entity, entity.ID);
        }

        /// <summary>
        /// 检查若干个表结构是否正确，表不存在，自动创建，表结构不完整，自动更新
        /// </summary>
        public void CheckDefinitionExtTable()
        {
            ///1. 检查对磅扩展明细表，不存在则创建表，或更新表列结构
            if (!db.ExistTable(ExtTable))
            {
                // Built by copying from the base table, then given a 50-character pound_type
                // column that tags each type's rows.
                db.CopyTable(SrcTable, ExtTable);
                db.AddColumn(ExtTable, new ColumnInfo()
                {
                    ColumnName = "pound_type",
                    ColumnType = ColumnType.String,
                    Length = 50
                });
                //没有权限更新
                if (!db.ExistTable(ExtTable))
                {
                    // Reached only when the ext table is still missing after the copy; returning
                    // here skips the column sync, which would read that table.
                    LogHelper.Error("无法创建或是读取对磅扩展表" + SrcTable + "，请确认创建脚本是否执行成功");
                    return;
                }
            }
            //2.检查表列结构，4个固化字段的名称值不可更改，4字段6个属性值可以修改
            CheckForWeightInfoTableColumnUpdate();
        }

        /// <summary>
        /// 字段信息定义是否和weight_info 表定义是否一致
        /// </summary>
        public void CheckForWeightInfoTableColumnUpdate()
        {
            DataTable table;
            // The column names of weight_information are the reference list; the comparisons below
            // ignore case.
            string[] weightTblColumns = weight_informationBLL.Instance.GetFields("weight_information");

            table = db.GetDataTable("Select * From " + ExtTable);
            if (table != null && table.Rows.Count > 0)
            {
                //所有的对磅扩展类型
                foreach (var extType in table.AsEnumerable().Select(e => e["pound_type"].ToString()).ToArray())
                {
                    // Types are taken from every row, so each one repeats. ToArray fixed that list
                    // before table is reassigned here, and after a type's first pass its rows
                    // match, so the repeats change nothing.
                    table = db.GetDataTable("Select * From " + ExtTable + " Where pound_type='" + extType + "' ");
                    string[] defineTblColumns = table.AsEnumerable().Select(e => e["field2"].ToString()).ToArray();

                    foreach (string deleteColumn in defineTblColumns.Except(weightTblColumns, StringComparer.OrdinalIgnoreCase).ToArray())
                    {
                        // Definitions for columns that are no longer in weight_information are
                        // removed for this type.
                        string sql = "Delete From " + ExtTable + " Where field2='" + deleteColumn + "' And pound_type='" + extType + "'";
                        db.Execute(sql);
                    }
                    foreach (string addColumn in weightTblColumns.Except(defineTblColumns, StringComparer.OrdinalIgnoreCase).ToArray())
                    {
                        // A new column gets a bare row with only field2 and pound_type set; its
                        // other settings take the column defaults.
                        string sql = "Insert into " + ExtTable + " (field2,pound_type) Values('" + addColumn + "','" + extType + "')";
                        db.Execute(sql);
                    }
                }
            }
        }
        /// <summary>
        /// 拷贝字段定义
        /// </summary>
        /// <param name="srcType"></param>
        /// <param name="desType"></param>
        public void CopyDefinition(PoundTypes srcType, PoundTypes desType)
        {
            if (desType == PoundTypes.None || srcType == desType)
            {
                // Copying into None would touch the base table, and copying a type onto itself
                // would delete the source first, so both cases are skipped.
                return;
            }
            DeleteDefinition(desType);
            string sql;
            // The column list comes from the base table. id is dropped from the insert, and
            // pound_type maps to the quoted target type, so columns field2,visible,pound_type
            // select field2,visible,'desType'.
            Dictionary<string, string> dics = GetFields(SrcTable).ToDictionary(e => e, e => e, StringComparer.OrdinalIgnoreCase);
            //忽略的字段列表，主键id，
            if (dics.ContainsKey("id"))
            {
                dics.Remove("id");
            }
            dics["pound_type"] = string.Format("'{0}'", desType);

            string columns = string.Join(",", dics.Keys);
            string values = string.Join(",", dics.Values);

            sql = "Insert Into " + ExtTable + " (" + columns + ") Select " + values + " From " + SrcTable;
            if (srcType != PoundTypes.None)
            {
                // From a defined type, the rows come from the ext table filtered by srcType; from
                // None, they come from the whole base table.
                sql = string.Format("Insert Into {0} ({1}) Select {2} From {3} Where pound_type='{4}'", ExtTable, columns, values, ExtTable, srcType);
            }
            db.Execute(sql);
        }

        /// <summary>
        /// 删除item对磅类型的所有字段定义信息
        /// </summary>
        /// <param name="poundType"></param>
        /// <returns></returns>
        public int DeleteDefinition(PoundTypes poundType)
        {
            if (poundType == PoundTypes.None)
            {
                // None never deletes, so the base table stays intact.
                return 0;
            }
            string sql = string.Format("Delete From {0} Where pound_type='{1}'", ExtTable, poundType);
            return db.Execute(sql);
        }

        /// <summary>
        /// 把这些字段设为显示（主界面录入区按 visible 取字段）
        /// </summary>
        public int SetDisplay(IEnumerable<string> fields)
        {
            var list = fields?.ToList();
            // Null or empty input returns 0 without a query; only the base table is changed, and
            // ext rows keep their visibility.
            if (list == null || list.Count == 0) return 0;
            return db.Execute("Update " + SrcTable + " Set is_dispaly=@0,visible=@0 Where field2 in @1", true, list);
        }

        /// <summary>
        /// 显示这些字段（同 SetDisplay）
        /// </summary>
        public int ShowFields(IEnumerable<string> fields)
        {
            return SetDisplay(fields);
        }

        /// <summary>
        /// 根据fieldDefine2字段的规则定义，刷新输入
        /// </summary>
        /// <param name="model"></param>
        public void Refresh(FieldDefinitionModel model)
        {
            if (model.AssociatedField.IsEmpty())
            {
                // Without an associated field, DropDownList and IsRefresh are left as they are.
                return;
            }
            var items = PresetInfoBLL.GetData(model.AssociatedField, model);
            if (items != null && items.Count() > 0)
            {
                // An empty result keeps the previous DropDownList; either way, IsRefresh is
                // cleared afterwards.
                model.DropDownList = items.Select(e => new DropDownListModel()
                {
                    FieldName = e.name,
                    FieldCode = e.code
                }).ToList();
            }
            model.IsRefresh = false;
        }
    }
}
