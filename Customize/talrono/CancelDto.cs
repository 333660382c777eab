namespace Customize.talrono
{
    /// <summary>
    /// 业务作废入参类
    /// </summary>
    public class CancelDto : RequestBase
    {
        /// <summary>
        /// 出入场单号
        /// </summary>
        public string orderNo { get; set; }
    }
}
