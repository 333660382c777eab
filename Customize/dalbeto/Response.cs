/*
 * Generic reply made of an integer code and a message. Because Code is an int, a new Response
 * reads 0 until it is assigned, and message reads null.
 */
namespace Customize.dalbeto
{
    public class Response
    {
        private int _Code;
        private string _message;

        public Response()
        {
        }


        /// <summary>
        /// 响应码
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
    }
}
