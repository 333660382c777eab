/*
 * Gives one shared platformOrderBLL over ThirdPartyDB<platformOrderEntity>, created lazily on
 * first access.
 */
namespace Weighing.BLL
{
    public class platformOrderBLL: ThirdPartyDB<platformOrderEntity>
    {
        public platformOrderBLL() { }
        private static platformOrderBLL instance = null;

        private static readonly object lockHelper = new object();

        public static platformOrderBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        // The second check inside the lock stops two threads from each creating an
                        // instance.
                        if (instance == null) instance = new platformOrderBLL();
                    }
                }
                return instance;
            }
        }
    }
}
