/*
 * Shared data-access object for CyjHOutRunEntity records over DataDB, created on first use of
 * Instance and dropped by the static Dispose.
 */
using System.Collections.Concurrent;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 出车辆管理理业务
    /// </summary>
    public class CyjHOutRunBLL : DataDB<CyjHOutRunEntity>
    {
        /// <summary>
        /// Public, so code can also create separate instances alongside the shared one.
        /// </summary>
        public CyjHOutRunBLL()
        { }

        private static CyjHOutRunBLL instance = null;
        private static readonly object locker = new object();
        public static CyjHOutRunBLL Instance
        {

            get
            {

                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new CyjHOutRunBLL();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Only clears the static reference: the next Instance access builds a new object, while
        /// any caller still holding the old one keeps using it.
        /// </summary>
        public static void Dispose()
        {
            instance = null;
        }
    }
}
