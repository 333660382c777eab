namespace Customize.alnefen
{
    /// <summary>
    /// 称重记录状态（按名称写入 data_status）
    /// </summary>
    public enum enumWeightStatus
    {
        /// <summary>
        /// 称量完成
        /// </summary>
        称量完成,

        /// <summary>
        /// 按发运单拆出的记录，毛重取自原记录的第二次称重
        /// </summary>
        已刷新毛重
    }
}
