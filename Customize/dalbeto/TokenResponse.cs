/*
 * Reply to a token request, holding an integer code, a message and an untyped body. The body is
 * held as object, so callers must cast or convert it to reach any token data inside.
 */
namespace Customize.dalbeto
{
    public class TokenResponse
    {
        /// <summary>
        /// Defaults to 0, the value the Code summary calls success, so an instance whose Code was
        /// never set reads as successful.
        /// </summary>
        private int _Code;
        private string _message;
        private object _body;

        public TokenResponse()
        {
        }


        /// <summary>
        /// 状态码：0-成功
        /// </summary>

        public int Code
        {
            get
            {
                return _Code;
            }

            set
            {
                _Code = value;
            }
        }


        /// <summary>
        /// 响应信息
        /// </summary>

        public string message
        {
            get
            {
                return _message;
            }

            set
            {
                _message = value;
            }
        }


        /// <summary>
        /// 参数
        /// </summary>

        public object body
        {
            get
            {
                return _body;
            }

            set
            {
                _body = value;
            }
        }
    }
}
