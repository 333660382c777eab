/*
 * Lazily creates and shares one CarInfoBLL, a DataDB over CarInfoEntity, through Instance.
 */
using Weighing.Entity;

namespace Weighing.BLL.Weighing
{
    /// <summary>
    /// 车辆信息表
    /// </summary>
    public class CarInfoBLL : DataDB<CarInfoEntity>
    {
        public static CarInfoBLL _instance;
        /// <summary>
        /// Being private, the constructor makes Instance the only way outside code gets an object.
        /// </summary>
        private CarInfoBLL() { }

        public static readonly object _lock = new object();

        //DCL 双重检查锁
        public static CarInfoBLL Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        // Checked again under the lock because another thread may have created the
                        // object while this one waited.
                        if (_instance == null)
                        {
                            _instance = new CarInfoBLL();
                        }
                    }
                }
                return _instance;
            }
        }

    }
}
