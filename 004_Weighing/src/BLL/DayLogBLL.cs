using Weighing.Entity;

namespace Weighing.BLL
{
   /// <summary>
   /// Single shared instance; the private constructor keeps callers on Instance.
   /// </summary>
   public class DayLogBLL: DataDB<DayLogEntity>
    {

        private DayLogBLL()
        {
        }
        /// <summary>
        /// 唯一
        /// </summary>
        public readonly static DayLogBLL Instance =new DayLogBLL();

    }
}
