namespace Customize.FENTENIXUniversityTown
{
    /// <summary>
    /// 照片类别，按文件名中含有的名称匹配
    /// </summary>
    public enum PhotoType
    {
        /// <summary>
        /// 入场（第一次称重）照片
        /// </summary>
        Entrance,
        /// <summary>
        /// 出场（第二次称重）照片
        /// </summary>
        Exit,
    }
}
