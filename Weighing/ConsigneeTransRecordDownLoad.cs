/*
 * Reply holding a code, a message and the list of consignee top-up records.
 */
using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// 接收方充值下载
    /// </summary>
    public class ConsigneeTransRecordDownLoad
    {
        public int code { get; set; }
        public List<ConsigneeTransRecordModel> data { get; set; }
        public string msg { get; set; }
    }
}
