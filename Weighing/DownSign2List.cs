/*
 * Data shapes for a download-sign payload: an authorize key plus a list of items, each with a
 * string id and an integer isDownload.
 */
using System.Collections.Generic;

namespace Weighing
{
    public class DownSign2List
    {
        /// <summary>
        /// The list starts empty rather than null, so items can be added right away.
        /// </summary>
        public DownSign2List()
        {
            downSign = new List<DownSign2Model>();
        }

        public string authorizeKey { get; set; }
        public List<DownSign2Model> downSign { get; set; }
        
    }
    public class DownSign2Model
    {
        public DownSign2Model()
        {
             
        }
        public string id { get; set; }
        public int isDownload { get; set; }
       
    }
}
