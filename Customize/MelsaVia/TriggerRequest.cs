/*
 * Input for a trigger. WeightFlag is nullable here, but TransactionRegistry.GetOrCreate needs it
 * set.
 */
namespace Customize.MelsaVia
{
    public class TriggerRequest
    {
        public string OrderNum { get; set; }
        public int? WeightFlag { get; set; }
        public string CarNum { get; set; }
        public string Driver { get; set; }
        public string ChannelId { get; set; }
    }
}
