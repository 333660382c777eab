/*
 * Detail block of an API reply; result must be true for success.
 */
namespace Customize.FENTENIXUniversityTown
{
    public class info
    {
        public info() { }
        public string code { get; set; }
        public string msg { get; set; }
        public bool result { get; set; }
    }
}
