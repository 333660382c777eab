namespace Customize.jaldaro
{
    /// <summary>
    /// 界面字段名与称重记录状态
    /// </summary>
    public static class ProjectCommon
    {
        /// <summary>
        /// 主界面字段名（称重记录的列名）
        /// </summary>
        public static class FieldNames
        {
            /// <summary>
            /// 卡号
            /// </summary>
            public const string WSR_CARD_NO = "card_id";
            /// <summary>
            /// 净重
            /// </summary>
            public const string NET_WEIGHT = "net_weight";
        }

        /// <summary>
        /// 保存后的记录状态（data_status）：先称皮重的一次过磅后为未完成，称毛重完成后为完成
        /// </summary>
        public static class DataSaveStatus
        {
            public const string SAVE_TARE_DONE = "unfinished";
            public const string SAVE_GROSS_DONE = "complete";
        }
    }
}
