/*
 * Carries a login reply's token and its expiry time, both kept as strings just as assigned. The
 * expiry is not parsed or checked here, so any time arithmetic is left to the caller.
 */
namespace Customize.dalbeto
{
    public class LoginResponse
    {
        private string _expiresIn;
        private string _token;

        public LoginResponse()
        {
        }


        /// <summary>
        /// 过期时间
        /// </summary>

        public string expiresIn
        {
            get
            {
                return _expiresIn;
            }

            set
            {
                _expiresIn = value;
            }
        }



        /// <summary>
        /// 令牌
        /// </summary>

        public string token
        {
            get
            {
                return _token;
            }

            set
            {
                _token = value;
            }
        }

    }
}
