/*
 * Singleton access to network port rows. It finds a row by its Port value, updates a row by id,
 * exposes the enabled rows as cameras, and reads enable flags for the first two IPC rows and first
 * two Barrier serial ports.
 */
using System.Collections.Generic;
using System.Linq;
using Weighing.Entity;

namespace Weighing.BLL
{
    [AopAttribute]
    public class NetPortBLL : BaseDB<NetPortEntity>
    {
        private static NetPortBLL _instance = null;
        private static readonly object lockHelper = new object();
        private NetPortBLL() { }
        public static NetPortBLL Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        if (_instance == null)
                        {
                            _instance = new NetPortBLL();
                        }
                    }
                }
                return _instance;
            }
        }
        public NetPortEntity GetDeviceByIp(string ip)
        {
            // Loads the full list and returns the first row whose Port equals the given string, or
            // null when none matches.
            return GetList().FirstOrDefault(f => f.Port == ip);
        }
        public int UpdateNetPort(NetPortEntity entity)
        {
            // -1 means a null entity was passed; otherwise the result of the database update by id
            // is returned.
            int result = -1;
            if (entity != null)
            {
                result = db.Update(entity, entity.id);
            }
            return result;
        }
        public bool[] GetForBug883()
        {
            var netPort = db.Fetch<NetPortEntity>("where stype = 'IPC'").ToList();
            var comPort = db.Fetch<CommPortEntity>("where stype like 'Barrier%'").ToList();
            // Expects at least two IPC ports and two Barrier ports; with fewer,
            // indexing throws.
            return new bool[] { netPort[0].Enble, netPort[1].Enble, comPort[0].Enble, comPort[1].Enble };
        }
        /// <summary>
        /// The filter is rebuilt over a fresh GetList call on each access to this property.
        /// </summary>
        public IEnumerable<NetPortEntity> EnabledCameras => GetList().Where(w => w.Enble);
    }
}
