/*
 * Gives a lazily created, lock-guarded shared weightVoiceBLL over DataDB<weightVoiceEntity>, which
 * Dispose can reset.
 */
using System.Linq.Expressions;
using Weighing.Entity;

namespace Weighing.BLL
{
    /// <summary>
    /// 语音播报（操作人操作记录）
    /// </summary>
    public class weightVoiceBLL : DataDB<weightVoiceEntity>
    {
        /// <summary>
        /// Public, so code can also create separate instances outside Instance.
        /// </summary>
        public weightVoiceBLL()
        {

        }

        private static weightVoiceBLL instance = null;

        private static readonly object lockHelper = new object();

        public static weightVoiceBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null) instance = new weightVoiceBLL();
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// The next Instance access creates a new object.
        /// </summary>
        public static void Dispose()
        {
            instance = null;
        }
    }
}
