namespace Customize.talrono
{
    /// <summary>
    /// 接口入参基类
    /// </summary>
    public class RequestBase
    {
    }
}
