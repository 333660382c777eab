namespace Weighing.Entity
{
    /// <summary>
    /// 小票纸余量通知设置
    /// </summary>
    public class PaperSettings
    {
        /// <summary>是否启用提示</summary>
        public bool EnabledNotification { get; set; }
        /// <summary>单卷纸长度 米</summary>
        public decimal PaperLength { get; set; }
        /// <summary>单张小票长度 米</summary>
        public decimal ReceiptLength { get; set; }
        /// <summary>余量通知张数</summary>
        public int NotifyPaperCnt { get; set; }
        /// <summary>设定的总数量</summary>
        public int TotalPaperCnt { get; set; }
        /// <summary>当前使用数量</summary>
        public int CurrentPaperCnt { get; set; }
        /// <summary>剩余数量（计算属性）</summary>
        public int RemainPaperCnt => this.TotalPaperCnt - this.CurrentPaperCnt;
    }
}
