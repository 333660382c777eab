/*
 * Gives data access for one entity type T over a DbContext and a dialect adapter picked from the
 * DbSet's DbType. The constructor runs GetSuffix, then GetConnString, then EnsureDbSet, then
 * stores T's mapped table name on dbSet. If a table suffix is set, it also copies the base table
 * to the suffixed name. Most reads and writes target TableOrView, which reads dbSet.TableName.
 * Query conditions come from Where lists that WhereClauseV2, WhereClause2 and WhereClause turn
 * into SQL text, adding positional arguments to one shared list as they go. Backup and BackupV1
 * copy one month of rows into a "_09" table and then remove them from the source.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using ArxOne.MrAdvice.Annotation;
using Dapper;
using Weighing.Comm;
using Weighing.Entity;
namespace Weighing
{
    public partial class DBService<T> where T : BaseEntity, new()
    {
        /// <summary>
        /// Context used by every query here. EnsureDbSet builds it, and ReInit replaces it.
        /// </summary>
        protected DbContext db;
        /// <summary>
        /// Dialect helper that escapes identifiers and table names, supplies the parameter prefix
        /// and maps parameter values. The query, update and delete builders also receive it.
        /// </summary>
        protected ISqlAdapter sqlAdapter;
        string table;
        string tableOrView;
        string primaryKey;
        /// <summary>
        /// Holds the database type, path, name, suffixes and the working table name. The
        /// constructor replaces this initial instance with whatever GetConnString returns.
        /// </summary>
        protected DbSet dbSet = new DbSet();

        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each T has its own
        /// cache. Keys are "&lt;table&gt;_fieldSchema" and values are that table's column names, as
        /// GetFields builds them.
        /// </summary>
        private static SqlCache<string, string[]> sqlSchema = new SqlCache<string, string[]>();
        /// <summary>
        /// Mapping metadata for T. TableName and PrimaryKey read it again on each access.
        /// </summary>
        private PocoData poco() => PocoData.ForType(typeof(T));
        /// <summary>
        /// 数据库名称
        /// </summary>
        public string DbName
        {
            get { return dbSet.DbName; }
        }
        public string TableName
        {
            get
            {
                // Always comes from T's mapping, without any table suffix.
                var pocoData = poco();
                return pocoData.TableInfo.TableName;
            }
            set
            {
                table = value;
            }
        }
        protected string TableOrView
        {
            get
            {
                // The constructor sets this from TableName. After ReInit it is whatever the new
                // DbSet carries.
                return dbSet.TableName;
            }
            set
            {
                tableOrView = value;
            }
        }
        public string PrimaryKey
        {
            get
            {
                // Comes from T's mapping, like TableName.
                var pocoData = poco();
                return pocoData.TableInfo.PrimaryKey;
            }
            set
            {
                primaryKey = value;
            }
        }
        #region 构造方法
        /// <summary>
        /// These virtual calls run before any derived constructor body. GetSuffix writes the
        /// suffixes onto the initial dbSet. The default GetConnString fills and returns that same
        /// object, so the suffixes survive. An override that returns a different DbSet keeps only
        /// the suffixes it sets itself.
        /// </summary>
        public DBService()
        {
            GetSuffix();
            dbSet = GetConnString();
            EnsureDbSet(dbSet);
            dbSet.TableName = TableName;
            // With the default empty suffix, no table is created here.
            if (!dbSet.TableSuffix.IsEmpty())
            {
                CreateTable();
            }
        }
        #endregion
        /// <summary>
        /// Exist splices this value into SQL as a column name. When T has no DeleteMarkAttribute it
        /// is "0", so that condition reads "0=0" and filters nothing.
        /// </summary>
        string DeleteMark()
        {
            return GetDeleteMarkFieldValue();
        }
        /// <summary>
        /// Each call builds a new adapter and a new DbContext from the given settings. Any type
        /// other than SQLServer, MySQL or Oracle falls to the SQLite adapter. An empty type throws
        /// before anything is replaced.
        /// </summary>
        private void EnsureDbSet(DbSet dbSet)
        {
            if (dbSet.DbType.IsEmpty())
            {
                throw new ArgumentNullException("请指定数据库类型");
            }
            switch (dbSet.DbType)
            {
                case DatabaseType.SQLServer:
                    sqlAdapter = new SqlServerAdapter();
                    break;
                case DatabaseType.MySQL:
                    sqlAdapter = new MySqlAdapter();
                    break;
                case DatabaseType.Oracle:
                    sqlAdapter = new OracleAdapter();
                    break;
                default:
                    sqlAdapter = new SqliteAdapter();
                    break;
            }
            db = new DbContext(dbSet);
            // The adapter carries the database name from the same settings the context was built
            // from.
            sqlAdapter.DbName = dbSet.DbName;
        }
        /// <summary>
        /// Unlike the constructor, this copies no TableName onto the new DbSet and creates no
        /// suffixed table. It only rebuilds the adapter and context, and the Dapper property then
        /// returns the new context.
        /// </summary>
        public void ReInit(DbSet reDbSet)
        {
            dbSet = reDbSet;
            EnsureDbSet(dbSet);
        }
        /// <summary>
        /// 根据 配置文件中DbType的类型生成连接对象
        /// </summary>
        /// <returns></returns>
        public virtual DbSet GetConnString()
        {
            // Default target is the SQLite "config" database at the configured path. The method
            // fills the current dbSet in place and returns it.
            dbSet.DbType = DatabaseType.SQLite;
            dbSet.DbPath = DatabaseHelper.DatabasePathConfig;
            dbSet.DbName = "config";
            dbSet.IsConfig = true;
            return dbSet;
        }
        /// <summary>
        /// 测试数据库连接
        /// </summary>
        /// <param name="dbset"></param>
        /// <returns></returns>
        public async Task<bool> CheckConnection(DbSet dbset)
        {
            // Runs on a thread-pool thread. It uses the current context but tests the settings
            // passed in, not this instance's dbSet.
            return await Task.Run(() => this.db.CheckConnection(dbset));
        }
        /// <summary>
        /// 后缀
        /// </summary>
        protected virtual void GetSuffix()
        {
            // Both suffixes are empty by default, so the constructor skips CreateTable. An
            // override sets them here, before GetConnString runs.
            dbSet.DatabaseSuffix = string.Empty;
            dbSet.TableSuffix = string.Empty;
        }
        /// <summary>
        /// 创建表
        /// </summary>
        public virtual void CreateTable()
        {
            // Copies only when the suffixed table is missing, so repeated construction does
            // nothing further. For example, table Orders with suffix "_A" is copied once to
            // Orders_A.
            if (!db.ExistTable(TableName + dbSet.TableSuffix))
            {
                db.CopyTable(TableName, TableName + dbSet.TableSuffix);
            }
        }
        /// <summary>
        /// 备份
        ///根据strMonth进行备份
        /// 2024-08-05 编译新增，并新增记录进行备份
        /// </summary>
        /// <param name="model"></param>
        /// <param name="ids"></param>
        /// <param name="strMonth"></param>
        public void Backup(BackupModel model,List<string> ids,string strMonth)
        {
            // Copies the month's rows into "<table>_09", then deletes rows by the keys in ids. The
            // delete is driven by ids alone, not by the month filter.
            var sourceTableName =model.TableName;
            // The suffix is the same for every month, so each run adds to one backup table.
            string backupTableName = $"{sourceTableName}_09";
            string sql ="";
            // Gives " WHERE <year-month of dateField> = @0", and @0 is bound to strMonth in the
            // Execute call below.
            string dateField = GetSuffixdate(model.DateField); 
            string fields;
            // Column list from the cache. On SQL Server it omits identity columns.
            string[] t1 = GetFields(sourceTableName);
            fields = string.Join(",", t1);
            sql = "";
            // An existing backup table receives an INSERT … SELECT. Otherwise the table is created
            // from the same SELECT, so its columns follow the source's column list.
            if (db.ExistTable(backupTableName))//如果备份表存在,则不重建
            {
                if (dbSet.DbType == DatabaseType.MySQL)
                {
                    sql =$"INSERT INTO {backupTableName} SELECT {fields} FROM {sourceTableName} {dateField}";
                }
                 else if (dbSet.DbType == DatabaseType.SQLServer)
                {
                    sql = $"INSERT INTO {backupTableName} SELECT {fields} FROM {sourceTableName} {dateField}";
                }
                else if (dbSet.DbType == DatabaseType.SQLite)
                {
                    sql = $"INSERT INTO {backupTableName} SELECT {fields} FROM {sourceTableName} {dateField}";
                }
            }
            else //不存在，则创建
            {
                if (dbSet.DbType == DatabaseType.SQLServer)
                {
                    // SELECT … INTO both creates the SQL Server table and fills it in one
                    // statement.
                    sql = $"SELECT {fields} INTO {backupTableName} FROM {sourceTableName} {dateField}"; 
                }
                else if (dbSet.DbType == DatabaseType.MySQL)
                {
                    sql = $"CREATE TABLE {backupTableName} SELECT {fields} FROM {sourceTableName} {dateField}" ;
                }
                else if (dbSet.DbType == DatabaseType.SQLite)
                {
                    // SQLite counts no changes for CREATE TABLE … AS SELECT, so the table is created empty and
                    // filled by an INSERT whose count lets the rows be deleted from the live table.
                    sql = $"CREATE TABLE {backupTableName} AS SELECT {fields} FROM {sourceTableName} WHERE 1 = 0; INSERT INTO {backupTableName} SELECT {fields} FROM {sourceTableName} {dateField}";
                }
            }
            // The statement's affected-row count decides the next step. Zero logs a failure and
            // leaves the source table untouched.
            if (db.Execute(sql, strMonth) > 0)
            {
                List<string> sqlregs = new List<string>();
                // With 1203 ids this gives three chunks of 500, 500 and 203 keys, so three DELETE
                // statements.
                List<string> ch = ChunkList(ids, 500);//原子分块，作用隔离表，减少单个事务处理大小
                foreach (string c in ch)
                {
                    // Keys are joined without quotes, so each enters the IN list exactly as
                    // written.
                    sqlregs.Add($"DELETE FROM {sourceTableName} WHERE {model.KeyName} IN ({c}) ;");
                }
                LogHelper.Trace("sqlregs:" + string.Join("", sqlregs));
                //备份完成后 可以删除 数据
                if (db.ExecuteSql(dbSet ,sqlregs, 5000))
                {
                    LogHelper.Trace("备份成功！");
                }
            }
            else
            {
                LogHelper.Trace("备份失败！");
            }
        }
        /// <summary>
        /// Returns one comma-joined string per chunk. For a chunk size of 2, ["1","2","3"] gives
        /// ["1,2","3"]. An empty list gives an empty result.
        /// </summary>
        List<string> ChunkList(List<string> list,int chunkSize)
        {
            List<string> retList = new List<string>();

            // 使用LINQ的Skip和Take方法进行分块
            for (int i = 0; i < list.Count; i += chunkSize)
            {
                var chunk = list.Skip(i).Take(chunkSize);
                string c =string.Join(",",chunk);
                retList.Add(c);
            }
            return retList;
        }
        string GetSuffixdate(string dateField) //获取日期后缀
        {
            string ret = "";
            if (dbSet.DbType == DatabaseType.SQLServer)
            {
                ret = $" WHERE CONVERT(varchar(7), {dateField}, 23) = @0";
            }
            else if (dbSet.DbType == DatabaseType.MySQL)
            {
                ret = $" WHERE DATE_FORMAT({dateField}, '%Y-%m') = @0";
            }
            else 
            {
                ret =$" WHERE substr({dateField}, 0, 8) = @0";
            }
            return ret;
        }
        /// <summary>
        /// 备份数据到相应的备份库
        /// 无效 备份表方式
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strMonth"></param>
        public void BackupV1(BackupModel model,string strMonth)
        {
            // Unlike Backup, this gets the keys itself through GetRecordList. Its delete reuses
            // the month filter rather than the key list.
            string backTable;
            var table =model.TableName;
            var keyname = model.KeyName;
            var dateField = model.DateField;
            List<string> ids = GetRecordList(model,strMonth);
            // Uses the same "_09" backup table name as Backup.
            backTable = table + "_09";
            if (!this.db.ExistTable(backTable))
            {
                this.db.CopyTable(table, backTable);
                if (dbSet.DbType == DatabaseType.SQLServer)
                {
                    // Runs only right after the copy, so the key column is changed once, when the
                    // backup table is first made.
                    this.db.Execute($"alter table {backTable} DROP CONSTRAINT PK_{backTable}; alter table {backTable} ALTER column {keyname} int ;"); //2023-01-28 备份库id类型设为int，不然id为字符串的话无法插入
                }
                else if (dbSet.DbType == DatabaseType.MySQL)

                {
                    string createbackupIndex = $"ALTER TABLE {backTable} DROP PRIMARY KEY";
                    this.db.Execute(createbackupIndex);      //2023-01-29 MYSQL创建table后 index指向原表 导致后续清理数据时 存在重复index 故先清除  并重新设置
                    // Makes the key an unsigned INT with a new primary key, after the copied
                    // primary key has been dropped.
                    createbackupIndex = $"ALTER TABLE {backTable} MODIFY COLUMN {keyname} INT UNSIGNED NOT NULL, ADD PRIMARY KEY ({keyname});";
                    this.db.Execute(createbackupIndex);                                                                                                        //2023-01-28
                }
            }
            else
            {
                this.db.SyncStruct(table, backTable);//备份表 表结构对齐
            }
            // The insert into the backup table and the month delete share one transaction. The
            // delete is committed only when at least one row was inserted. Otherwise, or when
            // either throws, the transaction is rolled back; an exception reaches the caller.
            var db = this.db.BeginTrans();
            try
            {
                int ret;
                // Insert receives the key list from GetRecordList together with the backup table
                // name. Its return value gates the delete.
                ret = db.Insert(ids, backTable);
                if (ret > 0)
                {
                    LogHelper.Trace($"备份{ret}条数据成功");

                    // The month filter matches the one in GetSuffixdate, bound to strMonth as @0.
                    Sql sql = new Sql($"DELETE FROM {table}");
                    if (dbSet.DbType == DatabaseType.SQLServer)
                    {
                        sql.Append($" WHERE CONVERT(varchar(7), {dateField}, 23) = @0", strMonth);
                    }
                    else if (dbSet.DbType == DatabaseType.MySQL)
                    {
                        sql.Append($" WHERE DATE_FORMAT({dateField}, '%Y-%m') = @0", strMonth);
                    }
                    else 
                    {
                        sql.Append($" WHERE substr({dateField}, 0, 8) = @0", strMonth);
                    }
                    ret = db.Execute(sql);
                    LogHelper.Trace($"清除{ret}条数据成功");
                    db.Commit();

                }
                else
                {
                    db.Rollback();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("数据归档异常：", ex);
                db.Rollback();
                throw;
            }
        }
        /// <summary>
        /// 数据库DbContext对象
        /// </summary>
        public DbContext Dapper
        {
            get
            {
                // Returns the same context the service uses, so callers share its connection
                // settings and any open transaction.
                return db;
            }
        }
        /// <summary>
        /// 获取当前表中最大的Id的值
        /// </summary>
        /// <returns>返回int</returns>
        public int GetMaxId(string keyName = "", string tableName = "")
        {
            // With no arguments this runs "SELECT max(<PrimaryKey>) FROM <TableOrView>". For
            // example, key Id and table Orders give "SELECT max(Id) FROM Orders".
            if (tableName.IsEmpty())
            {
                tableName = TableOrView;
            }

            if (keyName.IsEmpty())
            {
                keyName = PrimaryKey;
            }
            return db.ExecuteScalar<int>("SELECT max(" + keyName + ") FROM " + tableName);
        }
        public string[] GetFieldDistinct(string table, string field)
        {
            string[] fields = null;
            // GROUP BY yields one row per distinct non-null value.
            string sql = $"SELECT {field} FROM {table} WHERE {field} IS NOT null GROUP BY {field}";
            DataTable data = db.GetDataTable(sql);
            // An empty result returns null, not an empty array. Field<string> throws when the
            // column is not a string type.
            if (data.Rows.Count > 0)
            {
                fields = data.AsEnumerable().Select(o => o.Field<string>(field)).ToArray();
            }
            return fields;
        }
        public string[] GetFieldDistinct(string field)
        {
            // Wrapping the field in ISNULL or IFNULL with '' drops both NULL and empty values. The
            // query reads from dbSet.TableName.
            string sql = $"SELECT DISTINCT {field} FROM {dbSet.TableName} WHERE {IsNull}({field}, '') <> ''";
            IEnumerable<string> data = db.Query<string>(sql);
            if (data == null) return null;
            return data.ToArray();
        }

        /// <summary>
        /// 判断视图是否存在
        /// </summary>
        /// <param name="viewName">视图名</param>
        /// <returns></returns>
        public bool ExistView(string viewName)
        {
            return db.ExistView(viewName);
        }
        /// <summary>
        /// sql server 使用 ISNULL，其他使用 IFNULL
        /// </summary>
        public string IsNull
        {
            get
            {
                // SQL Server spells the function ISNULL. Every other type gets IFNULL.
                if (dbSet.DbType == DatabaseType.SQLServer)
                {
                    return "ISNULL";
                }
                return "IFNULL";
            }
        }
        /// <summary>
        /// SQL Server 分页查询 注意 查询sqlserver分页数据时 top值必须大于0 否则报错
        /// </summary>
        /// <param name="pageSize">每页数量</param>
        /// <returns></returns>
        public string TOP(int pageSize)
        {
            string strSql = string.Empty;
            // Non-SQL Server types get an empty string. A caller can then place both TOP and LIMIT
            // in one statement, and only the current dialect's keyword appears. TOP(20) gives "
            // TOP 20 ".
            if (dbSet.DbType == DatabaseType.SQLServer)
            {
                strSql = $" TOP {pageSize} ";
            }
            return strSql;
        }
        /// <summary>
        /// 获取分页数据SQL
        /// </summary>
        /// <param name="pageSize">每页条数</param>
        /// <returns>返回SQL</returns>
        public string LIMIT(int pageSize)
        {
            string strSql = string.Empty;
            // Only SQLite and MySQL get the clause. SQL Server and Oracle get an empty string.
            if (dbSet.DbType == DatabaseType.SQLite || dbSet.DbType == DatabaseType.MySQL)
            {
                strSql = $" LIMIT {pageSize} ";
            }
            return strSql;
        }
        /// <summary>
        /// 更新版本号
        /// </summary>
        public int UpdateDbVer(string verType, string verNo)
        {
            VersionEntity version;
            int ret = 0;
            try
            {
                version = db.FirstOrDefault<VersionEntity>("Where VerType=@0", verType);
                if (version == null)
                {
                    version = new VersionEntity();
                    version.Id = Guid.NewGuid().ToString();
                    version.VerType = verType;
                    version.VerNo = verNo;
                    version.Remark = "添加";
                    // ToShortDateString follows the current culture, so the stored text depends on
                    // the machine's settings.
                    version.OperateDate = DateTime.Now.ToShortDateString();
                    ret = db.Insert(version);
                }
                else
                {
                    version.VerNo = verNo;
                    version.OperateDate = DateTime.Now.ToShortDateString();
                    version.VerType = verType;
                    version.Remark = "修改";
                    ret = db.Update(version, version.Id);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("SQL写入版本信息异常:", ex);
            }
            return ret;
        }
        /// <summary>
        /// 获取本地版本
        /// </summary>
        public DateTime GetLocalVer(string verType)
        {
            // This fallback is returned when no row exists, when VerNo cannot be parsed, or when
            // the query throws.
            DateTime dt = new DateTime(2017, 10, 01);
            try
            {
                VersionEntity version = db.FirstOrDefault<VersionEntity>("Where VerType=@0", verType);
                if (version != null)
                {
                    dt = Utils.StrToDateTime(version.VerNo, dt);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("SQL读版本信息异常:", ex);
            }
            return dt;
        }
        /// <summary>
        /// 获取当前数据库所有表
        /// </summary>
        /// <returns></returns>
        public List<TableModel> GetTables()
        {
            var list = db.GetTables(dbSet.DbName);
            return list;
        }
        /// <summary>
        /// 判断表名是否存在
        /// </summary>
        /// <returns></returns>
        public bool ExistTable(string tableName)
        {
            // An empty name checks the service's own table.
            if (tableName.IsEmpty())
            {
                tableName = TableOrView;
            }
            return db.ExistTable(tableName);
        }
        /// <summary>
        /// 判断字段是否存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public bool ExistColumn(string tableName, string columnName)
        {
            return db.ExistColumn(tableName, columnName);
        }
        /// <summary>
        /// 获取表名/视图名下的字段Schema
        /// </summary>
        /// <param name="tableOrView">表名或视图名</param>
        /// <returns></returns>
        public string[] GetFields(string tableOrView)
        {
            // The first call per table name loads the columns. Later calls reuse them for as long
            // as the cache holds the entry, so schema changes after that point are not seen.
            string cacheKey = tableOrView + "_fieldSchema";
            return sqlSchema.Get(cacheKey, () =>
            {
                var list = db.GetColumns(tableOrView, dbSet.DbName);
                if(dbSet.DbType == DatabaseType.SQLServer)
                {
                    // Keeps only columns whose is_identity text is "0", so identity columns are
                    // left out on SQL Server.
                    return list.AsEnumerable().Where(r => r.Field<string>("is_identity") == "0").Select(r => r.Field<string>("COLUMN_NAME")).ToArray();
                }
                else if (dbSet.DbType== DatabaseType.MySQL)
                {
                    return list.AsEnumerable().Select(r => r.Field<string>("COLUMN_NAME")).ToArray();
                }
                else
                {
                    return list.AsEnumerable().Select(r=> r.Field<string>("COLUMN_NAME")).ToArray();
                }
            });
        }
        /// <summary>
        /// 存在记录
        /// </summary>
        /// <param name="sql">sql</param>
        /// <param name="args">参数</param>
        /// <returns>true:存在 false:不存在</returns>
        public bool Exist(string sql, params object[] args)
        {
            return db.Exists<T>(sql, args);
        }
        /// <summary>
        /// 验证参数是否重复
        /// </summary>
        /// <param name="fieldName">字段名</param>
        /// <param name="fieldValue">参数值</param>
        /// <param name="keyValue">排除记录Id</param>
        /// <returns>true:存在 false:不存在</returns>
        public bool Exist(string fieldName, string fieldValue, string keyValue)
        {
            // Exist("Name","A","k1") with no delete-mark attribute builds "Where Name=@0 And 0=0
            // And Id <> @1", with Id standing for PrimaryKey. When keyValue is empty there is no
            // @1 clause, but keyValue is still passed as a second argument.
            var sql = $"Where {fieldName}=@0 And {DeleteMark()}=0";
            if (!keyValue.IsEmpty())
            {
                sql += $" And {PrimaryKey} <> @1";
            }
            return db.Exists<T>(sql, fieldValue, keyValue);
        }
        /// <summary>
        /// 批量插入实体(需要同时开启自增)
        ///开启事物批量插入，速度最快 见下注释
        //使用事务插入数据需要注意的是，尽量将插入数据的操作放在一个事务中执行，而不是每插入一条数据就开启一个事务
        //此外，还可以考虑使用批量插入的方式，即将多条记录组合成一次插入操作，减少数据库连接的开销
        /// </summary>
        /// <param name="entitys"></param>
        /// <returns></returns>
        public int InsertByList(List<T> entitys)
        {
            // The whole list goes to one Insert call inside a transaction. It returns the inserted
            // count, or 0 after logging an exception.
            var db = this.db.BeginTrans();
            try
            {
                int num = db.Insert(entitys, TableOrView);
                db.Commit();
                return num;
            }
            catch (Exception ex)
            {
                LogHelper.Error("批量插入数据异常：", ex);
                this.db.Rollback();
            }
            return 0;
        }
        /// <summary>
        /// 保存实体数据
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <param name="entity">实体对象</param>
        /// <param name="trans">A transaction opened by the caller on the same database, which the write then joins.</param>
        /// <returns></returns>
        public int Save(T entity, object keyValue = null, DbContext trans = null)
        {
            // Writes go through trans when one is given. The existence check in GetModel always
            // reads through this.db.
            var db = trans ?? this.db;
            if (!keyValue.IsEmpty())
            {
                // Looks up keyValue by PrimaryKey in TableOrView to choose update or insert.
                var data = GetModel(PrimaryKey, keyValue, string.Empty);
                if (data != null)
                {
                    entity.Modify(keyValue);
                    // An existing row is updated with the columns the context reports for the
                    // entity.
                    return db.Update(entity, keyValue, db.GetColumns(entity));
                }
                entity.Modify(keyValue);
                // With a key but no matching row, the entity keeps the caller's key through Modify
                // and is inserted.
                return db.Insert(entity);
            }
            // With no key, Create prepares the entity as new before the insert.
            entity.Create();
            return db.Insert(entity);
        }
        /// <summary>
        /// 设置记录的状态
        /// </summary>
        /// <param name="fieldName">字段</param>
        /// <param name="fieldValue">值</param>
        public int SetFieldValue(string fieldName, object fieldValue, string keyValue)
        {
            // Unlike the other writes, this passes dbSet.TableSuffix to the adapter together with
            // the table name. Identifiers are escaped, while the value and key are bound as @0 and
            // @1.
            string tableName = sqlAdapter.EscapeTableName(TableOrView, dbSet.TableSuffix);
            fieldName = sqlAdapter.EscapeSqlIdentifier(fieldName);
            string primaryKey = sqlAdapter.EscapeSqlIdentifier(PrimaryKey);
            return db.Execute("Update " + tableName + " Set " + fieldName + "=@0 Where " + primaryKey + "=@1", fieldValue, keyValue);
        }
        /// <summary>
        /// 按条件修改表，批量修改
        /// </summary>
        /// <param name="fields"></param>
        /// <param name="whereExp"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public int Update(Dictionary<string, object> fields, System.Linq.Expressions.Expression<Func<T, bool>> whereExp, string tableName = "")
        {
            if (tableName.IsEmpty())
            {
                tableName = TableOrView;
            }
            // The builder receives the adapter, so escaping follows the current dialect. The table
            // defaults to TableOrView.
            var update = (new UpdateBuilder<T>(sqlAdapter)).Set(fields).From(tableName).Where(whereExp).Build();
            return db.Execute(update);
        }
        /// <summary>
        /// 按条件更新
        /// </summary>
        /// <param name="updateExp"></param>
        /// <returns></returns>
        public int Update(UpdateBuilder<T> updateExp)
        {
            Sql update = updateExp.Build();
            return db.Execute(update);
        }
        /// <summary>
        /// 按条件删除表，批量删除
        /// </summary>
        /// <param name="deleteExp">主键 集合</param>
        /// <returns></returns>
        public int Delete(System.Linq.Expressions.Expression<Func<T, bool>> deleteExp)
        {
            // Always deletes from TableOrView. Only deleteExp limits which rows go.
            Sql delete = new DeleteBuilder<T>(sqlAdapter).From(TableOrView).Where(deleteExp).Build();
            return db.Execute(delete);
        }
        /// <summary>
        /// 表达式条件判断取实体记录
        /// </summary>
        /// <param name="whereExp"></param>
        /// <returns></returns>
        public T Get(System.Linq.Expressions.Expression<Func<T, bool>> whereExp)
        {
            // Returns the first match, or T's default when there is none.
            Sql sql = new QueryBuilder<T>(sqlAdapter).From(TableOrView).Where(whereExp).Build();
            return db.FirstOrDefault<T>(sql);
        }
        /// <summary>
        /// 表达式条件判断取实体记录
        /// </summary>
        /// <param name="whereExp"></param>
        /// <returns></returns>
        public T Get(QueryBuilder<T> whereExp)
        {
            var sql = whereExp.Build();
            return db.FirstOrDefault<T>(sql);
        }
        /// <summary>
        /// 获取实体数据 默认表名为 [T] 主键 为 [PrimaryKey]
        /// </summary>
        /// <param name="keyValue">主键</param>
        /// <returns></returns>
        public T GetModel(object keyValue)
        {
            // An empty key returns null without querying. Otherwise it passes only a Where
            // fragment to FirstOrDefault.
            if (keyValue.IsEmpty()) return null;
            return db.FirstOrDefault<T>("Where " + PrimaryKey + "=@0", keyValue);
        }
        /// <summary>
        /// 获取实体数据 表名为 [T] 主键 为 [PrimaryKey]
        /// </summary>
        /// <param name="keyName">主键名称</param>
        /// <param name="keyValue">主键</param>
        /// <param name="tableName">表名</param>
        /// <returns></returns>
        public T GetModel(string keyName, object keyValue, string tableName = "")
        {
            if (keyName.IsEmpty()) keyName = PrimaryKey;
            if (keyValue.IsEmpty()) return null;
            if (tableName.IsEmpty())
            {
                tableName = TableOrView;
            }
            // The key is bound as trimmed text, so " 42 " is sent as "42".
            return db.FirstOrDefault<T>($"Select * From {tableName} Where {keyName} = @0", keyValue.ToString().Trim());
        }
        /// <summary>
        /// 获取实体数据
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="args">参数</param>
        /// <returns></returns>
        public T Get(string sql, params object[] args)
        {
            return db.FirstOrDefault<T>(sql, args);
        }
        /// <summary>
        /// 获取所有实体数据
        /// </summary>
        /// <returns></returns>
        public virtual List<T> GetList()
        {
            // Reads every row of TableOrView with no filter or order.
            return db.Fetch<T>(" SELECT * FROM  " + TableOrView);
        }
        /// <summary>
        /// 按条件筛选查询
        /// </summary>
        /// <param name="whereExp"></param>
        /// <returns></returns>
        public List<T> GetList(System.Linq.Expressions.Expression<Func<T, bool>> whereExp)
        {
            var sql = new QueryBuilder<T>(sqlAdapter).From(TableOrView).Where(whereExp).Build();
            return db.Fetch<T>(sql);
        }
        /// <summary>
        /// 获取实体数据条按条件判断返回前N条数据
        /// </summary>
        /// <param name="whereExp">判断条件 lambda表格式 如(t=..)</param>
        /// <param name="orderExp"></param>
        /// <returns>实体集合</returns>
        public List<T> GetList(System.Linq.Expressions.Expression<Func<T, bool>> whereExp, Dictionary<OrderEnum, System.Linq.Expressions.LambdaExpression> orderExp)
        {
            var sql = new QueryBuilder<T>(sqlAdapter).From(TableOrView).Where(whereExp).OrderBy(orderExp).Build();
            return db.Fetch<T>(sql);
        }
        /// <summary>
        /// 根据查询语句和参数， 查询结果
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="args">参数</param>
        /// <returns>返回实体表</returns>
        public List<T> GetList(string sql, params object[] args)
        {
            return db.Fetch<T>(sql, args);
        }
        /// <summary>
        /// 获取数据列表表达式(解决多参表达式) ,多参条件， 如果在这里指定实例类型，则只返回此类对象集合
        /// </summary>
        /// <param name="queryExp">表达式</param> 
        /// <returns>返回实体表</returns>
        public List<T> GetList(QueryBuilder<T> queryExp)
        {
            Sql sql = queryExp.Build();
            // Reads through Query and materialises the result as a list.
            return db.Query<T>(sql).ToList();
        }
        /// <summary>
        /// 获取数据列表分页表达式（解决多参表达式)
        /// </summary>
        /// <param name="queryExp"></param>
        /// <returns></returns>
        public object GetPageList(QueryBuilder<T> queryExp)
        {
            Sql sql = queryExp.Build();
            // Page number and size come from the builder. The total row count is written back to
            // the page object's records.
            var page = queryExp.GetPage();
            Page<object> paging = db.Page<object>(page.page, page.rows, sql);
            page.records = BaseTypeExt.ToInt32(paging.TotalItems);
            return paging.Items;
        } 
        /// <summary>
        /// 获取分页数据
        /// </summary>
        /// <param name="pagination">分页格式</param>
        /// <returns>用户数据列表</returns>
        public object GetPageList(Pagination pagination)
        {
            var where = new List<Where>();
            var order = new List<OrderBy>();
            // Conditions come only from queryJson. The order list stays empty, so ordering comes
            // from sidx and sord below.
            if (!pagination.queryJson.IsEmpty())
            {
                where = Json.ToList<Where>(pagination.queryJson);
            }
            Sql sql = new Sql("SELECT * FROM " + TableOrView + " WHERE 1=1");
            // SearchSql returns the same Sql object it was given, so where1 and sql are one
            // object, and the ORDER BY added below reaches the page query.
            var where1 = SearchSql(sql, where, order);
            // Splits sidx on commas, then trims and escapes each name. With sidx "Name, Id" and
            // sord "Desc", the result is the escaped Name, the escaped Id, then DESC, which
            // applies only to the last column. Any sord other than "desc" gives ASC.
            string sortField = string.Join(",", (pagination.sidx ?? string.Empty).Split(',').Select(f => sqlAdapter.EscapeSqlIdentifier(f.Trim())));
            string sortOrder = "desc".Equals((pagination.sord ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase) ? "DESC" : "ASC";
            sql.OrderBy((sortField + " " + sortOrder));
            Page<object> paging = db.Page<object>(pagination.page, pagination.rows, where1);
            // The total arrives as a long and is converted for the pagination's records.
            pagination.records = BaseTypeExt.ToInt32(paging.TotalItems);
            pagination.Datas = paging.Items;
            return pagination;
        }

        /// <summary>
        /// 执行sql 返回影响的行数
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="args">参数数组</param>
        /// <returns></returns>
        public int Execute(string sql, params object[] args)
        {
            return db.Execute(sql, args);
        }
        /// <summary>
        /// 返回long值
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public long ExecuteScalar(string sql, params object[] args)
        {
            // The scalar is read as a long. ExecuteScalar without a type argument reads it as long
            // too.
            return db.ExecuteScalar<long>(sql, args);
        }
        /// <summary>
        /// 根据参数sql查询
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="args"></param>
        /// <returns></returns>
        public DataTable GetDataTable(string sql, params object[] args)
        {
            return db.GetDataTable(sql, args);
        }
        /// <summary>
        /// 返回dapper 数据DataTable
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public DataTable GetDataTable2(string sql, object param = null)
        {
            // Uses Dapper directly on a new connection, so param is an object with named members
            // rather than positional @0 arguments. Any exception is logged and null is returned.
            DataTable dt = null;
            try
            {
                using (IDbConnection connection = db.GetConnection())
                {
                    using (var reader = connection.ExecuteReader(sql, param))
                    {
                        dt = new DataTable("QueryDataTable");
                        dt.Load(reader);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.Message);
            }
            return dt;
        }
        /// <summary>
        /// 根据sn号查询称重数据
        /// </summary>
        /// <param name="sn"></param>
        /// <returns></returns>
        public DataTable GetDataTableBySn(string sn)
        {
            // Always queries the WeightRecord table, whatever T is, and binds sn as @0.
            string sql = "select * from WeightRecord where SN= @0";
            return db.GetDataTable(sql, sn);
        }
        /// <summary>
        /// 条件查询组合，  QueryBuilder 查询条件拼装，SQL 重构(注意：目前暂未支持多表部分，请注意)
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="where"></param>
        /// <param name="order"></param>
        /// <returns></returns>
        protected Sql SearchSql(Sql sql, List<Where> where, List<OrderBy> order)
        {
            // One args list serves every condition, so placeholder numbers follow argument
            // positions. The WHERE text is appended without a WHERE keyword, so the given sql
            // already ends in a WHERE clause such as "WHERE 1=1".
            var args = new List<object>();
            string sqlWhere = WhereClauseV2(where, ref args);
            string sqlOrder = OrderClause(order);
            if (sqlWhere.Length > 0)
            {
                sql.Append(sqlWhere, args.ToArray());
            }
            if (sqlOrder.Length > 0)
            {
                sql.Append(sqlOrder);
            }
            return sql;
        }
        /// <summary>
        /// query units 多值查询优化方法
        /// </summary>
        /// <param name="wheres"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        protected string WhereClauseV2(List<Where> wheres, ref List<object> args)
        {
            // Each entry with a Field becomes " <Logic> (<condition><nested rules>)". For example,
            // Name Equal "A" with Logic "and" gives " and (<escaped Name> = <prefix>0)". Entries
            // with an empty Field are skipped together with their Rules.
            var sb = new System.Text.StringBuilder();
            int size = wheres.Count;
            foreach (var where in wheres)
            {
                if (where.Field.IsEmpty())
                {
                    size--;
                    continue;
                }

                sb.Append(String.Format(" {0} ", where.Logic));

                sb.Append('(');

                var wherestr = WhereClause(where, ref args);
                sb.Append(wherestr);
                // Nested rules go inside the same parentheses, right after the entry's own
                // condition.
                if (where.Rules != null)
                {
                    var sbstr = WhereClause2(where.Rules, ref args);
                    sb.Append(sbstr);
                };
                sb.Append(')');
            }
            return sb.ToString();
        }
        /// <summary>
        /// WhereClauseV2 组合方法
        /// </summary>
        /// <param name="wheres"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        protected string WhereClause2(List<Where> wheres, ref List<object> args)
        {
            // Each nested rule starts with its own Logic word and has no parentheses of its own. A
            // rule's sub-rules are wrapped in parentheses only when their list has more than one
            // entry, and empty-field entries are counted too.
            var sb = new System.Text.StringBuilder();
            int size = wheres.Count;
            foreach (var where in wheres)
            {
                if (where.Field.IsEmpty())
                {
                    size--;
                    continue;
                }

                sb.Append(String.Format(" {0} ", where.Logic));

                var wherestr = WhereClause(where, ref args);
                sb.Append(wherestr);

                if (where.Rules != null)
                {
                    int count = where.Rules.Count;
                    string sbstr = WhereClause2(where.Rules, ref args);
                    if (count > 1)
                    {
                        sb.Append("("+sbstr+")");
                    }
                    else
                    {
                        sb.Append(sbstr);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// 条件查询组合及SQL重构
        /// </summary>
        /// <param name="fields"></param>
        /// <returns></returns>
        protected Sql SearchSql(ICollection<string> fields, List<Where> where, List<OrderBy> order = null)
        {
            // The table comes from T's mapping plus the suffix, through the adapter, not from
            // TableOrView.
            var pocoInfo = db.GetPoco(typeof(T));
            //使用的表名
            string tableName = sqlAdapter.EscapeTableName(pocoInfo.TableInfo.TableName, dbSet.TableSuffix);
            string columns;
            // fields may be empty but not null. An empty collection selects every mapped column of
            // T.
            if (fields.Count > 0)
            {
                columns = string.Join(",", fields.Select(f => sqlAdapter.EscapeSqlIdentifier(f)));
            }
            else
            {
                var columns1 = pocoInfo.Columns.Values.ToList();
                columns = string.Join("," , columns1.Select(c => sqlAdapter.EscapeSqlIdentifier(c.ColumnName)));
            }
            var args = new List<object>();
            //构建where语句并将参数添加到args列表
            string sqlWhere = WhereClauseV2(where, ref args);
            //构建order by语句
            string sqlOrder = OrderClause(order);
            //构建完整的SQL查询
            Sql sql = new Sql($"SELECT {columns} FROM {tableName}");
            if (sqlWhere.Length > 0)
            {
                // Here the WHERE keyword is added by this method. "1=1" lets the first condition
                // begin with its Logic word, as in " and (…)".
                sql.Append(" WHERE 1=1" + sqlWhere, args.ToArray());
            }
            if (sqlOrder.Length > 0)
            {
                sql.Append(sqlOrder);
            }
            return sql;
        }
        /// <summary>
        ///query units条件拼装
        /// </summary>
        /// <param name="wheres"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        [Obsolete("此方法已弃用，请使用WhereClauseV1")]
        protected string WhereClauseV1(List<Where> wheres, ref List<object> args)
        {
            // Obsolete form: "(" opens before the first kept entry and ")" follows the kept entry
            // whose position equals size. With three entries this gives " and ( c1 or c2 and c3)",
            // with each Logic word placed as shown.
            var sb = new System.Text.StringBuilder();
            int i = 1;
            int size = wheres.Count;
            foreach (var where in wheres)
            {
                if (where.Field.IsEmpty())
                {
                    size--;
                    continue;
                }

                if (i == 1)//如果是第一个
                {
                    sb.Append(String.Format(" {0} ", where.Logic));//逻辑拼接
                    sb.Append('(');
                }
                else
                {
                    sb.Append(String.Format(" {0} ", where.Logic));//逻辑拼接
                }
                var wherestr = WhereClause(where, ref args);//获取每个where的条件拼接
                sb.Append(wherestr);//总的条件拼接
                if (where.Rules != null)
                {
                    // Sub-rules are built by this same method, so each nested list carries its own
                    // parentheses.
                    var sbstr = WhereClauseV1(where.Rules, ref args);
                    sb.Append(sbstr);
                };
                if (size == i)
                {
                    sb.Append(')');//结尾添加 )
                }
                i++;
            }
            return sb.ToString();
        }
        //避免程序与数据库产生冲突
        protected string WhereClause(Where where, ref List<object> args)
        {
            object val;
            System.Text.StringBuilder sb;
            string str;
            string op;
            string[] vals;
            string paramVal;
            bool addParam = true;//是否添加参数
            // The placeholder number is args.Count on entry. This condition's argument is added
            // last, so it lands at that same index. With two arguments already present and prefix
            // "@", the placeholder is "@2".
            paramVal = sqlAdapter.GetParameterPrefix() + args.Count;//参数： ？0
            val = where.Value;
            str = sqlAdapter.EscapeSqlIdentifier(where.Field);

            // The operator's SQL text comes from the enum's description.
            op = EnumHelper.GetDescription(where.Operator);
            sb = new System.Text.StringBuilder();
            switch (where.Operator)
            {
                case OperatorEnum.Equal:
                case OperatorEnum.NotEqual:
                    sb.Append(str + " " + op + " " + paramVal);
                    break;
                case OperatorEnum.Like:
                case OperatorEnum.NotLike:
                    // The value is wrapped for a substring match, so "ab" becomes "%ab%".
                    val = string.Format("%{0}%", val);
                    sb.Append(str + " " + op + " " + paramVal);
                    break;
                case OperatorEnum.Between:
                    // A string "from,to" splits into two placeholders, n and n+1, and adds two
                    // arguments. A string without exactly one split into two parts throws, and so
                    // does a non-string value.
                    if (where.Value is string)//between特殊处理  between 2018-07-01 12:00:00, 2018-07-27 12:15:00
                    {
                        var valstr = where.Value.ToString();
                        if (valstr.IndexOf(',') > -1)
                        {
                            vals = Utils.SplitString(valstr, ",");
                            if (vals.Length == 2)
                            {
                                // With args holding 3 items, "a,b" gives "<field> BETWEEN @3 and
                                // @4", then adds "a" and "b".
                                sb.Append(str + " BETWEEN " + paramVal + " and " + sqlAdapter.GetParameterPrefix() + (args.Count + 1));
                                args.Add(vals[0]);
                                args.Add(vals[1]);
                                addParam = false;
                            }
                            else throw new Exception("操作值格式错误,无法拼接sql");

                        }
                        else throw new Exception("操作值格式错误,无法拼接sql");
                    }
                    else throw new Exception("操作值格式错误,无法拼接sql");
                    break;
                case OperatorEnum.In:
                case OperatorEnum.NotIn:
                    // Values are written into the SQL text by InClause instead of being bound, so
                    // no argument is added.
                    val = InClause(val);
                    sb.Append(string.Format(" {0} {1} ({2}) ", str, op, val));
                    addParam = false;//不用添加参数化
                    break;
                default:
                    sb.Append(str + " " + op + " " + paramVal);
                    break;
            }
            if (addParam)
            {
                // A null value is bound as DBNull.Value, so the placeholder still has an argument.
                if (val == null)
                {
                    args.Add(DBNull.Value);
                }
                else
                {
                    if (val != null)
                    {
                        val = sqlAdapter.MapParameterValue(val);
                    }
                    args.Add(val);
                }
            }
            return sb.ToString();
        }
        /// <summary>
        /// Guid and string collections become quoted lists, with quotes inside strings doubled, so
        /// ["a","b'c"] gives 'a','b''c'. Int collections are joined bare, so [1,2] gives 1,2. Any
        /// other type, null or an empty collection yields an empty string.
        /// </summary>
        protected string InClause(object value)
        {
            var str = string.Empty;
            var numerical = string.Empty;
            if (value is List<Guid>)
            {
                var ids = value as List<Guid>;
                if (ids != null) str = string.Join("','", ids);
            }
            else if (value is Guid[])
            {
                var ids = value as Guid[];
                if (ids != null) str = string.Join("','", ids);
            }
            else if (value is List<string>)
            {
                var strArray = value as List<string>;
                if (strArray != null) str = string.Join("','", strArray.Select(s => s?.Replace("'", "''")));
            }
            else if (value is string[])
            {
                var strArray = value as string[];
                if (strArray != null) str = string.Join("','", strArray.Select(s => s?.Replace("'", "''")));
            }
            else if (value is List<int>)
            {
                var intArray = value as List<int>;
                if (intArray != null) numerical = string.Join(",", intArray);
            }
            else if (value is int[])
            {
                var intArray = value as int[];
                if (intArray != null) numerical = string.Join(",", intArray);
            }
            if (str.Length > 0) return "'" + str + "'";
            return numerical;
        }
        /// <summary>
        /// 排序条件组织
        /// </summary>
        /// <param name="orders"></param>
        /// <returns></returns>
        protected string OrderClause(List<OrderBy> orders)
        {
            // Entries with an empty Field are skipped, and the rest are comma-separated with
            // order.Sort inserted as given. A null list, or one with every Field empty, yields an
            // empty string.
            string result;
            var sb = new System.Text.StringBuilder();
            if (orders != null)
            {
                int count = 0;
                foreach (var order in orders)
                {
                    if (order.Field.IsEmpty()) continue;

                    if (count > 0) sb.Append(',');
                    sb.Append($"{sqlAdapter.EscapeSqlIdentifier(order.Field)} {order.Sort}");
                    count++;
                }
            }
            result = sb.ToString();
            // The first escaped field follows "Order By" directly, with no space added.
            if (result.Length > 0) result = " Order By" + result;
            return result;
        }
        /// <summary>
        /// 备份 测送回收库 方法 取得备份的id集合方法 imp
        /// 2024-08-05 编辑
        /// 暂时不使用
        /// </summary>
        /// <param name="model"></param>
        /// <param name="strMonth"></param>
        /// <returns></returns>
        public List<string> GetRecordList(BackupModel model, string strMonth)
        {
            // Gives the keys of the rows in the strMonth period. BackupV1 uses it to build its key
            // list.
            return DoBackup(model, strMonth);
        }
        [ExecutionPoint]
        List<string> DoBackup(BackupModel model, string strMonth)
        {
            string table = model.TableName;
            string dateField = model.DateField;
            // Selects only the key column, filtered by a year-month expression for each dialect
            // and bound to strMonth as @0.
            Sql sql = new Sql($"SELECT {model.KeyName} FROM {table}");
            if (dbSet.DbType == DatabaseType.SQLServer)
            {
                sql.Append($" WHERE CONVERT(varchar(100), {dateField}, 23) = @0", strMonth);
            }
            else if (dbSet.DbType == DatabaseType.MySQL)
            {
                sql.Append($" Where DATE_FORMAT({dateField}, '%Y-%m') = @0", strMonth);
            }
            else
            {
                sql.Append($" WHERE substr({dateField}, 0, 8) = @0", strMonth);
            }
            // Keys come back as strings, whatever their column type.
            return db.Fetch<string>(sql);
        }

        /// <summary>
        /// 获取实体删除标记字段的值
        /// 2024-08-06 暂时新增
        /// </summary>
        /// <returns></returns>
        public string GetDeleteMarkFieldValue()
        {
            // Scans T's public properties, including inherited attributes. When several properties
            // carry DeleteMarkAttribute, the last one seen wins, and reflection does not guarantee
            // property order. With none it returns "0".
            var properties = typeof(T).GetProperties();
            var deleteMarkValue = "0"; // 默认值

            foreach (var property in properties)
            {
                var attributes = property.GetCustomAttributes(true);
                foreach (var attribute in attributes)
                {
                    if (attribute is DeleteMarkAttribute deleteMarkAttribute)
                    {
                        deleteMarkValue = deleteMarkAttribute.Value;
                    }
                }
            }
            return deleteMarkValue;
        }
    }
}
