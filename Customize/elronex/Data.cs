/*
 * Plain data holders for a bill: NcWeighData carries header fields, all as strings, plus a list of
 * NCWeighItem lines, and Response holds a flag and message pair.
 */
namespace Customize.elronex
{
    using Newtonsoft.Json;
    using System.Collections.Generic;

    public class NCWeighItem
    {
        public string bodybillno { get; set; }
        public string headbillno { get; set; }
        public string cmaterialoid { get; set; }
        public string materialspec { get; set; }
        public string batchno { get; set; }
    }

    public class NcWeighData
    {
        public string srcvbillcode { get; set; }
        public string maketime { get; set; }
        public string arrivaltime { get; set; }
        public string oneweighingtime { get; set; }
        public string tareweight { get; set; }
        public string twoweighingtime { get; set; }
        public string grossweight { get; set; }
        public string suttleweight { get; set; }
        public string deliverytime { get; set; }
        public string countweights { get; set; }
        public string differentialweight { get; set; }
        public string abnormal { get; set; }
        public string documentstatus { get; set; }
        public string deliverycode { get; set; }
        public string customers { get; set; }
        public string vehiclebrand { get; set; }
        public string pk_org { get; set; }
        public string pk_group { get; set; }
        public string pk_org_v { get; set; }
        public string billtype { get; set; }
        /// <summary>
        /// The only property here with a default; every other string stays null until set.
        /// </summary>
        public string billno { get; set; } = string.Empty;
        public string pkorg { get; set; }
        public string dbilldate { get; set; }
        /// <summary>
        /// Null until assigned, so code reading items must handle a missing list as well as an
        /// empty one.
        /// </summary>
        public List<NCWeighItem> items { get; set; }
    }

    public class Response
    {
        /// <summary>
        /// The flag is kept as a string, so callers compare text rather than a bool.
        /// </summary>
        public string flag { get; set; }
        public string msg { get; set; }
    }

}
