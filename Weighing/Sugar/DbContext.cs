/*
 * Builds a SqlSugar client for one connection string and database type, and hands out SimpleClient
 * repositories bound to it. The constructor is private, so GetDbContext is the way to create an
 * instance, and each call builds a new client.
 */
using System;
using SqlSugar;


namespace Weighing.Sugar
{
    public class DbContext
    {
        private SqlSugarClient _db;
        private DbContext(string sqlConn, DbType dbType)
        {
            // A null or empty connection string throws before any client is built.
            if (string.IsNullOrEmpty(sqlConn))
            {
                throw new ArgumentNullException("连接字符串为空");
            }
            _db = new SqlSugarClient(new ConnectionConfig()
            {
                ConnectionString = sqlConn,//数据库连接信息
                DbType = dbType, //要连接的数据库类型
                IsAutoCloseConnection = true, //开启自动释放模式,和using一个道理
                IsShardSameThread = true, //开启线程内事务支持
                InitKeyType = InitKeyType.Attribute //从实体特性中读取主键自增列信息
            });
        }
        public SqlSugarClient Db
        {
            get
            {
                return _db;
            }
        }
        private void SetDbContext(SqlSugarClient db)
        {
            this._db = db;
        }
        /// <summary>
        /// 获取DB
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public SimpleClient<T> GetEntityDB<T>() where T : class, new()
        {
            // A new SimpleClient is made on each call, and all of them share this context's single
            // client.
            return new SimpleClient<T>(_db);
        }

        /// <summary>
        /// 获取DB
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="db"></param>
        /// <returns></returns>
        public SimpleClient<T> GetEntityDB<T>(SqlSugarClient db) where T : class, new()
        {
            // This overload binds the repository to the caller's client instead of the one held
            // here.
            return new SimpleClient<T>(db);
        }
        /// <summary>
        /// 获取实例
        /// </summary>
        /// <param name="sqlConn"></param>
        /// <param name="dbType"></param>
        /// <returns></returns>
        public static DbContext GetDbContext(String sqlConn, DbType dbType)
        {
            return new DbContext(sqlConn, dbType);
        }

    }
}
