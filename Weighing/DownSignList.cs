/*
 * Data shapes for a download-sign payload tied to a station. Each item keeps its id both as the
 * received string and as a parsed integer.
 */
using System.Collections.Generic;

namespace Weighing
{
    public class DownSignList
    {
        public DownSignList()
        {
            downSign = new List<DownSignModel>();
        }

        public string authorizeKey { get; set; }
        public string stationId { get; set; }
        public List<DownSignModel> downSign { get; set; }
        
    }
    public class DownSignModel
    {
        public DownSignModel()
        {
              
        }
        private string _sid = string.Empty;
        public string sid {
            
            get=>_sid;
            // Setting sid also sets id. Text that int.TryParse cannot read gives id 0: "42" gives
            // 42, and "abc" gives 0. Setting id directly leaves sid unchanged.
            set { _sid = value;int.TryParse(value,out int id);this.id = id; }
         }
        public int id { get; set; }
        public int isDownload { get; set; }
       
    }
}
