using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Reflection;

namespace Customize.GardaNix
{
    /// <summary>
    /// 上传报文的序列化选项 (passed to Json.ToJson as its JsonSerializerSettings).
    /// </summary>
    public static class JsonOption
    {
        /// <summary>
        /// 不带二进制内容: byte[] members are left out (pictures travel as base64 text fields).
        /// </summary>
        public static readonly JsonSerializerSettings NoCarryBin = new JsonSerializerSettings
        {
            DateFormatString = "yyyy-MM-dd HH:mm:ss",
            ContractResolver = new NoBinaryContractResolver()
        };

        private class NoBinaryContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (property.PropertyType == typeof(byte[]))
                {
                    property.ShouldSerialize = _ => false;
                }
                return property;
            }
        }
    }
}
