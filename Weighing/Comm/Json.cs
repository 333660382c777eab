using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Weighing
{
    /// <summary>
    /// JSON helpers over Newtonsoft.Json, in static and extension form. Dates are written as
    /// "yyyy-MM-dd HH:mm:ss" unless a format is given.
    /// </summary>
    public static class Json
    {
        /// <summary>The date format the program writes when none is given.</summary>
        public const string DefaultDateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>Output options of <see cref="ToJson(object, Options)"/>.</summary>
        public enum Options
        {
            None = 0,
            Indented = 1
        }

        /// <summary>Property names with a lower-case first letter (camelCase).</summary>
        public static readonly JsonSerializerSettings LowerFirstLetter = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver(),
            DateFormatString = DefaultDateFormat
        };

        /// <summary>The default settings: program date format, loops ignored.</summary>
        public static readonly JsonSerializerSettings DefaultConfig = new JsonSerializerSettings
        {
            DateFormatString = DefaultDateFormat,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        /// <summary>Settings for posting to outside systems: nulls left out, program date format.</summary>
        public static readonly JsonSerializerSettings JsonConvertSettings = new JsonSerializerSettings
        {
            DateFormatString = DefaultDateFormat,
            NullValueHandling = NullValueHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        /// <summary>Non-ASCII text written as is (Newtonsoft's default), program date format.</summary>
        public static readonly JsonSerializerSettings UnescapedUnicode = new JsonSerializerSettings
        {
            DateFormatString = DefaultDateFormat,
            StringEscapeHandling = StringEscapeHandling.Default
        };

        public static string ToJson(this object obj)
        {
            return ToJson(obj, DefaultDateFormat);
        }

        /// <summary>Serialises with the given date format (empty: the default format).</summary>
        public static string ToJson(this object obj, string dateFormat)
        {
            var converter = new IsoDateTimeConverter
            {
                DateTimeFormat = string.IsNullOrEmpty(dateFormat) ? DefaultDateFormat : dateFormat
            };
            return JsonConvert.SerializeObject(obj, converter);
        }

        public static string ToJson(this object obj, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(obj, settings ?? DefaultConfig);
        }

        public static string ToJson(this object obj, Options options)
        {
            var settings = new JsonSerializerSettings
            {
                DateFormatString = DefaultDateFormat,
                Formatting = (options & Options.Indented) != 0 ? Formatting.Indented : Formatting.None
            };
            return JsonConvert.SerializeObject(obj, settings);
        }

        /// <summary>Serialises with a Newtonsoft <see cref="Formatting"/> given as a number (1 = indented).</summary>
        public static string ToJson(this object obj, int formatting)
        {
            return ToJson(obj, formatting == 1 ? Options.Indented : Options.None);
        }

        /// <summary>Serialises indented or on one line.</summary>
        public static string ToJson(this object obj, bool indented)
        {
            return ToJson(obj, indented ? Options.Indented : Options.None);
        }

        public static T ToObject<T>(this string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default(T);
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static object ToObject(this string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;
            return JsonConvert.DeserializeObject(json, type);
        }

        public static List<T> ToList<T>(this string json)
        {
            return string.IsNullOrWhiteSpace(json) ? null : JsonConvert.DeserializeObject<List<T>>(json);
        }

        /// <summary>Parses an object; a blank text gives an empty object.</summary>
        public static JObject ToJObject(this string json)
        {
            return string.IsNullOrWhiteSpace(json) ? new JObject() : JObject.Parse(json.Replace("&nbsp;", ""));
        }

        /// <summary>Serialises the object first when it is not text.</summary>
        public static JObject ToJObject(this object obj)
        {
            if (obj == null) return new JObject();
            if (obj is JObject jo) return jo;
            if (obj is string s) return ToJObject(s);
            return JObject.FromObject(obj);
        }

        /// <summary>
        /// Wraps a JSON reply for a JSONP request: the callback name comes from the "callback" query
        /// argument of the current request when there is one; otherwise the JSON is returned as is.
        /// </summary>
        public static string JsonpCallBack(string json)
        {
            string callback = null;
            try
            {
                callback = System.Web.HttpContext.Current?.Request?.QueryString["callback"];
            }
            catch (Exception)
            {
                callback = null;
            }
            return string.IsNullOrEmpty(callback) ? json : callback + "(" + json + ")";
        }
    }

    /// <summary>Serialisation helpers with the option flags plug-ins pass.</summary>
    public static class JsonExt
    {
        /// <summary>
        /// Serialises obj; indented output when asked, dates in dateFormat (default
        /// "yyyy-MM-dd HH:mm:ss"), null members left out when ignoreNull.
        /// </summary>
        public static string SerializeObject(this object obj, bool indented = false, string dateFormat = null, bool ignoreNull = false)
        {
            var settings = new JsonSerializerSettings
            {
                Formatting = indented ? Formatting.Indented : Formatting.None,
                DateFormatString = string.IsNullOrEmpty(dateFormat) ? Json.DefaultDateFormat : dateFormat,
                NullValueHandling = ignoreNull ? NullValueHandling.Ignore : NullValueHandling.Include,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore
            };
            if (!ignoreNull || obj == null)
                return JsonConvert.SerializeObject(obj, settings);
            // NullValueHandling leaves dictionary entries alone, so null members are removed from
            // the token tree as well.
            var token = JToken.FromObject(obj, JsonSerializer.Create(settings));
            RemoveNulls(token);
            return JsonConvert.SerializeObject(token, settings);
        }

        private static void RemoveNulls(JToken token)
        {
            if (token is JObject o)
            {
                foreach (var p in o.Properties().ToList())
                {
                    if (p.Value.Type == JTokenType.Null) p.Remove();
                    else RemoveNulls(p.Value);
                }
            }
            else if (token is JArray a)
            {
                foreach (var item in a) RemoveNulls(item);
            }
        }

        public static T DeserializeObject<T>(this string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default(T);
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// For replies that carry the JSON object as a JSON string (encoded twice): the outer string
        /// is unwrapped first, then the object is read.
        /// </summary>
        public static T DeserializeTwoObject<T>(this string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return default(T);
            var token = JToken.Parse(json);
            if (token.Type == JTokenType.String)
                return DeserializeObject<T>(token.Value<string>());
            return token.ToObject<T>();
        }
    }
}
