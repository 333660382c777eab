/*
 * JSON reply envelope. Code starts at -1, so only an explicit 0 means success.
 */
namespace Customize.LanmeMex
{
    public class Response: Response<object>
    {
    }

    public class Response<T>
    {
        public int code { get; set; } = -1;
        public string msg { get; set; }
        public string errMsg { get; set; }
        public string timestamp { get; set; }
        public T data { get; set; }
    }
}
