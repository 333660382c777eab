/*
 * Reports one transaction's state: whether it exists, its attempt count, whether an event arrived,
 * LES status and message, and camera failure. Both LES strings start empty instead of null, while
 * CameraFailReason starts null.
 */
namespace Customize.MelsaVia
{
    public class TransactionStatus
    {
        public TransactionStatus()
        {
            LesStatus = string.Empty;
            LesMessage = string.Empty;
        }

        public bool Exists { get; set; }
        public int Attempt { get; set; }
        public bool EventReceived { get; set; }
        public string LesStatus { get; set; }
        public string LesMessage { get; set; }
        public bool CameraFailed { get; set; }
        public string CameraFailReason { get; set; }
    }
}
