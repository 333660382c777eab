/*
 * Data access for third-party weight records on ThirdPartyDB, with a lazily created shared
 * instance that can be reset. The constructor is public, so other instances can also be made.
 */
using Weighing.Entity.ThirdParty;

namespace Weighing.BLL.ThirdParty
{
    public class TWeightInfoBLL : ThirdPartyDB<TWeightInfoEntity>
    {
        public TWeightInfoBLL() { }
        private static TWeightInfoBLL instance = null;
        private static readonly object lockHelper = new object();
        public static TWeightInfoBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null)
                        {
                            instance = new TWeightInfoBLL();
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Only clears the cached reference, hiding the base member; the next read of Instance
        /// creates a fresh object.
        /// </summary>
        public new static void Dispose()
        {
            instance = null;
        }
    }
}
