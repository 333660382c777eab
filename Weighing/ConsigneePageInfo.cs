/*
 * One page of consignee balance totals; pageNum starts at 1 and list stays null until assigned.
 */
using System.Collections.Generic;

namespace Weighing
{
    public class ConsigneePageInfo
    {
        public int pageNum { get; set; } = 1;
        public int total { get; set; }
        public List<ConsigneeTotal> list { get; set; }
    }
}
