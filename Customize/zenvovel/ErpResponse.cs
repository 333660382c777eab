/*
 * Reply shape whose code defaults to -1 and msg to empty.
 */
namespace Customize.zenvovel
{
    public class ErpResponse
    {
        public int code { get; set; } = -1;
        public string msg { get; set; } = string.Empty;
    }
}
