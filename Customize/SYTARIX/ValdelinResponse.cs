/*
 * Reply envelope with code and msg strings, a success flag and untyped data.
 */
namespace Customize.SYTARIX
{
    public class ValdelinResponse
    {
        public string code { get; set; }
        public string msg { get; set; }
        public bool success { get; set; }
        public object data { get; set; }
    }
}
