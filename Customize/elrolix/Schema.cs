using Weighing;

namespace Customize.elrolix
{
    /// <summary>
    /// 接口返回值
    /// </summary>
    public class Response
    {
        /// <summary>
        /// 返回值编码
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 接口返回值提示信息
        /// </summary>
        public string message { get; set; }

    }

    /// <summary>
    /// 鉴权接口返回值
    /// </summary>
    public class TokenResp
    {
        //msg	string	接口返回值提示信息
        public string msg { get; set; }

        //expires	int	令牌过期剩余时间，单位 秒
        public int expires { get; set; }
        //code	int	返回值
        public int code { get; set; }
        //token	string	由字母、数字组成的字符串
        public string token { get; set; }
    }
}
