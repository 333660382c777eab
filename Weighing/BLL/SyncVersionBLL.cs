/*
 * Gives one shared object for data access to SyncVersionEntity records. All data operations come
 * from DataDB, and Instance creates the object on first use with double-checked locking on
 * _SyncObj.
 */
using Weighing.DB;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class SyncVersionBLL : DataDB<SyncVersionEntity>
    {
        private SyncVersionBLL() { }
        private static SyncVersionBLL instance = null;
        private static readonly object _SyncObj = new object();
        public static SyncVersionBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_SyncObj)
                    {
                        if (instance == null)
                        {
                            instance = new SyncVersionBLL();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
