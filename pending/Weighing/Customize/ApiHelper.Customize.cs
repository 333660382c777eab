using System.Linq;
using System.Reflection;
using Weighing.Comm;

namespace Weighing
{
    public partial class ApiHelper
    {
        /// <summary>
        /// 发布一个对象的 [TextApi] 方法: each becomes /{WebApi class name}/{TextApi name}, the name
        /// defaulting to the method name and the prefix to the type name when [WebApi] is absent.
        /// A later registration of the same address replaces the earlier one.
        /// </summary>
        public bool RegisterApi(object instance)
        {
            var res = false;
            if (instance == null)
            {
                return res;
            }
            var type = instance.GetType();
            var prefix = (type.GetCustomAttribute<WebApiAttribute>()?.ClassName ?? type.Name).Trim('/');
            foreach (var method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            {
                var api = method.GetCustomAttribute<TextApiAttribute>();
                if (api == null)
                {
                    continue;
                }
                var name = string.IsNullOrWhiteSpace(api.ApiName) ? method.Name : api.ApiName.Trim('/');
                _interfaces[$"/{prefix}/{name}"] = new ApiInfo
                {
                    HttpMethod = api.HttpMethod,
                    Instance = method.IsStatic ? null : instance,
                    Method = method,
                    ParameterInfos = method.GetParameters().ToList(),
                    HasAuthorization = api.HasAuthorization
                };
                LogHelper.Trace($"注册WebApi：/{prefix}/{name}");
                res = true;
            }
            return res;
        }
    }
}
