/*
 * Gives a single shared data-access object for version records, with all queries inherited from
 * BaseDB.
 */
using Dapper;
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class VersionBLL : BaseDB<VersionEntity>
    {
        private VersionBLL() { }

        private static VersionBLL _instance = null;

        private static readonly object lockHelper = new object();

        public static VersionBLL Instance
        {
            get
            {
                // Double-checked locking creates only one instance when threads race, and later
                // reads skip the lock.
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        if (_instance == null)
                        {
                            _instance = new VersionBLL();
                        }
                    }
                }
                return _instance;
            }
        }
    }
}
