/*
 * Request envelope made of strings, with the business data carried as one string in dataItems.
 * Only ve has a default (empty); the others start as null.
 */
using Newtonsoft.Json;

namespace Customize.SYTARIX
{
    public class ValdelinRequest
    {
        /// <summary>
        /// 版本
        /// </summary>
        public string ve { get; set; } = string.Empty;
        public string pno { get; set; }
        public string tn { get; set; }
        public string ts { get; set; }
        public string sn { get; set; }
        /// <summary>
        /// 业务数据
        /// </summary>
        public string dataItems { get; set; }
    }
}
