/*
 * Runs one HTTP server that maps request paths to methods on classes marked with WebApiAttribute
 * and returns their results as text or JSON. Start calls Initialize, which reads the port and
 * assembly list from the INI file, scans each assembly's types, hands attributed ones to
 * RegisterApi and hooks HandleRequestFunc before starting the server. Each request is looked up by
 * path in _interfaces, checked for the Auth header and HTTP verb, and run by reflection; paths
 * with no API go to FileService. The constructor fixes the case rule for path lookup before any
 * registration can happen.
 */
using HslCommunication;
using HslCommunication.Enthernet;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Web;
using Weighing.Comm;
using HttpUtility = System.Web.HttpUtility;

namespace Weighing
{
    public partial class ApiHelper
    {
        public static readonly ApiHelper Instance = new ApiHelper();

        /// <summary>
        /// Keyed by request path without its query string; the constructor may swap in a
        /// case-insensitive dictionary, so entries are only added after construction.
        /// </summary>
        private readonly ConcurrentDictionary<string, ApiInfo> _interfaces = new ConcurrentDictionary<string, ApiInfo>();
        /// <summary>
        /// Static, so Port reports whichever server Initialize created last, and 0 before the first
        /// Start.
        /// </summary>
        private static HttpServer _httpServer;
        public int Port => _httpServer?.Port ?? 0;
        private bool _ignoreCase;
        public bool IgnoreCase => _ignoreCase;
        private void SetIgnoreCase(bool ignore)
        {
            _ignoreCase = ignore;
        }
        private ApiHelper()
        {
            try
            {
                var iniFile = new IniFile(GlobalVar.IniPath);
                SetIgnoreCase(iniFile.Read("Config", "IgnoreCase", false));
                // With IgnoreCase on, "/api/Weight" and "/api/weight" reach the same entry; a
                // failure reading the INI file keeps the case-sensitive dictionary.
                if (IgnoreCase) _interfaces = new ConcurrentDictionary<string, ApiInfo>(StringComparer.OrdinalIgnoreCase);
                // A rejected authorization code is only logged; construction carries on.
                if (!HslCommunication.Authorization.SetAuthorizationCode("YOUR_HSL_AUTHORIZATION_CODE"))
                {
                    LogHelper.Trace("License授权码已过期");
                }
            }
            catch (Exception e)
            {
                LogHelper.Trace("ApiHelper中读取namespace失败" + e.Message);
            }
        }

        /// <summary>
        /// Holds the first assembly loaded for each configured name; later loads of the same name
        /// do not replace the entry.
        /// </summary>
        private static Dictionary<string, Assembly> _assemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// Every scanned type by simple name; a later type with the same name overwrites the
        /// earlier one.
        /// </summary>
        private static Dictionary<string, TypeInfo> _type = new Dictionary<string, TypeInfo>();
        public void Start()
        {
            try
            {
                Initialize();
            }
            catch (Exception e)
            {
                LogHelper.Error($"初始化WebApi失败{e}");
            }
        }
        public void Stop()
        {
            _httpServer?.Close();
        }
        /// <summary>
        /// Initialize runs again, creating a new HttpServer and scanning and registering the
        /// configured assemblies again.
        /// </summary>
        public void Restart()
        {
            LogHelper.Trace("重启API服务");
            Stop();
            Start();
        }
        /// <summary>
        /// Activator.CreateInstance(type, true) also accepts a non-public parameterless
        /// constructor; the instance then goes to the RegisterApi overload taking an object, and a
        /// failure to create it is only logged.
        /// </summary>
        public bool RegisterApi(Type type)
        {
            var res = false;
            if (type != null)
            {
                try
                {
                    var instance = Activator.CreateInstance(type, true);
                    RegisterApi(instance);
                }
                catch (Exception e)
                {
                    LogHelper.Error($"自动注册WebApi失败：{type?.Name}。" + e.Message);
                }
            }
            return res;
        }

