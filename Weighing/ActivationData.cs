/*
 * Plain data holders for an activation reply: ActivationData carries a success flag, an optional
 * numeric code, a message and a nested ActivationResult, and the values are stored as given with
 * no validation or conversion.
 */
namespace Weighing
{
    /// <summary>
    /// Each public property reads and writes its private backing field directly, so the properties
    /// are the only way the fields change.
    /// </summary>
    public class ActivationData
    {
        private bool _success;
        /// <summary>
        /// Nullable, so an absent code stays distinct from zero.
        /// </summary>
        private int? _code;
        private string _message;
        private ActivationResult _result;

        public bool success { get => _success; set => _success = value; }
        public int? code { get => _code; set => _code = value; }
        public string message { get => _message; set => _message = value; }
        public ActivationResult result { get => _result; set => _result = value; }
        /// <summary>Local status of the request ("500" when it failed with an exception).</summary>
        public string flag { get; set; }
    }
    public class ActivationResult
    {
        /// <summary>
        /// Every result field, the activation time included, is kept as a string; nothing here
        /// parses it into a date.
        /// </summary>
        private string _activatedState;
        private string _activationCode;
        private string _deviceSerialNumber;
        private string _activationTime;
        private string _activationUser;
        private string _machineCode;

        public string activatedState { get => _activatedState; set => _activatedState = value; }
        public string activationCode { get => _activationCode; set => _activationCode = value; }
        public string deviceSerialNumber { get => _deviceSerialNumber; set => _deviceSerialNumber = value; }
        public string activationTime { get => _activationTime; set => _activationTime = value; }
        public string activationUser { get => _activationUser; set => _activationUser = value; }
        /// <summary>
        /// 机器码
        /// </summary>
        public string machineCode { get => _machineCode; set => _machineCode = value; }
    }
}
