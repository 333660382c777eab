namespace Customize.evlalor
{
    /// <summary>
    /// Code -2 means the token has expired, but the uploader does not check for it and keeps using
    /// its cached token until the 23 hours are up.
    /// </summary>
    public class TokenResponse
    {
        /// <summary>
        /// 返回状态代码：0：成功；-1：失败；-2：token失效需重新获取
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
        /// <summary>
        /// token令牌
        /// </summary>
        public string data { get; set; }
    }
}
