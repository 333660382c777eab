/*
 * Holds a common reply of token, success flag, message, numeric code, result and timestamp, each
 * property backed by a private field with no checks.
 */
namespace Weighing
{
    /// <summary>
    /// 统一返回数据模型
    /// </summary>
    public class DyResult
    {
        private string _token;
        public string token
        {
            get { return _token; }
            set { _token = value; }
        }
        private string _success;
        /// <summary>
        /// A string rather than a bool, so callers compare text, and it is null until set.
        /// </summary>
        public string success
        {
            get { return _success; }
            set { _success = value; }
        }
        private string _message;
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }
        private int _code;
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }
        private string _result;
        /// <summary>
        /// Also text, so any structured payload stays unparsed here.
        /// </summary>
        public string result
        {
            get { return _result; }
            set { _result = value; }
        }
        private string _timestamp;
        public string timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
    }
}
