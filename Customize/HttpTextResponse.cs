using System.Runtime.Caching;
using Weighing;

namespace Customize
{
    /// <summary>
    /// Http文本响应
    /// </summary>
    public class HttpTextResponse : HttpResponse<string>
    {
    }

}
