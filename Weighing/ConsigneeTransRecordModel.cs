namespace Weighing
{
    public class ConsigneeTransRecordModel
    {
        /// <summary>
        ///  id 流水号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 接收方id
        /// </summary>
        public string consigneeId { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal money { get; set; }
        /// <summary>
        /// 充值描述
        /// </summary>
        public string content { get; set; }
        /// <summary>
        /// 充值时间 
        /// </summary>
        public string transTime { get; set; }

        /// <summary>
        /// 是否已经下载 0未下载 1已经下载
        /// </summary>
        public int isDownload { get; set; }

    }
}
