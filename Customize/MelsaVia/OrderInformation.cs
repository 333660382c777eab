/*
 * Pairs an Order with the same status, version and blocks members that Result has.
 */
namespace Customize.MelsaVia
{
    public class OrderInformation
    {
        public ResultMsg __sys__ { get; set; }
        public string __version__ { get; set; }
        public object __blocks__ { get; set; }
        public Order order { get; set; }
    }
}
