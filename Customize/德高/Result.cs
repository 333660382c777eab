namespace Customize.德高;

/// <summary>
/// 获取未计量的订单结果
/// </summary>
public class Result
{
    /// <summary>
    /// 判断调用是否成功
    /// </summary>
    public bool Success { get; set; }
    /// <summary>
    /// 错误码
    /// </summary>
    public int ErrorCode { get; set; }
    /// <summary>
    /// 返回的消息
    /// </summary>
    public string? Msg { get; set; }
}
