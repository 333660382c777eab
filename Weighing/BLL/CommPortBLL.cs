/*
 * Lazily created shared data-access object for serial port entities built on BaseDB, with helpers
 * to check whether a meter port is enabled and to update one port row.
 */
using System;
using System.Linq;
using Weighing.Entity;
using Weighing.DB;
using System.Runtime.Caching;

namespace Weighing.BLL
{
    public  class CommPortBLL : BaseDB<CommPortEntity>
    {


        private CommPortBLL()
        {

        }

        private static readonly object locker = new object();
        private  static CommPortBLL instance = null;
        public static CommPortBLL Instance
        {
            get
            {

                // Double-checked lock: the outer test skips locking once the instance exists, and
                // the inner test stops two threads that both passed the outer one from each
                // creating an instance.
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new CommPortBLL();
                        }
                    }
                }
                return instance;
            }
        }


        /// <summary>
        /// Only indexes 1 to 4 are accepted, and any other index returns false. Each call reads the
        /// whole list through GetList and returns Enble of the first entity with that index, or
        /// false when none matches.
        /// </summary>
        public bool IsMeterPortEnable(int index) {
            if (index <= 0 || index >= 5)
                return false; 
            return GetList().FirstOrDefault(p => p.Index == index)?.Enble??false;
        }


        public int UpdateCommport(CommPortEntity entity)
        {
            // -1 marks a null entity; otherwise the result is whatever db.Update returns for the
            // row keyed by entity.ID.
            int result = -1;
            if (entity != null)
            {
                result = this.db.Update(entity, entity.ID);
            }
            return result; 
        }
    }
}
