/*
 * Creates and extends database schema from the entity mappings. EntityTypes scans the loaded
 * assemblies by reflection and splits the entities into a configuration set and a business set.
 * EnsureFor works out which set a connection needs, remembers per database key which types were
 * already checked, and waits 30 seconds after a failure before trying that key again. The private
 * Ensure creates the MySQL database, creates missing tables and passes the non-key columns of
 * existing tables to AddColumn. For a new business database it also adds the preset tables, views
 * and extra columns other code reads. Columns turns a mapped entity into column definitions, which
 * DbContextExt.FixTableStruct also uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// 新库建表：表和字段取自实体映射（[Table]/[PrimaryKey]/[Column]）。
    /// BaseDB&lt;T&gt; 的实体放配置库，其余实体放业务库，Version 两库都有。
    /// 已有的表只补缺少的字段。每个库在进程内只检查一次。
    /// </summary>
    public static class SchemaBuilder
    {
        /// <summary>
        /// 每个库已检查过的实体类型（插件程序集后加载时只补它们的表）
        /// </summary>
        private static readonly Dictionary<string, HashSet<Type>> _done = new Dictionary<string, HashSet<Type>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Time of the last failed check for each database key. EnsureFor returns at once for that
        /// key until 30 seconds have passed.
        /// </summary>
        private static readonly Dictionary<string, DateTime> _failed = new Dictionary<string, DateTime>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Guards _done and _failed. Through EnsureFor and Ensure it also covers the type scan in
        /// EntityTypes.
        /// </summary>
        private static readonly object _lock = new object();

        /// <summary>
        /// A SQLite database is keyed by its file path, and any other by type, host, port, name and
        /// suffix. The same name on two servers therefore gives two keys, and both dictionaries
        /// compare keys case-insensitively.
        /// </summary>
        private static string Key(DbSet s)
        {
            return s.DbType == DatabaseType.SQLite
                ? "sqlite:" + DbContext.SqlitePath(s)
                : s.DbType + ":" + s.DbUrl + ":" + s.DbPort + ":" + s.DbName + (s.DatabaseSuffix ?? string.Empty);
        }

        /// <summary>
        /// 程序设置的配置库或业务库使用时建表（每种实体每个库只检查一次）
        /// </summary>
        internal static void EnsureFor(DbSet set)
        {
            // Runs on every use of the configuration or business database, so the early returns
            // keep repeated calls cheap.
            if (set == null) return;
            bool isConfig;
            var cfg = DatabaseHelper.ConfigDbSet();
            var data = DatabaseHelper.DataDbSet();
            // A SQLite set is the configuration database only when it is flagged IsConfig and its
            // path equals the configured one. A non-config set is the business database when the
            // type matches and so does the path (SQLite) or the name and host (others). Any other
            // set returns with no check.
            if (set.DbType == DatabaseType.SQLite && set.IsConfig && string.Equals(set.DbPath, cfg.DbPath, StringComparison.OrdinalIgnoreCase)) isConfig = true;
            else if (!set.IsConfig && set.DbType == data.DbType && (set.DbType == DatabaseType.SQLite
                ? string.Equals(set.DbPath, data.DbPath, StringComparison.OrdinalIgnoreCase)
                : string.Equals(set.DbName, data.DbName, StringComparison.OrdinalIgnoreCase) && string.Equals(set.DbUrl, data.DbUrl, StringComparison.OrdinalIgnoreCase))) isConfig = false;
            else return;
            // Only these three engines get tables created.
            if (set.DbType != DatabaseType.SQLite && set.DbType != DatabaseType.MySQL && set.DbType != DatabaseType.SQLServer) return;
            string key;
            // A key that cannot be built skips the check without logging.
            try { key = Key(set); } catch (Exception) { return; }
            lock (_lock)
            {
                // Example: after a failure at 10:00:00, a call at 10:00:20 returns at once, and
                // one at 10:00:31 tries again.
                if (_failed.TryGetValue(key, out DateTime failedAt) && (DateTime.Now - failedAt).TotalSeconds < 30) return;
                var types = EntityTypes(isConfig);
                // The first check of a key covers every type and also runs the database-level
                // steps. Later checks cover only types not yet seen, such as those of a plugin
                // assembly loaded since.
                bool first = !_done.TryGetValue(key, out var seen);
                if (!first && types.All(seen.Contains)) return;
                var todo = first ? types : types.Where(t => !seen.Contains(t)).ToList();
                try
                {
                    Ensure(set, isConfig, todo, first);
                    // The seen set is stored only after a successful Ensure. A failed first
                    // attempt therefore counts as first again on the next try.
                    if (first) _done[key] = seen = new HashSet<Type>();
                    seen.UnionWith(todo);
                }
                catch (Exception ex)
                {
                    // 库连不上时不在每次建 BLL 时都等连接超时
                    _failed[key] = DateTime.Now;
                    // The failure is logged and swallowed, so the caller goes on without the
                    // tables.
                    LogHelper.Error("建表失败：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// 重新检查（测试或换库后）
        /// </summary>
        public static void Reset()
        {
            // Clears both the done and the failed state, so the next EnsureFor of any key runs as
            // a first check.
            lock (_lock)
            {
                _done.Clear();
                _failed.Clear();
            }
        }

        /// <summary>
        /// 建库（MySQL）、建表、补字段
        /// </summary>
        public static void Ensure(DbSet set, bool isConfig)
        {
            // Unlike EnsureFor, this always runs a full first check and lets exceptions reach the
            // caller. On success it records every type as done and clears any failure mark for the
            // key.
            lock (_lock)
            {
                var types = EntityTypes(isConfig);
                Ensure(set, isConfig, types, true);
                _done[Key(set)] = new HashSet<Type>(types);
                _failed.Remove(Key(set));
            }
        }

        /// <summary>
        /// newDatabase is true on the first check of a key. It enables the MySQL CREATE DATABASE
        /// and, for the business database, the preset tables, views and extra columns.
        /// </summary>
        private static void Ensure(DbSet set, bool isConfig, List<Type> types, bool newDatabase)
        {
            if (newDatabase && set.DbType == DatabaseType.MySQL && !string.IsNullOrEmpty(set.DbName))
            {
                using (var conn = DbContext.CreateConnection(set, false))
                {
                    conn.Open();
                    using (var cmd = conn.CreateCommand())
                    {
                        // Backticks are removed from the name so it cannot close the quoted
                        // identifier. The suffix is appended to the name.
                        cmd.CommandText = "CREATE DATABASE IF NOT EXISTS `" + set.DbName.Replace("`", "") + (set.DatabaseSuffix ?? string.Empty) + "` DEFAULT CHARACTER SET utf8mb4";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            var db = new DbContext(set, false);
            foreach (var t in types)
            {
                var pd = PocoData.ForType(t);
                var cols = Columns(pd, set.DbType);
                if (!db.ExistTable(pd.TableInfo.TableName))
                {
                    // A view carrying the entity's table name takes the place of the table, so
                    // neither a table nor columns are added.
                    if (db.ExistView(pd.TableInfo.TableName)) continue;
                    db.CreateTable(pd.TableInfo.TableName, cols);
                }
                else
                {
                    // Key and auto-increment columns are skipped because AddColumn is not given
                    // them for an existing table.
                    foreach (var c in cols.Where(c => !c.IsPk && !c.AutoIncrement)) db.AddColumn(pd.TableInfo.TableName, c);
                }
            }
            // These extras run only on the first check of the business database. Later passes for
            // newly loaded types do not repeat them.
            if (!isConfig && newDatabase)
            {
                // 视图不存在（也没有同名表）而其来源表存在时才建
                bool IsNewView(string view, string table) => !db.ExistView(view) && !db.ExistTable(view) && db.ExistTable(table);
                void CreateView(string view, string columns, string table = "weight_information")
                {
                    // Each view is created only when IsNewView holds, so a run over an existing
                    // database leaves present views and same-named tables alone.
                    if (IsNewView(view, table)) db.Execute($"CREATE VIEW {view} AS SELECT {columns} FROM {table}");
                }
                // 每种预设类型一张 PresetInfoN 表，字段同 PresetInfoEntity
                var presetCols = Columns(PocoData.ForType(typeof(PresetInfoEntity)), set.DbType);
                // Several preset types share one table number, for example the goods types on 3.
                // The ExistTable check creates each PresetInfoN table once.
                foreach (PresetType pt in Enum.GetValues(typeof(PresetType)))
                {
                    string name = PresetTypeTable.TableName(pt);
                    if (!db.ExistTable(name)) db.CreateTable(name, presetCols);
                }
                // A plain view over weight_information with all its columns.
                CreateView("vweight_information", "*");
                // 云平台上传视图（KdYunUpload 按平台字段名读过磅单）：磅单各列加上平台用的字段名
                CreateView("view_weight_information_platform", "*, weighing_type AS business_type, remarks AS C_REMARK, 0 AS IsChecked, "
                        + "car_number AS c_licence, '' AS check_name, consignee AS consignee_name, '' AS consignee_number, deduction_weight AS deduct_weight, "
                        + "create_time AS import_time, first_weighing_time AS inttime, '' AS material_code, variety AS material_name, '' AS name_photo, "
                        + "second_weighing_time AS outtime, '' AS plant_id, consigner AS seller_name, '' AS seller_number, gross_weight AS sggross, "
                        + "net_weight AS sgnetto, tare_weight AS sgtare, '' AS t_name, '' AS transport_name, '' AS transport_number, "
                        + "first_weighing_time AS weibegintime, gross_weighman AS weigh1_name, tare_weighman AS weigh2_name, gross_weight AS weigh_gross, "
                        + "tare_weight AS weigh_tare, '' AS weigh_isgross, '' AS weigh_issgross, '' AS weigh_taremediate, gross_weight AS weighing_weight, "
                        + "tare_weight AS weighing_tare, net_weight AS weighing_netto, '' AS ysign3img, '' AS ysign4img");
                // 充值记录视图（RechangeInfoHisBLL 查余额）：充值额为 CashValue，充值时间为 save_date
                CreateView("vw_RechangeInfo_His", "*, RechangeValue AS CashValue, 0 AS consumption, CreateTime AS save_date", "RechangeInfoHis");
                // 程投中心上传（UpLoadRalvolinData）读的称重记录：其字段名对应到 weight_information（UploadServices.Saved 按类名 v_<类名> 取行）
                CreateView("v_UpLoadRalvolinData", "serial_number, weighing_time AS checkTime, variety AS Loads, car_number AS CarNum, NULL AS CarNum_Color, NULL AS AxleType, NULL AS LimitWeight, gross_weight AS Weigh, NULL AS OverWeight, NULL AS TyreNum, NULL AS XDW, serial_number AS sh, first_weighing_time AS checkDataTime, second_weighing_time AS CarInTime");
                // Each upload view keeps serial_number as its first column and renames
                // weight_information columns to the target's field names. NULL, 0 or empty text
                // fills the fields that have no source column.
                CreateView("v_UpLoadRalvolinData_SZ", "serial_number, serial_number AS CheckDataID, weighing_time AS WeighingDate, variety AS vehicle_class, car_number AS WeighingCode, NULL AS vehicle_plate_color, NULL AS vehicle_common, NULL AS vehicle_limit, gross_weight AS vehicle_TotalkQuality, NULL AS vehicle_over_limit, NULL AS maxWeight, NULL AS overWeight, NULL AS WheelsNumber, NULL AS isSync, serial_number AS OutCheckDataID, second_weighing_time AS OutWeightDate, car_number AS OutWeighingCode, first_weighing_time AS InWeightDate");
                CreateView("v_UpLoadGdData_YaZhuYun", "serial_number, serial_number AS SerialNumber, stationid AS ProjectCode, stationname AS ProjectName, car_number AS CarNumber, consigner AS SupplierName, NULL AS Brand, variety AS MaterialName, specification AS Specifications, gross_weight AS GrossWeight, tare_weight AS Tare, net_weight AS NetWeight, unit1 AS Unit, gross_weight_time AS GrossWeightTime, tare_weight_time AS TareTime, remarks AS Remarks");
                CreateView("v_UpLoadRalvolinData_JY", "serial_number, 0 AS ID, serial_number AS WeighID, weighing_time AS WeightUpDateTime, car_number AS Plate, NULL AS NumberOut, NULL AS NumberNoOut, tare_weight AS AccountNo, net_weight AS WeightJZ, gross_weight AS WeightIn, gross_weight AS WeightOut, NULL AS WeightTotal, NULL AS Remard2, order_number AS OrderNo, 0 AS ShareNo");
                CreateView("v_UpLoadFszcData", "serial_number, serial_number AS neworderno, serial_number AS attachprocessid, weighing_time AS tare_time, first_weighing_time AS first_join_time, second_weighing_time AS second_join_time, NULL AS vehicletype, car_number AS vehicle_number2, NULL AS color, NULL AS planzhs, gross_weight AS tare, NULL AS approvedload, NULL AS overload, NULL AS overrun, NULL AS overrunlimit, NULL AS LengthLimits, NULL AS WidthLimits, NULL AS HeightLimits, NULL AS planhbys, variety AS cargotypenamm, variety AS goodstype, NULL AS planlts, NULL AS beiyong1, NULL AS roadname");
                CreateView("v_UpLoadZZData", "serial_number, id AS RecordId, serial_number AS SerialNumber, weighing_time AS WeighingTime, pound_type AS PoundType, car_number AS CarNumber, vin_number AS VinNumber, stationid AS StationId, stationname AS StationName, consigner AS Consigner, consignee AS Consignee, variety AS Variety, specification AS Specification, gross_weight AS GrossWeight, tare_weight AS TareWeight, net_weight AS NetWeight, price AS Price, money AS Money, gross_weighman AS GrossWeighman, tare_weighman AS TareWeighman, gross_pound_number AS GrossPoundNumber, tare_pound_number AS TarePoundNumber, gross_weight_time AS GrossPoundTime, tare_weight_time AS TarePoundTime, first_weighing_time AS FirstTareWeightTime, second_weighing_time AS SecondTareWeightTime, update_user AS UpdateUser, update_time AS UpdateTime, remarks AS Remarks, data_status AS DataStatus, actual_weight AS ActualWeight, deduction_weight AS DeductionWeight, order_serial AS OrderSerial, car_serial AS CarSerial, NULL AS CurrentAmount, unit1 AS Unit");
                CreateView("v_UpLoadHDWzcData", "serial_number, serial_number AS wNumber, weighing_time AS sMeaDate, car_number AS LicenseNo, NULL AS PlateTypeText, NULL AS Axis, gross_weight AS Weight, NULL AS maxWeight, NULL AS Width, NULL AS Heigth, NULL AS Length, NULL AS UnitFlag");
                // 客户品类价格（CustGoodsInfoBLL 按客户与品类取价）读的字段；CustGoodsInfoEntity 只映射 Field1…Field14
                foreach (var c in "custname,goodsname,custcode,goodscode,consigneeid,varietyid,custattribute,goodsattribute,status,stopstatus,custstatus,goodsstatus,custprice,createdate,effecttime".Split(','))
                {
                    // The type comes from the name's ending, checked in this order: price gives
                    // Decimal, date or time gives DateTime, name, code or id gives String, and
                    // anything else gives Int. For example, consigneeid is String and stopstatus
                    // is Int.
                    db.AddColumn("CustGoodsInfo", new ColumnInfo { ColumnName = c, ColumnType = c.EndsWith("price") ? ColumnType.Decimal : c.EndsWith("date") || c.EndsWith("time") ? ColumnType.DateTime : c.EndsWith("name") || c.EndsWith("code") || c.EndsWith("id") ? ColumnType.String : ColumnType.Int, Length = 255, Precision = 4 });
                }
                // 按名称取价退而取的品类基价表（CustGoodsInfoBLL.GetCustGoodsPriceByName）
                db.CreateTable("goodsinfo", new[] { "GOODSNAME" }.Concat(Enumerable.Range(0, 9).Select(i => "UNITPRICE" + (i == 0 ? "" : i.ToString()))).Select(n => new ColumnInfo { ColumnName = n }).ToList());
                // 超限卡控过车记录视图（TalvoLixUploadByCenterWeight 读 v_weight_info，标记写 T_WeightInfo；T_WeightInfo 由其实体建）：
                // T_WeightInfo 补上上传读的过车记录字段（文本），视图即该表
                if (IsNewView("v_weight_info", "T_WeightInfo"))
                {
                    // The record fields are added as text to T_WeightInfo before the view is made,
                    // and only when the view is new. The view then selects every column of that
                    // table.
                    foreach (var name in OverloadRecordColumns) db.AddColumn("T_WeightInfo", new ColumnInfo { ColumnName = name, ColumnType = ColumnType.StringNText });
                    db.Execute("CREATE VIEW v_weight_info AS SELECT * FROM T_WeightInfo");
                }
            }
        }

        /// <summary>
        /// 超限卡控过车记录（T_WeightInfo / v_weight_info）中 TalvoLixUploadByCenterWeight 上传读的字段
        /// </summary>
        private static readonly string[] OverloadRecordColumns =
        {
            "fcphm", "fpzsj", "fcpys", "FCHAOZAI", "fleaveweighwuchaijieguo", "fleaveweighchaoguojieguo", "fleaveweighzhouqijieguo",
            "fzhijiaotuchulichachouqutingzhijineixuanping", "fAxleNumber", "FOverLoadWeightValue", "FOverLoadMaxWeightValue", "FForeWeight",
            "FExceedWeight", "FWeightCount", "FWeightFxjzzld1", "Fzczl", "fspeed", "fLane", "fleaveweighinputcph", "fweightdirection",
            "FleaveWeighInputPlanWZ", "fjcsht_wz", "fjcsht_gd", "FoverLoadChieFrate", "FVelcleType", "Fleaveweightime", "Fauditedweighdate",
            "FEnterTime", "FLeaveTime", "FCreateTime", "FHandleResult", "FUpdateTime", "FChaoZaiLevel", "FleaveWeighYszldcnrz", "vehs",
            "FoverLoadFee", "FoverLoadSpeedValue", "jhzzl", "FQclxName", "FClxCsz", "Fzhzxz", "FWeighPicPath", "FWeighPicPath2",
            "FWeighPicPath_TouXiang", "FWeighPicPath_TouXing", "FWeighPicPath_BenDY", "FLiXiangPath", "FWeighingID", "FWeightDeviceNo", "FAnalyserIp",
            "FOperator", "FRemark", "FFeildId", "FJCSHT_PL"
        };

        /// <summary>
        /// Cached entity lists, rebuilt by EntityTypes when the number of loaded assemblies
        /// changes.
        /// </summary>
        private static List<Type> _configTypes, _dataTypes;
        private static int _assemblyCount;

        /// <summary>
        /// Accepts either the program's own TableAttribute or the DataAnnotations one, inherited
        /// ones included.
        /// </summary>
        private static bool HasTable(Type t)
        {
            return t.IsDefined(typeof(TableAttribute), true) || t.IsDefined(typeof(System.ComponentModel.DataAnnotations.Schema.TableAttribute), true);
        }

        /// <summary>
        /// 需要表的实体：Weighing 命名空间下带 [Table] 的 BaseEntity 子类，及任何程序集中 DataDB&lt;T&gt;/BaseDB&lt;T&gt; 的带表名实体；
        /// BaseDB&lt;T&gt; 用到的为配置库实体
        /// </summary>
        public static List<Type> EntityTypes(bool isConfig)
        {
            // Only a change in the assembly count triggers a rescan, so a plugin loaded later adds
            // its entities on the next call.
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (_configTypes == null || assemblies.Length != _assemblyCount)
            {
                // VersionEntity is seeded into the configuration set, so it appears in both lists.
                var config = new HashSet<Type> { typeof(VersionEntity) };
                var used = new HashSet<Type>();
                var all = new List<Type>();
                string self = typeof(BaseEntity).Assembly.GetName().Name;
                foreach (var asm in assemblies)
                {
                    // Dynamic assemblies are skipped.
                    if (asm.IsDynamic) continue;
                    // 只看本程序集和引用它的程序集（插件）
                    try
                    {
                        // Only the assembly of BaseEntity and assemblies that reference it by name
                        // are scanned. An assembly whose references cannot be read is skipped.
                        if (asm != typeof(BaseEntity).Assembly && !asm.GetReferencedAssemblies().Any(r => r.Name == self)) continue;
                    }
                    catch (Exception) { continue; }
                    Type[] types;
                    // When only some types load, the ones that did load are still classified.
                    try { types = asm.GetTypes(); }
                    catch (ReflectionTypeLoadException ex) { types = ex.Types.Where(x => x != null).ToArray(); }
                    catch (Exception) { continue; }
                    foreach (var t in types)
                    {
                        try
                        {
                            Classify(t, all, config, used);
                        }
                        catch (Exception)
                        {
                            // 依赖缺失而加载不了的类型不参与
                        }
                    }
                }
                // Types named by BaseDB<T> or DataDB<T> join only when they carry a table
                // attribute of either kind. They join even outside the Weighing namespace or when
                // not derived from BaseEntity.
                foreach (var t in used.Concat(config)) if (HasTable(t) && !all.Contains(t)) all.Add(t);
                // Configuration entities keep their order in all.
                _configTypes = all.Where(config.Contains).ToList();
                // Every entity outside the configuration set goes to the business list, plus
                // VersionEntity.
                _dataTypes = all.Where(t => !config.Contains(t) || t == typeof(VersionEntity)).ToList();
                _assemblyCount = assemblies.Length;
            }
            return isConfig ? _configTypes : _dataTypes;
        }

        private static void Classify(Type t, List<Type> all, HashSet<Type> config, HashSet<Type> used)
        {
            // Only concrete, closed classes are considered.
            if (!t.IsClass || t.IsAbstract || t.IsGenericTypeDefinition) return;
            // Requires the program's TableAttribute declared on the type itself, not inherited,
            // and a namespace starting with Weighing.
            if (typeof(BaseEntity).IsAssignableFrom(t) && t.IsDefined(typeof(TableAttribute), false)
                && t.Namespace != null && t.Namespace.StartsWith("Weighing"))
            {
                all.Add(t);
            }
            // Walks the base chain, and the first generic base that is BaseDB`1 or DataDB`1
            // decides. Its type argument, not t, is recorded.
            for (var b = t.BaseType; b != null; b = b.BaseType)
            {
                if (!b.IsGenericType) continue;
                string def = b.GetGenericTypeDefinition().FullName;
                if (def == "Weighing.BaseDB`1") { config.Add(b.GetGenericArguments()[0]); break; }
                if (def == "Weighing.DataDB`1") { used.Add(b.GetGenericArguments()[0]); break; }
            }
        }

        /// <summary>
        /// 实体字段 → 建表字段
        /// </summary>
        public static List<ColumnInfo> Columns(PocoData pd, DatabaseType dbType)
        {
            var list = new List<ColumnInfo>();
            // Counts the entity's string properties for the MySQL wide-table rule below.
            int strings = pd.Columns.Values.Count(c => c.PropertyInfo.PropertyType == typeof(string));
            foreach (var c in pd.Columns.Values)
            {
                var info = c.PropertyInfo.GetCustomAttribute<ColumnInfoAttribute>(true);
                var ci = new ColumnInfo { ColumnName = c.ColumnName };
                // The key column is matched case-insensitively against the mapped primary key
                // name.
                bool isPk = c.ColumnName.Equals(pd.TableInfo.PrimaryKey, StringComparison.OrdinalIgnoreCase);
                Type t = Nullable.GetUnderlyingType(c.PropertyInfo.PropertyType) ?? c.PropertyInfo.PropertyType;
                // A ColumnInfoAttribute sets type, length and precision outright, and the type
                // mapping below is skipped.
                if (info != null)
                {
                    ci.ColumnType = info.ColumnType;
                    ci.Length = info.Length;
                    ci.Precision = info.Precision;
                }
                else if (t == typeof(string))
                {
                    ci.ColumnType = ColumnType.String;
                    // Key strings are 50 wide and others 255. On MySQL an entity with more than 40
                    // string properties, say 41, gets TEXT for every non-key string.
                    ci.Length = isPk ? 50 : 255;
                    // MySQL 行长有上限，宽表的文本字段用 TEXT
                    if (!isPk && dbType == DatabaseType.MySQL && strings > 40) ci.ColumnType = ColumnType.StringNText;
                }
                else if (t == typeof(int) || t == typeof(short) || t.IsEnum || t == typeof(uint) || t == typeof(ushort)) ci.ColumnType = ColumnType.Int;
                else if (t == typeof(long) || t == typeof(ulong)) ci.ColumnType = ColumnType.Long;
                else if (t == typeof(byte) || t == typeof(sbyte)) ci.ColumnType = ColumnType.Byte;
                else if (t == typeof(decimal) || t == typeof(double) || t == typeof(float)) { ci.ColumnType = ColumnType.Decimal; ci.Precision = 4; }
                else if (t == typeof(bool)) ci.ColumnType = ColumnType.Boolean;
                else if (t == typeof(DateTime) || t == typeof(DateTimeOffset)) ci.ColumnType = ColumnType.DateTime;
                else if (t == typeof(Guid)) ci.ColumnType = ColumnType.Guid;
                else ci.ColumnType = ColumnType.StringNText;
                // A DefaultValueAttribute is applied with or without ColumnInfoAttribute.
                ci.DefaultValue = c.PropertyInfo.GetCustomAttribute<System.ComponentModel.DefaultValueAttribute>(true)?.Value;
                if (isPk)
                {
                    ci.IsPk = true;
                    // AutoIncrement is taken from the table mapping and set only on the key
                    // column.
                    ci.AutoIncrement = pd.TableInfo.AutoIncrement;
                }
                list.Add(ci);
            }
            return list;
        }
    }

    /// <summary>
    /// 按实体的 [ColumnInfo] 建表或补字段
    /// </summary>
    public static class DbContextExt
    {
        /// <param name="service">T 的 DBService（取其 Dapper 与 TableName）</param>
        public static void FixTableStruct<T>(object service) where T : BaseEntity, new()
        {
            // The service is read by reflection, so it needs public Dapper (a DbContext) and
            // TableName properties.
            var type = service.GetType();
            var db = (DbContext)type.GetProperty("Dapper").GetValue(service);
            var pd = PocoData.ForType(typeof(T));
            var cols = SchemaBuilder.Columns(pd, db.DbType);
            // A null TableName falls back to the entity's mapped table name.
            string table = (type.GetProperty("TableName").GetValue(service) as string) ?? pd.TableInfo.TableName;
            if (!db.ExistTable(table))
            {
                db.CreateTable(table, cols);
            }
            else
            {
                // For an existing table, every non-key column is passed to AddColumn.
                foreach (var c in cols.Where(c => !c.IsPk)) db.AddColumn(table, c);
            }
        }
    }
}
