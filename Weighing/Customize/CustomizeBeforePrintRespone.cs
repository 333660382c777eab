using System.Collections.Generic;

namespace Customize
{
    /// <summary>
    /// 打印前处理的返回值（Customizer.BeforePrint）: the reports to print and the number of copies.
    /// </summary>
    public class CustomizeBeforePrintRespone : CustomizeResponse
    {
        /// <summary>
        /// 要打印的报表（报表名 + 数据）; empty = the host's own ticket
        /// </summary>
        public List<PrintList> printLists { get; set; } = new List<PrintList>();
        /// <summary>
        /// 打印份数; 0 = the host's setting
        /// </summary>
        public int printCoyies { get; set; }
    }
}
