/*
 * Shared data-access object for control process entities; it adds no members of its own, takes all
 * its behaviour from BaseDB and the IConfigIO interface, and is created on first use of Instance.
 */
using Weighing.Entity;

namespace Weighing.BLL
{
    public class ControlProcessBLL : BaseDB<ControlProcessEntity>, IConfigIO
    {

        private ControlProcessBLL()
        {

        }
        private static ControlProcessBLL instance = null;
        private static readonly object locker = new object();
        public static ControlProcessBLL Instance
        {

            get
            {

                // Checked again inside the lock so that two threads racing on first access create
                // only one instance.
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new ControlProcessBLL();
                        }
                    }
                }
                return instance;
            }
        }
    }
}
