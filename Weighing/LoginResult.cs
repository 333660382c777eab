/*
 * Holds the login response that SyraLixBase.GetTokenV1 deserializes: a numeric code, a message and
 * an untyped data payload.
 */
namespace Weighing
{
    public class LoginResult
    {
        private object _data;
        /// <summary>
        /// Starts at -1 so that a response without a code field is not read as success, since
        /// callers treat 0 as success.
        /// </summary>
        private int _code = -1;
        private string _msg = string.Empty;

        public LoginResult() { }
        /// <summary>
        /// 数据
        /// </summary>
        public object data
        {
            get
            {
                return _data;
            }

            set
            {
                _data = value;
            }
        }

        /// <summary>
        /// 消息码 0成功
        /// </summary>
        public int code
        {
            get
            {
                return _code;
            }

            set
            {
                _code = value;
            }
        }

        /// <summary>
        /// 请求结果
        /// </summary>
        public string msg
        {
            get
            {
                return _msg;
            }

            set
            {
                _msg = value;
            }
        }
    }
}
