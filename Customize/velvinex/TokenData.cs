/*
 * Holds an access token and its lifetime, both as strings. expires_in is not parsed into a number,
 * so a value such as "7200" has to be converted by the caller before any time arithmetic.
 */
namespace Customize.velvinex
{
    public class TokenData
    {
        private string _access_token;
        private string _expires_in;

        public TokenData()
        {
        }


        /// <summary>
        /// token
        /// </summary>

        public string access_token
        {
            get
            {
                return _access_token;
            }

            set
            {
                _access_token = value;
            }
        }


        /// <summary>
        /// Token有效时间
        /// </summary>

        public string expires_in
        {
            get
            {
                return _expires_in;
            }

            set
            {
                _expires_in = value;
            }
        }
    }
}
