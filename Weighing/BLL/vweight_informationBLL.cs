/*
 * Gives one shared vweight_informationBLL over DataDB<T_vweight_informationEntity>, created lazily
 * with a double-checked lock. Dispose clears the cached instance so that the next Instance access
 * builds a new one. GetModelByNo fetches a record by serial_number.
 */
using System.Linq.Expressions;
using Weighing.Entity;
using Newtonsoft.Json;
using Weighing.BLL;
using Weighing.Comm;

namespace Weighing.BLL
{
    /// <summary>
    /// 备案信息
    /// </summary>
    [WebApi("vweight_information")]
    public class vweight_informationBLL : DataDB<T_vweight_informationEntity>
    {
        private vweight_informationBLL()
        {

        }

        private static vweight_informationBLL instance = null;

        private static readonly object lockHelper = new object();

        public static vweight_informationBLL Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (lockHelper)
                    {
                        if (instance == null) instance = new vweight_informationBLL();
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Only drops the cached reference; it does not close or release anything itself.
        /// </summary>
        public static void Dispose()
        {
            instance = null;
        }

        public T_vweight_informationEntity GetModelByNo(string serial_number)
        {
            return this.Get(e => e.serial_number == serial_number);
        }
    }
}
