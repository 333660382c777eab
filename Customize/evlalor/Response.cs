/*
 * Reply body for both the registration and weighing calls. Callers treat code 0 as success, and
 * ToString formats the code, message and server time for log lines.
 */
namespace Customize.evlalor
{
    public class Response
    {
        /// <summary>
        /// 返回状态代码：0：成功；-1：失败；
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 返回消息提示
        /// </summary>
        public string msg { get; set; }

        /// <summary>
        /// 当前服务器时间
        /// </summary>
        public string serverdatetime { get; set; }

        public override string ToString()
        {
            return $"请求返回:状态码【{code}】，返回消息【{msg}】，服务器时间【{serverdatetime}】";
        }
    }
}
