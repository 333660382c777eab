namespace SydaDor.Scheduler
{
    public enum TriggerTypeEnum
    {
        /// <summary>
        /// Zero means no trigger kind is chosen, so this is the default value.
        /// </summary>
        None = 0,
        /// <summary>
        /// Cron
        /// </summary>
        Cron = 1,
        /// <summary>
        /// 简单
        /// </summary>
        Simple = 2
    }
}
