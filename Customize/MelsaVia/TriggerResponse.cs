/*
 * Reply to a trigger: trigger id, order, weight flag, attempt, tag id, and whether the camera
 * accepted it, with its status code and message.
 */
namespace Customize.MelsaVia
{
    public class TriggerResponse
    {
        public long TriggerId { get; set; }
        public string OrderNum { get; set; }
        public int WeightFlag { get; set; }
        public int Attempt { get; set; }
        public string TagId { get; set; }
        public bool CameraAccepted { get; set; }
        public int CameraStatusCode { get; set; }
        public string CameraMessage { get; set; }
    }
}
