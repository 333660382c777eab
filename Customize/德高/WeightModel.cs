namespace Customize.德高;

/// <summary>
/// 上报数据
/// </summary>
public class WeightModel
{
    /// <summary>
    /// 第一次重量
    /// </summary>
    public decimal? FirstWeight { get; set; }
    /// <summary>
    /// 第一次时间
    /// </summary>
    public string? FirstTime { get; set; }
    /// <summary>
    /// 第二次重量
    /// </summary>
    public decimal? SecondWeight { get; set; }
    /// <summary>
    /// 第二次时间
    /// </summary>
    public string? SecondTime { get; set; }
}
