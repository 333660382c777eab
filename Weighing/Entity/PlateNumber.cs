/*
 * A data holder with no logic. Every member is a string except color (int) and sentTime (long), so
 * any parsing of time or pictures happens outside this type.
 */
namespace Weighing.Entity
{
    public class PlateNumber
    {
        public string eventId { get; set; }
        public string sn { get; set; }
        public string carNo { get; set; }
        public int color { get; set; }
        public string time { get; set; }
        public string picBig { get; set; }
        public string picMin { get; set; }
        public string gateStatus { get; set; }
        public string messageId { get; set; }
        public long sentTime { get; set; }
    }
}
