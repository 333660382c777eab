/*
 * Reply to a car-plan add request carrying a code, a message and the resulting plan.
 */
using Weighing.Entity;

namespace Weighing
{
    public class CarPlanAddResponse
    {
        /// <summary>
        /// The code stays -1 until a value is assigned.
        /// </summary>
        public int code { get; set; } = -1;
        public string msg { get; set; }
        public CarPlanModel data { get; set; }
    }
}
