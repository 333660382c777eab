/*
 * Caches one lazily created object per type argument T, built by Activator with non-public
 * constructors allowed. Dispose clears the cache, so the next Create builds a new one.
 */
using Weighing.Entity;

namespace Weighing.BLL
{

    public class Instance<T> where T : class
    {
        private static T Obj;
        public Instance()
        {
        }
        private static readonly object locker = new object();
        public static T Create()
        {
            if (Obj == null)
            {
                lock (locker)
                {
                    if (Obj == null)
                        Obj = System.Activator.CreateInstance(typeof(T), true) as T;
                }
            }
            return Obj;
        }

        public static void Dispose()
        {
            Obj = default(T);
        }
    }
}
