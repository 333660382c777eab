/*
 * Groups DownSignModel entries with an authorizeKey and a stationId; the constructor starts
 * downSign as an empty list.
 */
using System.Collections.Generic;

namespace Weighing
{
    public class CarPlanDownSignList
    {
        public CarPlanDownSignList()
        {
            this.downSign = new List<DownSignModel>();
        }
         public string authorizeKey{get;set;}
        public string stationId{get;set;}
        public List<DownSignModel> downSign { get; set; }
    }
}
