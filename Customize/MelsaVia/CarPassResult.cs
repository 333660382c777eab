/*
 * Outcome of waiting for a PassFlag result, built through two factories. Timeout sets only
 * TimedOut and a message, which leaves Completed and Released false and PassFlag null. From marks
 * the wait as completed and keeps the flag.
 */
namespace Customize.MelsaVia
{
    public class CarPassResult
    {
        private bool _completed;
        private bool _released;
        private bool _timedOut;
        private int? _passFlag;
        private string _message;

        public CarPassResult() { }

        public bool Completed
        {
            get { return _completed; }
            set { _completed = value; }
        }

        public bool Released
        {
            get { return _released; }
            set { _released = value; }
        }

        public bool TimedOut
        {
            get { return _timedOut; }
            set { _timedOut = value; }
        }

        public int? PassFlag
        {
            get { return _passFlag; }
            set { _passFlag = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public static CarPassResult Timeout()
        {
            return new CarPassResult
            {
                TimedOut = true,
                Message = "等待 PassFlag 结果通知超时"
            };
        }

        /// <summary>
        /// Released is true only for passFlag 1; 0, 2 or any other value give a result that is
        /// completed but not released, with the flag still stored.
        /// </summary>
        public static CarPassResult From(int passFlag, string message)
        {
            return new CarPassResult
            {
                Completed = true,
                PassFlag = passFlag,
                Released = passFlag == 1,
                Message = message
            };
        }
    }
}
