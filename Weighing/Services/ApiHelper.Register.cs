using System;
using System.Linq;
using System.Reflection;
using HslCommunication.Reflection;
using Newtonsoft.Json.Linq;
using Weighing.Comm;

namespace Weighing
{
    public partial class ApiHelper
    {
        /// <summary>
        /// Publishes the [TextApi] and [HslMqttApi] methods of an object under
        /// /{WebApi class name}/{api name} (the api name is the TextApi name, else the method name),
        /// e.g. [WebApi("api")] with [TextApi("weigh/weight")] gives /api/weigh/weight.
        /// A later registration of the same route replaces the earlier one.
        /// </summary>
        /// <returns>true when at least one method was published</returns>
        public bool RegisterApi(object instance)
        {
            if (instance == null) return false;
            var type = instance.GetType();
            var webApi = type.GetCustomAttribute<WebApiAttribute>();
            var prefix = (webApi?.ClassName ?? type.Name).Trim('/');
            var count = 0;
            foreach (var method in type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
            {
                var textApi = method.GetCustomAttribute<TextApiAttribute>();
                var hslApi = method.GetCustomAttribute<HslMqttApiAttribute>();
                if (textApi == null && hslApi == null) continue;
                var apiName = string.IsNullOrWhiteSpace(textApi?.ApiName) ? method.Name : textApi.ApiName.Trim('/');
                var info = new ApiInfo
                {
                    HttpMethod = textApi != null ? textApi.HttpMethod : hslApi.HttpMethod,
                    Instance = method.IsStatic ? null : instance,
                    Method = method,
                    HasAuthorization = textApi?.HasAuthorization ?? false,
                };
                info.ParameterInfos.AddRange(method.GetParameters());
                var route = "/" + prefix + "/" + apiName;
                _interfaces[route] = info;
                LogHelper.Trace($"注册WebApi：{route}");
                count++;
            }
            return count > 0;
        }

        /// <summary>
        /// The arguments of a call in the form the method is written: a method of one parameter gets the request text,
        /// one of several gets each parameter from the request's JSON object by its name (its default when missing).
        /// </summary>
        private static object[] Arguments(ApiInfo info, string content)
        {
            if (info.ParameterInfos.Count == 1) return new object[] { content };
            var json = string.IsNullOrWhiteSpace(content) ? new JObject() : JObject.Parse(content);
            return info.ParameterInfos.Select(p => json.TryGetValue(p.Name, StringComparison.OrdinalIgnoreCase, out var value) ? value.ToObject(p.ParameterType)
                : p.HasDefaultValue ? p.DefaultValue : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
        }
    }
}
