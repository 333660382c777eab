/*
 * Points DBService-based classes at the overload-limit database, using settings read from the
 * shared system options.
 */
using Weighing.Entity;

namespace Weighing.BLL
{
    public class ThirdPartyDB<T> : DBService<T> where T : BaseEntity, new()
    {
        public ThirdPartyDB()
        {

        }
        /// <summary>
        /// Shared option set, read here and by derived classes such as ThirdPartyBLL.
        /// </summary>
        protected static SysOptions opt = SysOptions.Instance;
        /// <summary>
        /// 超限卡控 数据库连接
        /// </summary>
        /// <returns></returns>
        public override DbSet GetConnString()
        {
            // Refills the inherited dbSet from the options on every call and converts the stored
            // type text to DatabaseType.
            dbSet.DbType = opt.OverloadLimitDbType.ToEnum<DatabaseType>();
            dbSet.DbUrl = opt.OverloadLimitDbIp;         //数据库主机
            dbSet.DbName = opt.OverloadLimitDbName;       //数据库名称
            dbSet.DbUser = opt.OverloadLimitDbUserId;
            dbSet.DbPassword = opt.OverloadLimitDbPwd;
            dbSet.DbPort = opt.OverloadLimitDbPort;            //端口
            dbSet.IsConfig = false;
            return dbSet;
        }
    }
}
