/*
 * Manages which weighing-record columns the grid shows, and how its summary row is computed. The
 * default layout table ShowFieldsView holds one row per data field. The extension table
 * ShowFieldsViewExt holds one copy of that layout for each pound type, told apart by F_PoundType.
 * CheckShowFieldnExtTable creates the extension table when it is missing, and SyncData then aligns
 * each pound type's fields with those reported by weight_informationBLL;
 * UpdateDefaultShowFieldList does the same for the default table. GetShowFields caches the ordered
 * field list for one pound type and falls back to the default layout when that type has no rows.
 * Sum and group options are parsed from comma-separated "name|code" strings in SysOptions and
 * cached until RefreshSumOption or a setter clears them.
 */
using Aliyun.OSS;
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Weighing.Comm;
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// One object per process, reached through Instance. The caches _ShowFields, _sumOptions and
    /// _groupOptions are shared by all callers and guarded by their own lock objects.
    /// </summary>
    public class ShowFieldsViewBLL : BaseDB<ShowFieldsViewEntity>,IConfigIO
    {
        /// <summary>
        /// The private constructor leaves Instance as the only way to get an object.
        /// </summary>
        private ShowFieldsViewBLL() { }
        private static ShowFieldsViewBLL instance = null;
        private Dictionary<string, int> _sumOptions;
        private Dictionary<string, int> _groupOptions;
        private static readonly object _SyncObj = new object();
        private readonly string cShowFields = "ShowFieldsView";
        private readonly string cShowFieldsExt = "ShowFieldsViewExt";
        private readonly object objShowFields = new object();
        private readonly object objUpdate = new object();
        
        public static ShowFieldsViewBLL Instance
        {
            get
            {
                // Double-checked locking: the outer test skips the lock once the object exists,
                // and the inner test stops two threads that both passed the outer test from each
                // creating an object.
                if (instance == null)
                {
                    lock (_SyncObj)
                    {
                        if (instance == null)
                        {
                            instance = new ShowFieldsViewBLL();
                        }
                    }
                }
                return instance;
            }
        }




        /// <summary>
        /// copy view to user for set
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public int CopyShowFieldByUser(string userName)
        {
            // The user name is wrapped in double quotes with its inner quotes doubled, so the
            // whole name stays one identifier. A null name is treated as empty, which gives the
            // table "ShowFieldsView_".
            string tableName = "\"ShowFieldsView_" + (userName ?? string.Empty).Replace("\"", "\"\"") + "\"";
            // The always-false condition where 0 makes the create copy only the columns of the
            // default table, not its rows.
            string sql = $@"CREATE TABLE if not exists {tableName} as SELECT * FROM ShowFieldsView where 0";
            // The insert only fills an empty table, so calling twice for the same user keeps the
            // existing rows as they are.
            sql += $@" ;insert into {tableName} SELECT * FROM ShowFieldsView where not exists (select 1 from {tableName})";
            return db.Execute(sql);
        }

        /// <summary>
        /// read views from db to create view data for user
        /// </summary>
        /// <returns></returns>
        public List<ShowFieldsViewEntity> GetShowFieldList()
        {
            // Reads only the default table, sorted by sort code, so the list order is the display
            // order.
            return db.Fetch<ShowFieldsViewEntity>("SELECT * FROM ShowFieldsView order by " + ShowFieldsViewEntity.FIELD_F_SortCode);
        }

        public void RefreshShowFieds()
        {
            // Clearing the cache makes the next GetShowFields read from the database again, even
            // for the same pound type.
            _ShowFields = null;
        }

        /// <summary>
        /// 检查显示格式扩展表是否存在
        /// </summary>
        public void CheckShowFieldnExtTable()
        {
            if (!db.ExistTable(cShowFieldsExt))
            {
                // Copies the default table and then adds the F_PoundType text column, which
                // separates the layouts of different pound types.
                db.CopyTable(cShowFields, cShowFieldsExt);
                db.AddColumn(cShowFieldsExt, new ColumnInfo() { ColumnName = "F_PoundType", Length = 50, ColumnType = ColumnType.TEXT });
                //创建扩展表不成功
                if (!db.ExistTable(cShowFieldsExt))
                {
                    LogHelper.Error($@"{cShowFields}表复制出来的{cShowFieldsExt}表不存在，请检查数据库以及代码问题！！！！");
                    return;
                }
            }

            // Runs both when the table already existed and when it was just created.
            SyncData();
        }

        /// <summary>
        /// 同步过磅记录表中新增或删除的字段到显示字段表中
        /// </summary>
        public void UpdateDefaultShowFieldList()
        {
            var srcFields = weight_informationBLL.Instance.GetFields("F_SaleCode");
            //获取显示字段表中字段
            var extFields = db.GetDataTable("SELECT * FROM " + cShowFields).AsEnumerable().Select(r => r.Field<string>(ShowFieldsViewEntity.FIELD_F_DataField)).ToArray();

            // A field that is in the record table but not in the display table gets a new row with
            // only F_DataField set. The comparison ignores case, so "CarNo" and "carno" count as
            // one field. Example: source {A,B,C} and display {B,C,D} insert A here and delete D in
            // the loop below.
            foreach (var f in srcFields.Except(extFields, StringComparer.OrdinalIgnoreCase).ToArray())
            {
                var sql = $@"INSERT INTO {cShowFields}(F_DataField) VALUES('{f}');";
                db.Execute(sql);
            }

            //删除多余的字段数据
            foreach (var f in extFields.Except(srcFields, StringComparer.OrdinalIgnoreCase).ToArray())
            {
                var sql = $@"DELETE FROM {cShowFields} WHERE F_DataField=='{f}';";
                db.Execute(sql);
            }
        }

        /// <summary>
        /// 同步源表中新增或删除字段数据到扩展表中
        /// </summary>
        private void SyncData()
        {
            var srcFields = weight_informationBLL.Instance.GetFields("F_SaleCode");
            //获取扩展表中字段
            var descTable = $"select * from {cShowFieldsExt}";
            var descDt = db.GetDataTable(descTable);
            //获取扩展表中的过磅类型
            if (descDt != null && descDt.Rows.Count > 0)
            {
                // typeArray holds one entry per row, so a pound type with n rows is processed n
                // times. After the first pass its fields already match the source, so later passes
                // change nothing. The array is built with ToArray before the loop, so reassigning
                // descDt inside the loop does not disturb the iteration.
                var typeArray = descDt.AsEnumerable().Select(r => r.Field<string>(ShowFieldsViewEntity.FIELD_F_PoundType)).ToArray();
                foreach (var poundType in typeArray)
                {
                    //获取当前过磅类型下的显示信息
                    var sql = $@"SELECT * FROM {cShowFieldsExt} WHERE {ShowFieldsViewEntity.FIELD_F_PoundType}=='{poundType}'";
                    descDt = db.GetDataTable(sql);
                    var extFields = descDt.AsEnumerable().Select(r => r.Field<string>(ShowFieldsViewEntity.FIELD_F_DataField)).ToArray();
                    //比较字段，增加新的字段
                    foreach (var f in srcFields.Except(extFields, StringComparer.OrdinalIgnoreCase).ToArray())
                    {
                        sql = $@"INSERT INTO {cShowFieldsExt} ({ShowFieldsViewEntity.FIELD_F_DataField},{ShowFieldsViewEntity.FIELD_F_PoundType}) VALUES('{f}','{poundType}');";
                        db.Execute(sql);
                    }

                    //删除多余的字段数据
                    foreach (var f in extFields.Except(srcFields, StringComparer.OrdinalIgnoreCase).ToArray())
                    {
                        // Deletes only the stale field for this pound type and leaves the same
                        // field under other types untouched.
                        sql = $@"DELETE FROM {cShowFieldsExt}  WHERE {ShowFieldsViewEntity.FIELD_F_DataField}='{f}' AND {ShowFieldsViewEntity.FIELD_F_PoundType}='{poundType}'";
                        db.Execute(sql);
                    }
                }
            }
            //清除扩展表中过磅类型为空的数据
            var sqlClearGarbage = @"DELETE FROM " + cShowFieldsExt + " WHERE F_PoundType='';";
            // Runs after the loop, so rows that the loop added under an empty pound type are
            // removed as well.
            db.Execute(sqlClearGarbage);
        }

        public bool ShowFieldTypeExists(PoundTypes poundType)
        {
            // 不过磅 counts as existing in every case, because its layout is the default table and
            // not rows in the extension table.
            if (poundType == PoundTypes.不过磅)
            {
                return true;
            }
            // The enum value is interpolated as its name, which is the form the other methods
            // store in F_PoundType.
            var str = $@"select count(*) from {cShowFieldsExt} where {ShowFieldsViewEntity.FIELD_F_PoundType}='{poundType}'";
            return db.ExecuteScalar<int>(str) > 0;
        }
        /// <summary>
        /// 刷新合计配置项目
        /// </summary>
        public void RefreshSumOption()
        {
            // Clearing both caches makes the next getter parse the strings from SysOptions again.
            _sumOptions = null;
            _groupOptions = null;
        }

        public Dictionary<string, int> GroupOptions
        {
            get
            {
                if (_groupOptions == null)
                {
                    // Shares objUpdate with SumOptions, so the two lazy loads never run at the
                    // same time.
                    lock (objUpdate)
                    {
                        if (_groupOptions == null)
                        {
                            _groupOptions = ReadSumOptions(SysOptions.Instance.GridGroupOption);
                        }
                    }
                }
                return _groupOptions;
            }
            set
            {
                _groupOptions = value;
                // Serialises the options as key|value pairs joined by commas; for example
                // {Gross:1, CarNo:3} becomes "Gross|1,CarNo|3". After the save the cache is
                // cleared, so the next read parses the saved string again.
                var str = String.Join(",", _groupOptions.Select(k => $"{k.Key}|{k.Value}").ToArray());
                var myOptions = SysOptions.Instance;
                myOptions.GridGroupOption = str;
                OptionsHelper.Save(myOptions);
                _groupOptions = null;
            }
        }

        public Dictionary<string, int> SumOptions
        {
            get
            {
                if (_sumOptions == null)
                {
                    lock (objUpdate)
                    {
                        if (_sumOptions == null)
                        {
                            _sumOptions = ReadSumOptions(SysOptions.Instance.GridSumOption);
                        }
                    }
                }
                return _sumOptions;
            }
            set
            {
                _sumOptions = value;
                // Uses the same format as GroupOptions but writes to GridSumOption.
                var str = String.Join(",", _sumOptions.Select(k => $"{k.Key}|{k.Value}").ToArray());
                var myOptions = SysOptions.Instance;
                myOptions.GridSumOption = str;
                OptionsHelper.Save(myOptions);
                _sumOptions = null;

            }
        }

        /// <summary>
        /// 生成过磅记录表列合计行
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public DataRow CreateStatisticsRow(DataTable dt, bool IsDetailData = true)
        {
            // The row comes from dt.NewRow and is not added to dt; the caller decides where it
            // goes. It returns null when no sum options are set. Codes: 0 skips the column, 1 sums
            // it, 2 averages it, 3 counts, and 4 counts distinct values. Columns missing from dt
            // are skipped, and any other code leaves the cell empty.
            DataRow rowSum = dt.NewRow();
            var rowCount = dt.Rows.Count;
            var colCount = dt.Columns.Count;
            if (SumOptions == null || SumOptions.Count < 1)
            {
                return null;
            }
            foreach (var kvp in SumOptions)
            {
                if (!dt.Columns.Contains(kvp.Key)) continue;
                double sum = 0.0, temp;
                var colName = kvp.Key;
                switch (kvp.Value)
                {
                    case 0: continue;
                    case 1: //求和
                        {
                            for (int i = 0; i < rowCount; i++)
                            {
                                // A failed TryParse sets temp to 0, so blank or non-numeric cells
                                // add nothing.
                                double.TryParse(dt.Rows[i][colName].ToString(), out temp);
                                sum += temp;
                            }
                            rowSum[colName] = sum;
                        }
                        continue;
                    case 2: //平均值
                        {
                            for (int i = 0; i < rowCount; i++)
                            {
                                double.TryParse(dt.Rows[i][colName].ToString(), out temp);
                                sum += temp;
                            }
                            // Divides by every row, including unparsable rows counted as 0: the
                            // values 10, 20 and "" give 30/3 = 10. With no rows, 0.0/0 yields NaN.
                            rowSum[colName] = sum / rowCount;
                        }
                        continue;
                    case 3: //计数
                        {
                            if (IsDetailData)
                            {
                                // In detail data each row is one vehicle, so 5 rows give 5.
                                rowSum[colName] = rowCount;
                            }
                            else
                            {
                                //总单模式下车数统计无明细时用求和公式替代车数统计
                                for (int i = 0; i < rowCount; i++)
                                {
                                    double.TryParse(dt.Rows[i][colName].ToString(), out temp);
                                    sum += temp;
                                }
                                rowSum[colName] = sum;
                            }
                        }
                        continue;
                    case 4: //去重过磅车数
                        {
                            // ToTable(true, ...) keeps the distinct values of this column as seen
                            // through DefaultView, so any row filter on the view applies. The
                            // values A, A, B give "2", which is stored as text.
                            var count = dt.DefaultView.ToTable(true, new string[] { colName }).Rows.Count;
                            rowSum[colName] = $@"{count}";
                        }
                        continue;

                }
            }

            return rowSum;
        }

        public int DeleteShowFields(PoundTypes pt)
        {
            // 不过磅 deletes nothing and returns 0, because its layout lives in the default table.
            if (pt == PoundTypes.不过磅)
            {
                return 0;
            }
            var sql = $"delete from {cShowFieldsExt} where {ShowFieldsViewEntity.FIELD_F_PoundType}='{pt}'";
            return db.Execute(sql);
        }

        public void CopyShowFields(PoundTypes srcType, PoundTypes desType)
        {
            if (desType == PoundTypes.不过磅)
            {
                return;
            }
            // Clears the target type first so the copy does not add duplicate rows.
            DeleteShowFields(desType);

            // Maps each column of the default table to itself, so each name serves as both target
            // column and source expression. F_PoundType is then set to the quoted literal desType,
            // so every copied row gets the new type. Keys and Values come from the same dictionary
            // and enumerate in the same order, which keeps columns and values aligned.
            Dictionary<string, string> FieldsMaps = GetFields(cShowFields).ToDictionary(k => k, v => v, StringComparer.OrdinalIgnoreCase);
            if (FieldsMaps.ContainsKey(ShowFieldsViewEntity.FIELD_F_PoundType))
            {
                FieldsMaps.Remove(ShowFieldsViewEntity.FIELD_F_PoundType);
            }
            FieldsMaps[ShowFieldsViewEntity.FIELD_F_PoundType] = $"'{desType}'";
            var strFields = String.Join(",", FieldsMaps.Keys);
            var strValues = String.Join(",", FieldsMaps.Values);

            var sql = $@"insert into {cShowFieldsExt}({strFields}) select {strValues} from {cShowFields}";
            // For a real source type the rows come from that type's layout in the extension table;
            // for 不过磅 they come from the default table.
            if (srcType != PoundTypes.不过磅)
            {
                sql = $@"insert into {cShowFieldsExt}({strFields}) select {strValues} from {cShowFieldsExt}  where {ShowFieldsViewEntity.FIELD_F_PoundType}='{srcType}'";
            }
            db.Execute(sql);
        }

        #region ShowFields

        /// <summary>
        /// Only one pound type is cached at a time. Asking for a different type reloads and
        /// replaces the cache.
        /// </summary>
        private string[] _ShowFields;
        private PoundTypes _ShowFieldType;
        public string[] GetShowFields(string strPoundType)
        {
            // Parses the name into PoundTypes and defers to the overload below.
            return this.GetShowFields(strPoundType.ToEnum<PoundTypes>());
        }
        public string[] GetShowFields(PoundTypes pt)
        {
            //检查视图类型是否存在，不存在使用默认显示结构视图
            if (!ShowFieldTypeExists(pt))
            {
                pt = PoundTypes.不过磅;
            }
            if (_ShowFields == null || _ShowFields.Length < 1 || _ShowFieldType != pt)
            {
                lock (objShowFields)
                {
                    if (_ShowFields == null || _ShowFields.Length < 1 || _ShowFieldType != pt)
                    {
                        // Fallback list, kept when the query returns no rows. It is non-empty, so
                        // it is cached like a real result.
                        _ShowFields = new string[] { "序号", "车号", "调度计划杂项信息2" };

                        var sql = $@"SELECT * FROM {cShowFields} ";
                        if (pt != PoundTypes.不过磅)
                        {
                            sql = $@"SELECT * FROM {cShowFieldsExt} WHERE {ShowFieldsViewEntity.FIELD_F_PoundType}='{pt}'";
                        }
                        sql += $@" ORDER BY {ShowFieldsViewEntity.FIELD_F_SortCode}";
                        var dt = db.GetDataTable(sql);
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            var lstField = dt.AsEnumerable().Select(r => r.Field<string>(ShowFieldsViewEntity.FIELD_F_DataField)).ToList();
                            if (!lstField.Contains("序号"))
                            {
                                // The 序号 column is put first whenever the stored layout lacks it.
                                lstField.Insert(0, "序号");
                            }

                            _ShowFields = lstField.ToArray();
                        }
                        _ShowFieldType = pt;
                    }
                }
            }
            return _ShowFields;
        }
        #endregion
        /// <summary>
        /// 求和行选项
        /// 在设置中读取
        /// </summary>
        /// <param name="strTotal"></param>
        /// <returns></returns>
        public static Dictionary<string, int> ReadSumOptions(string strTotal)
        {
            var result = new Dictionary<string, int>();
            // Splits on commas and spaces with empty entries dropped, so keys cannot contain
            // spaces. Each entry needs exactly one '|'. A value that fails to parse becomes 0, the
            // skip code, and a repeated key keeps its last value. Example: "Net|1, Car|3,Bad,X|y"
            // gives {Net:1, Car:3, X:0}.
            var options = strTotal.Split(new char[] { ',', ' ', }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var o in options)
            {
                var kv = o.Split(new char[] { '|', });
                if (kv.Length == 2)
                {
                    int opt;
                    int.TryParse(kv[1], out opt);
                    result[kv[0]] = opt;
                }
            }

            return result;
        }

        /// <summary>
        /// 设置字段在表格中是否显示
        /// </summary>
        public int SetShowFlag(IEnumerable<string> fields, bool showFlag = true)
        {
            var list = fields?.ToList();
            // A null or empty list returns 0 without touching the database.
            if (list == null || list.Count == 0) return 0;
            // The flag and the field list are passed as parameters @0 and @1.
            return db.Execute($"UPDATE {cShowFields} SET ShowFlag=@0 WHERE {ShowFieldsViewEntity.FIELD_F_DataField} IN @1", showFlag, list);
        }

    }
}
