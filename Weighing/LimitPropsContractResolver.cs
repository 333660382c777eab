/*
 * Json.NET contract resolver that narrows which properties of any type get serialized, keeping
 * only the listed names or dropping them, depending on the retain flag given at construction.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Weighing
{
    /// <summary>
    /// Json属性过滤器(序列化时过滤)
    /// </summary>
    public class LimitPropsContractResolver : DefaultContractResolver
    {
        string[] props = null;
        bool retain;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="props">传入的属性数组</param>
        /// <param name="retain">true:表示props是需要保留的字段  false:表示props是需要过滤掉的字段</param>
        public LimitPropsContractResolver(string[] props, bool retain = true)
        {
            this.props = props;
            this.retain = retain;
        }

        protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
        {
            IList<JsonProperty> list = base.CreateProperties(type, memberSerialization);
            // Names are matched exactly and case-sensitively against the JSON property name. With
            // retain true and an empty array, nothing is serialized.
            return list.Where(p => { if (retain) return props.Contains(p.PropertyName); else return !props.Contains(p.PropertyName); }).ToList();
        }
    }
}
