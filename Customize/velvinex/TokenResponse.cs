/*
 * Token reply whose code is a string, unlike the int Code in the dalbeto replies. Its token
 * details sit in a typed TokenData object under data.
 */
namespace Customize.velvinex
{
    public class TokenResponse
    {
        /// <summary>
        /// Being a string, code defaults to null rather than "0", so a reply that was never filled
        /// in does not compare equal to the success value.
        /// </summary>
        private string _code;
        private string _msg;
        private TokenData _data;

        public TokenResponse()
        {
        }


        /// <summary>
        /// 0成功
        /// </summary>

        public string code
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
        /// 参考code定义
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


        /// <summary>
        /// token 信息
        /// </summary>

        public TokenData data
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
    }
}
