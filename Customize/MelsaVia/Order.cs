/*
 * Holds one order's details: number and its encrypted form, wagon, driver, product, sending and
 * receiving units, owner and state. Every field is text except serviceType, and planWeight is
 * stored as a string.
 */
namespace Customize.MelsaVia
{
    public class Order
    {
        public string orderNum { get; set; }
        public string orderNumEncryption { get; set; }
        public string wagonNum { get; set; }
        public string driverName { get; set; }
        public int serviceType { get; set; }
        public string productCode { get; set; }
        public string productName { get; set; }
        public string receivingUnit { get; set; }
        public string forwardingUnit { get; set; }
        public string planWeight { get; set; }
        public string owner { get; set; }
        public string orderState { get; set; }
    }
}
