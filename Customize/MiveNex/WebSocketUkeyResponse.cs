/*
 * Reply fields from the UKEY service: data, error text, SID and type, all strings.
 */
using System;

namespace Customize.MiveNex
{
    public class WebSocketUkeyResponse
    {
        public string Data { get; set; }
        public string ErrorInfo { get; set; }
        public string SID { get; set; }
        public string Type { get; set; }
    }
}
