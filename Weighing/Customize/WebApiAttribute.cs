using System;

namespace Weighing.Comm
{
    /// <summary>
    /// 标记一个类的 [TextApi] 方法作为本地 HTTP 接口发布；ClassName 为路由前缀，
    /// 接口地址为 /{ClassName}/{TextApi 名称}（见 ApiHelper.RegisterApi）。
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class WebApiAttribute : Attribute
    {
        public WebApiAttribute(string className)
        {
            ClassName = className;
        }

        /// <summary>
        /// 路由前缀，例如 "api/sys"
        /// </summary>
        public string ClassName { get; }
    }
}
