/*
 * Reads untyped JSON through JavaScriptSerializer. ParseObject turns text into a string-keyed map.
 * The Get helpers look a key up through Get and then convert the value with AsString, ToLong or
 * ToInt. A missing map, a missing key or an unconvertible value gives null, or the supplied
 * default for strings. Nested objects and arrays read as strings come back re-serialized as JSON
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.Script.Serialization;

namespace Customize.MelsaVia
{
    /// <summary>
    /// Loose JSON access for the camera/LES messages: objects are Dictionary&lt;string, object&gt;,
    /// arrays object[] (JavaScriptSerializer's shapes); getters give null for a missing map or key.
    /// </summary>
    public static class JsonHelper
    {
        static JavaScriptSerializer Serializer()
        {
            // A new serializer is made for each call, with MaxJsonLength raised to int.MaxValue so
            // long payloads are not rejected by the default limit.
            return new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        }

        public static Dictionary<string, object> ParseObject(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }
            // Text whose top level is an array or a scalar gives null through the as cast.
            // Malformed text still throws from the serializer.
            return Serializer().DeserializeObject(json) as Dictionary<string, object>;
        }

        public static string Serialize(object value)
        {
            return Serializer().Serialize(value);
        }

        public static object Get(Dictionary<string, object> map, string key)
        {
            if (map == null || key == null)
            {
                return null;
            }
            return map.TryGetValue(key, out var value) ? value : null;
        }

        public static Dictionary<string, object> GetObject(Dictionary<string, object> map, string key)
        {
            return Get(map, key) as Dictionary<string, object>;
        }

        public static string GetString(Dictionary<string, object> map, string key, string defaultValue)
        {
            // Only a missing key or a null value yields defaultValue. An empty string is returned
            // as it is.
            return AsString(Get(map, key)) ?? defaultValue;
        }

        public static int? GetInt(Dictionary<string, object> map, string key)
        {
            return ToInt(Get(map, key));
        }

        public static long? GetLong(Dictionary<string, object> map, string key)
        {
            return ToLong(Get(map, key));
        }

        public static string AsString(object value)
        {
            if (value == null)
            {
                return null;
            }
            if (value is string s)
            {
                return s;
            }
            if (value is Dictionary<string, object> || value is object[])
            {
                // Maps and arrays become their JSON text, for example {"a":1}, instead of a type
                // name.
                return Serialize(value);
            }
            // Numbers are formatted with invariant culture, so 1.5 stays "1.5" whatever the
            // machine's locale.
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static long? ToLong(object value)
        {
            switch (value)
            {
                case null:
                    return null;
                case int i:
                    return i;
                case long l:
                    return l;
                case decimal m:
                    // Fractions are truncated toward zero, so 2.9 gives 2 and -2.9 gives -2.
                    return (long)m;
                case double d:
                    return (long)d;
                // Integer text is tried first.
                case string s when long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var l2):
                    return l2;
                // Otherwise number text is parsed and truncated. " 12.7 " gives 12, and "1,234.5"
                // gives 1234 because NumberStyles.Number allows thousands separators.
                case string s when decimal.TryParse(s.Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out var m2):
                    return (long)m2;
                // Booleans, maps, arrays and unparsable text give null.
                default:
                    return null;
            }
        }

        public static int? ToInt(object value)
        {
            var l = ToLong(value);
            // Values outside the int range give null instead of wrapping, so 3000000000 gives
            // null.
            if (l == null || l < int.MinValue || l > int.MaxValue)
            {
                return null;
            }
            return (int)l.Value;
        }
    }
}
