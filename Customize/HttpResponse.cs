/*
 * Generic holder for an HTTP response: an optional status code, a header map and a body whose type
 * the caller picks, such as string for text.
 */
using System.Collections.Generic;
using System.Runtime.Caching;
using Weighing;

namespace Customize
{
    /// <summary>
    /// Http响应
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class HttpResponse<T>
    {
        public int? StatusCode { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public T Body { get; set; }
    }

}
