/*
 * Gives entity services for any BaseEntity type a shared way to build success or error ResultModel
 * values. It also overrides GetConnString so the inherited DBService connection comes from the
 * values held in DatabaseHelper.
 */
using System;
using Weighing.Comm;
using Weighing.Entity;

namespace Weighing
{
    /// <summary>
    /// 数据库
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DataDB<T> : DBService<T> where T : BaseEntity, new()
    {
        public DataDB()
        {
            
        }

        /// <summary>
        /// Static inside a generic class, so each closed DataDB&lt;T&gt; gets its own copy, all set
        /// from SysOptions.Instance.
        /// </summary>
        protected static SysOptions opt = SysOptions.Instance;


        /// <summary>
        /// Marks a failure with code 500; data is left null unless a payload is passed.
        /// </summary>
        public ResultModel Error(string message, object data = null)
        {
            ResultModel Res = new ResultModel();
            Res.Message = message;
            Res.Type = ResultType.error;
            Res.Data = data;
            Res.Code = 500;
            return Res;
        }

        /// <summary>
        /// Mirrors Error but sets code 200 and the success type.
        /// </summary>
        public ResultModel Success(string message, object data = null)
        {
            ResultModel Res = new ResultModel();
            Res.Message = message;
            Res.Type = ResultType.success;
            Res.Data = data;
            Res.Code = 200;
            return Res;
        }

        /// <summary>
        /// Recopies every DatabaseHelper setting into the inherited dbSet on each call, so later
        /// changes there show up on the next connection, and clears IsConfig.
        /// </summary>
        public override DbSet GetConnString()
        {
            // 本机数据库的连接字符串
            dbSet.DbType = DatabaseHelper.DbType;
            dbSet.DbPath = DatabaseHelper.DatabasePath;
            dbSet.DbUrl = DatabaseHelper.DatabaseURL;
            dbSet.DbName = DatabaseHelper.DatabaseName;
            dbSet.DbUser = DatabaseHelper.DatabaseUser;
            dbSet.DbPassword = DatabaseHelper.DatabasePassword;
            dbSet.DbPort = DatabaseHelper.DatabasePort.ToInt32();
            dbSet.IsConfig = false;
            return dbSet;
        }


    }
}
