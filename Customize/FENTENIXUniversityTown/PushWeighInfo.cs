/*
 * One weighing event serialized to JSON and posted; each record yields two of these, for the first
 * and for the second weighing.
 */
namespace Customize.FENTENIXUniversityTown
{
    public class PushWeighInfo
    {
        public PushWeighInfo() { }
        public string deviceNo { get; set; }
        public string deviceName { get; set; }
        public string licensePlate { get; set; }
        public decimal? weight { get; set; }
        public int weightTab { get; set; }
        public string img { get; set; }
        public string direction { get; set; }
        public string time { get; set; }
    }
}
