/*
 * Carries a reply's status message, version and untyped blocks.
 */
namespace Customize.MelsaVia
{
    public class Result
    {
        public ResultMsg __sys__ { get; set; }
        public string __version__ { get; set; }
        public object __blocks__ { get; set; }
    }
}
