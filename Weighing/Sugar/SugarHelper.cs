/*
 * Runs generic, table-name-driven reads and writes through a SqlSugar client, treating rows as
 * dictionaries of column name to value rather than typed entities. The constructor builds a
 * DbContext, tries a DbFirst initialization as a connection check and records the result in
 * ConnectStatus. The client is kept even when that check fails, so later calls still reach the
 * database and fail one by one. QueryPage, QueryByKeys, Insert and Update log errors and report
 * them through their return value instead of throwing. The schema methods let exceptions
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SqlSugar;

namespace Weighing.Sugar
{
    public class SugarHelper
    {
        private readonly NLog.Logger m_logger = NLog.LogManager.GetLogger("SugarHelper");
        private DbContext _context;
        private SqlSugarClient _db;
        /// <summary>
        /// 数据库连接是否成功。
        /// </summary>
        private readonly bool _connectStatus = false;

        public SugarHelper(string sqlConn,DbType dbType)
        {

            //创建
            var context = DbContext.GetDbContext(sqlConn, dbType);
            // Any exception from the initialization only marks the status false and does not abort
            // construction; GetDbContext sits outside the try, so a null or empty connection
            // string still throws from this constructor.
            try
            {
                //使用ORM来初始化Table类
                context.Db.DbFirst.Init();
                //打开连接
                _connectStatus = true;
            }
            catch (Exception ex)
            {
                _connectStatus = false;
                m_logger.Error(ex.Message);
            }
            _context = context;
            _db = context.Db;
        }

        /// <summary>
        /// Setting Context does not change the client used by the query methods, which keep the one
        /// captured in the constructor.
        /// </summary>
        public DbContext Context
        {
            get
            {
                return _context;
            }
            set
            {
                this._context = value;
            }
        }
        internal SqlSugarClient Dbs()
        {
            return _db;
        }
        private void SetSqlSugerClient(SqlSugarClient db)
        {
            this._db = db;
        }

        /// <summary>
        /// 数据库连接状态，true连接成功，false连接失败。
        /// </summary>
        public bool ConnectStatus
        {
            get { return _connectStatus; }
        }

        /// <summary>
        /// 获取所有表名
        /// </summary>
        /// <returns></returns>
        public List<string> GetTableInfoList()
        {
            List<string> lstReturn = new List<string>();
            _db.DbMaintenance.GetTableInfoList(true).ForEach(item =>
            {
                lstReturn.Add(item.Name);
            });
            return lstReturn;
        }


        /// <summary>
        /// 根据表名获取字段
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public Dictionary<string, object> GetColumnInfosByTableName(string tableName, bool isCache = false)
        {
            Dictionary<string, object> dicReturn = new Dictionary<string, object>();
            // Each entry maps a column name to its primary-key flag, not to column data.
            _db.DbMaintenance.GetColumnInfosByTableName(tableName, isCache).ForEach(item =>
            {
                dicReturn.Add(item.ColumnName, item.IsPrimarykey);
            });
            return dicReturn;
        }

        /// <summary>
        /// 根据表名获取主键字段
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> GetPrimaries(string tableName)
        {
            // There is no try/catch here, so a database error reaches the caller.
            return _db.DbMaintenance.GetPrimaries(tableName);
        }

        /// <summary>
        /// 分页查询。
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="whereExp">条件表达式可空</param>
        /// <param name="intPageIndex"></param>
        /// <param name="intPageSize"></param>
        /// <param name="intTotalCount"></param>
        /// <returns></returns>
        public List<Dictionary<string, object>> QueryPage(string tableName, string whereExp, ref int intTotalCount
            , int intPageIndex = 0, int intPageSize = 10, string orderByFileds = null)
        {
            try
            {
                // Ordering and filtering are applied only when their strings are non-empty; both
                // strings are passed through as SQL fragments, and ToPageList writes the total
                // matching row count into intTotalCount.
                List<object> lstReturn = _db.Queryable<object>().AS(tableName).
                    OrderByIF(!string.IsNullOrEmpty(orderByFileds), orderByFileds).
                    WhereIF(!string.IsNullOrEmpty(whereExp), whereExp)
                    .ToPageList(intPageIndex, intPageSize, ref intTotalCount);

                List<Dictionary<string, object>> dicList = new List<Dictionary<string, object>>();
                lstReturn.ForEach(item =>
                {
                    Dictionary<string, object> dicReturn = new Dictionary<string, object>();
                    // Each row is read as key/value pairs, giving one dictionary entry per column.
                    var dic = item as IEnumerable<KeyValuePair<string, object>>;
                    foreach (var item1 in dic)
                    {
                        dicReturn.Add(item1.Key, item1.Value);
                    }
                    dicList.Add(dicReturn);
                });
                return dicList;
            }
            catch(Exception ex)
            {
                m_logger.Error(ex.Message);
            }
            // Null signals a failure, which differs from the empty list returned on success with
            // no rows.
            return null;
        }

        /// <summary>
        /// 根据条件查询，tableKeyValues的key是列名，value是查询的值。
        /// 只支持In查询
        /// </summary>
        /// <param name="tableKeyValues"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<Dictionary<string, object>> QueryByKeys(Dictionary<string, List<string>> tableKeyValues, string tableName)
        {
            try
            {
                var db = _db.Queryable<object>().AS(tableName);
                // An empty tableKeyValues adds no condition, so the whole table is returned.
                foreach (var item in tableKeyValues)
                {
                    db.In(item.Key, item.Value);
                }

                List<object> lstReturn = db.ToList();

                List<Dictionary<string, object>> dicList = new List<Dictionary<string, object>>();
                lstReturn.ForEach(item =>
                {
                    Dictionary<string, object> dicReturn = new Dictionary<string, object>();
                    var dic = item as IEnumerable<KeyValuePair<string, object>>;
                    foreach (var item1 in dic)
                    {
                        dicReturn.Add(item1.Key, item1.Value);
                    }
                    dicList.Add(dicReturn);
                });
                return dicList;
            }
            catch (Exception ex)
            {
                m_logger.Error(ex.Message);
                // Failure returns an empty list, unlike QueryPage's null, so callers cannot tell
                // an error from no matching rows.
                return new List<Dictionary<string, object>>();
            }
        }

        /// <summary>
        /// 一次性插入多行数据
        /// </summary>
        /// <param name="lstColumnValues"></param>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public string Insert(List<Dictionary<string, object>> lstColumnValues, string tableName)
        {
            try
            {
                // All dictionaries are written in one command, and the affected-row count is put
                // into the message; both paths return a string, so callers must read the text to
                // tell success from failure.
                int intReturn = _db.Insertable(lstColumnValues).AS(tableName).ExecuteCommand();
                return $"插入数据到表{tableName}完成，插入{intReturn}条数据。";
            }
            catch (Exception ex)
            {
                m_logger.Error(ex.Message);
                return $"写入数据到表{tableName}失败，错误信息：{ex.Message}";
            }

        }
        /// <summary>
        /// 批量更新
        /// </summary>
        /// <param name="lstColumnValues"></param>
        /// <param name="tableName"></param>
        /// <param name="keys"></param>
        /// <returns></returns>
        public string Update(List<Dictionary<string, object>> lstColumnValues, string tableName, string[] keys)
        {
            try
            {
                // The keys name the columns used to match each row; the other columns in each
                // dictionary are the values written.
                int intReturn = _db.Updateable(lstColumnValues).AS(tableName).WhereColumns(keys).ExecuteCommand();
                return $"更新数据到表{tableName}完成，更新{intReturn}条数据。";
            }
            catch (Exception ex)
            {
                m_logger.Error(ex.Message);
                return $"写入数据到表{tableName}失败，原因{ex.Message}";
            }

        }
    }
}
