/*
 * Status part of a reply: message, trace id, detail message, message key and integer status.
 */
namespace Customize.MelsaVia
{
    public class ResultMsg
    {
        public string msg { get; set; }
        public string traceId { get; set; }
        public string detailMsg { get; set; }
        public string msgKey { get; set; }
        public int status { get; set; }
    }
}
