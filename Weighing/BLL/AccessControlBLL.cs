/*
 * Singleton data access for AccessControlEntity records, all behavior inherited from DataDB.
 */
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// AccessControlD门禁服务
    /// </summary>
    public class AccessControlBLL : DataDB<AccessControlEntity>
    {
        public static readonly AccessControlBLL Instance = new AccessControlBLL();

        private AccessControlBLL() { }
    }
}
