/*
 * Data access for PLC product entities on DataDB, exposed as one lazily created instance behind a
 * private constructor.
 */
namespace Weighing.BLL
{
    using global::Weighing.Entity;

    public class T_PLC_ProductBLL : DataDB<T_PLC_ProductEntity>
    {
        private T_PLC_ProductBLL() { }
        private static T_PLC_ProductBLL instance = null;
        private static readonly object lockHelper = new object();
        public static T_PLC_ProductBLL Instance
        {
            get
            {
                // Double-checked locking: the lock is taken only while the instance is unset, and
                // the second check keeps two racing threads from each creating one.
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new T_PLC_ProductBLL();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
