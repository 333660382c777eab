/*
 * Carries a numeric code and a text message as get/set properties over private fields, which start
 * at zero and null.
 */
namespace Weighing.BLL
{

    public class Response
    {
        public Response()
        {
        }

        private int _code;

        private string _message;

        /// <summary>
        /// 获取或设置消息代码
        /// </summary>
        public int code
        {
            get { return _code; }
            set { _code = value; }
        }

        /// <summary>
        /// 消息对象
        /// </summary>
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }
    }

}
