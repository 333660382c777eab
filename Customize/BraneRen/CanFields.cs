namespace Customize.BraneRen
{
    /// <summary>
    /// 荷载单日期列（列表中按日期时间格式显示）
    /// </summary>
    public static class CanFields
    {
        /// <summary>
        /// 交易日期
        /// </summary>
        public const string tran_date = "tran_date";
        /// <summary>
        /// 提交时间
        /// </summary>
        public const string submit_time = "submit_time";
    }
}