        /// <summary>
        /// 启动WEBAPI
        /// </summary>
        private void Initialize()
        {
            try
            {
                var iniFile = new IniFile(GlobalVar.IniPath);
                var port = iniFile.Read("Config", "WebApiPort", 7002);

                // Comma-separated and not trimmed: "Weighing,Weighing.Ext" loads Weighing.dll and
                // Weighing.Ext.dll from the base directory.
                var strAssemblyNamesstr = iniFile.Read("Config", "ApiNamespace", "Weighing");
                _httpServer = new HttpServer();
                if (!string.IsNullOrEmpty(strAssemblyNamesstr))
                {
                    foreach (var sAstr in strAssemblyNamesstr.Split(','))
                    {
                        var file = LoadFile(sAstr);
                        foreach (var ti in file.DefinedTypes)
                        {
                            _type[ti.Name] = ti;
                            var customAttribute = ti.GetCustomAttribute(typeof(WebApiAttribute));
                            if (customAttribute != null)
                            {
                                RegisterApi(ti);
                            }
                        }
                    }
                }
                else
                {
                    LogHelper.Trace("初始化Api服务配置文件失败");
                }

                if (port > 0)
                {
                    // A busy port returns before the handler is set and before Start, so the new
                    // server is left unstarted.
                    if (NetHelper.Instance.PortIsUse(port, PortTypeEnum.TCP))
                    {
                        LogHelper.Error($"WebApi端口：<{port}>已经被应用占用，如需要修改端口请修改Sys配置文件！");
                        return;
                    }
                    _httpServer.HandleRequestFunc = HandleRequestFunc;
                    _httpServer.Start(port);
                    LogHelper.Trace("开启API服务");
                }
                else
                {
                    LogHelper.Error("请配置服务状态下发端口");
                }

            }
            catch (Exception e)
            {
                LogHelper.Error("App.Core启动webApi失败" + e.Message);
            }
        }
        /// <summary>
        /// An empty or whitespace name loads nothing from disk and returns the entry assembly
        /// instead.
        /// </summary>
        private static Assembly LoadFile(string str)
        {
            var path = AppDomain.CurrentDomain.BaseDirectory;
            Assembly assembly;
            if (!string.IsNullOrWhiteSpace(str))
            {
                path = System.IO.Path.Combine(path, str + ".dll");
                assembly = Assembly.LoadFile(path);
            }
            else
            {
                assembly = Assembly.GetEntryAssembly();
            }
            if(!_assemblies.ContainsKey(str))
            {
                _assemblies[str] = assembly;
            }
            return assembly;
        }
        /// <summary>
        /// Gets the raw body from HttpServer and returns the text written back to the client.
        /// </summary>
        private string HandleRequestFunc(HttpListenerRequest req, HttpListenerResponse response, string content)
        {
            // Default answer when no API and no file handler takes the path, and also when an API
            // method returns null.
            var result = HandlerSpecialRequest("无对应Api或文件");
            try
            {
                LogHelper.Debug($"Request<{req.HttpMethod}>Content:{content}");
                response.Headers["Access-Control-Allow-Origin"] = "*";
                // 分离requestUrl参数--start
                var rawUrl = req.RawUrl;
                // "/api/weight?id=3" gives apiUrl "/api/weight".
                var apiUrl = rawUrl;
                if (rawUrl.Contains('?'))
                {
                    var xh = rawUrl.IndexOf('?');
                    apiUrl = rawUrl.Substring(0, xh);
                }
                // --end

                var method = req.HttpMethod?.ToUpper();
                if (method == "GET")
                {
                    var query = req.Url.Query;
                    // For GET the body is replaced by the query as JSON: "?id=3&name=a" becomes
                    // {"id":"3","name":"a"}, so API methods read parameters the same way for every
                    // verb.
                    var queryParam = HttpUtility.ParseQueryString(query);
                    // 将get的params转换为Json对象
                    content = ((IEnumerable<string>)queryParam.AllKeys)
                        .ToDictionary(k => k, k => queryParam[k]).ToJson();
                }
                // 根据请求地址在WebApi中获取对应的方法的信息
                if (_interfaces.TryGetValue(apiUrl, out ApiInfo info))
                {
                    // 验证是否验证Token
                    if (info.HasAuthorization)
                    {
                        if (req.Headers.AllKeys.Contains("Auth"))
                        {
                            // The header must equal the MD5 that LicenseManage computes from a
                            // fixed string; it is recomputed on every request.
                            if (req.Headers["Auth"].ToString() != LicenseManage.MD5("YOUR_API_TOKEN_SECRET"))
                            {
                                return HandlerSpecialRequest("token验证失败");
                            }
                        }
                        else
                        {
                            return HandlerSpecialRequest("请求未携带Token验证信息");
                        }
                    }
                    var str = info.HttpMethod?.ToUpper();
                    // An ApiInfo with no HttpMethod accepts any verb.
                    if (!string.IsNullOrWhiteSpace(str) && str != method)
                    {
                        result = HandlerSpecialRequest(method + "不被允许");
                        return result;
                    }
                    // 方法公开公开，使用反射获取并于WebApi的实例进行绑定，传入指定的参数执行
                    var retValue = info.Method.Invoke(info.Instance, Arguments(info, content));
                    if (retValue != null)
                    {
                        // Primitives and strings go out as plain text, for example 12 as "12"; any
                        // other object is serialized to JSON.
                        if (retValue.GetType().IsPrimitive || retValue is string)
                        {
                            result = retValue.ToString();
                        }
                        else
                        {
                            result = retValue.ToJson();
                        }
                    }
                }
                else if (FileService.Instance?.HandleRequest(rawUrl, response) ?? false)
                {
                    result = HandlerSpecialRequest("上传文件时结果为true");
                    return result;
                }
            }
            catch (Exception e)
            {
                LogHelper.Error($"内部错误{e.Message}");
                result = HandlerSpecialRequest($"内部错误{e.Message}");
                return result;
            }

            // Only the normal path reaches this log; the early returns above skip it.
            LogHelper.Debug($"Response<{req.HttpMethod}>Content:{content} Response:{result}");
            return result;
        }
        private string HandlerSpecialRequest(string msg)
        {
            // Every failure goes through here, so the client gets the same ApiResult error JSON
            // with null data.
            return ApiResult.Error(msg, null).ToJson();
        }
    }
    /// <summary>
    /// Describes one registered endpoint: the object and method to invoke, the allowed verb and
    /// whether the Auth header is checked; ParameterInfos starts as an empty list.
    /// </summary>
    public class ApiInfo
    {
        public ApiInfo()
        {
            ParameterInfos = new List<ParameterInfo>();
        }

        public string HttpMethod { get; set; }
        public object Instance { get; set; }
        public MethodInfo Method { get; set; }
        public List<ParameterInfo> ParameterInfos { get; set; }
        public bool HasAuthorization { get; set; }
    }

}
