/*
 * Lazily created singleton for order car detail rows, built on DataDB rather than BaseDB. It adds
 * nothing beyond the instance accessor.
 */
using Weighing.Entity;

namespace Weighing.BLL
{
    public class OrderCarDetailBLL : DataDB<OrderCarDetailEntity>
    {
        private OrderCarDetailBLL()
        {
        }
        private static OrderCarDetailBLL _instance = null;
        private static readonly object lockHelper = new object();
        public static OrderCarDetailBLL Instance
        {
            get
            {
                // Double-checked locking keeps concurrent first callers from creating two
                // instances.
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        if (_instance == null)
                        {
                            _instance = new OrderCarDetailBLL();
                        }
                    }
                }
                return _instance;
            }
        }
    }
}
