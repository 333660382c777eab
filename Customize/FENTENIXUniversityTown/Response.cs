/*
 * Parsed API reply; success needs both status and info.result true.
 */
namespace Customize.FENTENIXUniversityTown
{
    public class Response
    {
        public Response() { }
        public bool status { get; set; }
        public info info { get; set; }
    }
}
