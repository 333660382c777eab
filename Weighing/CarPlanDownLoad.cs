/*
 * Reply to a car-plan download; code and msg report the outcome and data.list holds the
 * CarPlanModel rows.
 */
using System.Collections.Generic;
using Weighing.Entity;

namespace Weighing
{
    public class CarPlanDownLoad
    {
        public int code { get; set; }
        public CarPlanList data { get; set; }
        public string msg { get; set; }
    }

    public class CarPlanList
    {
        public CarPlanList()
        {
            // A new CarPlanList starts with an empty list, not null.
            this.list = new List<CarPlanModel>();
        }
        public List<CarPlanModel> list { get; set; }
    }
}
