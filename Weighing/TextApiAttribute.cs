/*
 * Marks a method as a text-protocol endpoint. It carries the API name matching the InstructionType
 * field, an HTTP method string, whether Authorization is required and whether output is binary.
 * Only one is allowed per method, it is not inherited by overrides, and the parameterless
 * constructor leaves both ApiName and HttpMethod null.
 */
using System;

namespace Weighing
{
    /// <summary>
    /// 文本协议API属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class TextApiAttribute : Attribute
    {
        private string apiName;
        private string method;
        private bool hasAuthorization;

        /// <summary>
        /// 创建文本协议API属性
        /// </summary>
        /// <param name="apiName">接口名称（对应于文本协议的InstructionType字段）</param>
        public TextApiAttribute(string apiName, string method = "")
        {
            // With this overload, HasAuthorization and BinOutput stay false and HttpMethod
            // defaults to an empty string.
            ApiName = apiName;
            HttpMethod = method;
        }

        /// <summary>
        /// 创建文本协议API属性
        /// </summary>
        /// <param name="apiName">接口名称（对应于文本协议的InstructionType字段）</param>
        /// <param name="hasAuth">是否使用Authorization授权</param>
        public TextApiAttribute(string apiName, bool hasAuth, string method = "")
        {
            ApiName = apiName;
            HasAuthorization = hasAuth;
            HttpMethod = method;
        }

        /// <summary>
        /// 接口名称取方法名
        /// </summary>
        public TextApiAttribute() { }

        /// <summary>
        /// With two string arguments, the chained call resolves to the (apiName, method) overload,
        /// so ApiName and HttpMethod are set first and BinOutput is set afterwards.
        /// </summary>
        public TextApiAttribute(string command, string method, bool binOutput) : this(command, method) { BinOutput = binOutput; }

        public bool BinOutput { get; set; }

        /// <summary>
        /// 接口名称（对应于文本协议的InstructionType字段）
        /// </summary>
        public string ApiName
        {
            get { return apiName; }
            set { apiName = value; }
        }
        /// <summary>
        /// http方法
        /// </summary>
        public string HttpMethod
        {
            get { return method; }
            set { method = value; }
        }
        /// <summary>
        /// 是否使用Authorization授权
        /// </summary>        
        public bool HasAuthorization
        {
            get { return hasAuthorization; }
            set { hasAuthorization = value; }
        }
    }
}
