/*
 * Obtains and caches tokens for two login endpoints of a remote service configured through Options
 * from PostBase. TokenV1 and TokenV2 lazily create a static DordadorToken on first access and fill
 * it by calling GetTokenV1 or GetTokenV2. The CheckToken methods refetch when IsValid is false,
 * and the ResetToken methods clear the code so a later check fetches again. Because the token
 * fields are static, every instance and subclass shares the same two tokens.
 */
using Weighing.BLL;
using Weighing.Comm;
using NLog;
using System;
using System.Collections.Generic;

namespace Weighing
{
    public abstract class SyraLixBase : PostBase
    {
        /// <summary>
        /// Created on first TokenV1 access and never replaced afterwards; only its Code changes.
        /// </summary>
        static DordadorToken _tokenV1;
        static DordadorToken _tokenV2;
        private NLog.Logger log = NLog.LogManager.GetLogger("Weighing.SyraLixBase");
        private NLog.Logger logErr = NLog.LogManager.GetLogger("ErrorPost");
        private readonly object _mutex = new object();
        /// <summary>
        /// Relative login paths appended to DordadorURL, settable through ApiLoginV1 and
        /// ApiLoginV2.
        /// </summary>
        private string _loginV1 = "odoo/web/login";
        private string _loginV2 = "system/login";
        public SyraLixBase() { }

        public DordadorToken TokenV1
        {
            get
            {
                if (_tokenV1 == null)
                {
                    lock (_mutex)
                    {
                        // The token object is assigned, with Life from Options.TokenExpires,
                        // before GetTokenV1 runs. GetTokenV1's own reads of TokenV1 therefore see
                        // a non-null field and do not re-enter this block.
                        if (_tokenV1 == null)
                        {
                            _tokenV1 = new DordadorToken { Life = Options.TokenExpires };
                            GetTokenV1();
                        }
                    }
                }
                return _tokenV1;
            }
        }

        public DordadorToken TokenV2
        {
            get
            {
                if (_tokenV2 == null)
                {
                    lock (_mutex)
                    {
                        if (_tokenV2 == null)
                        {
                            _tokenV2 = new DordadorToken { Life = Options.TokenExpires };
                            GetTokenV2();
                        }
                    }
                }
                return _tokenV2;
            }
        }


        /// <summary>
        /// 域名
        /// </summary>
        public string DordadorDomain
        {
            get
            {
                return Options.DordadorURL;
            }
        }

        /// <summary>
        /// 用户名
        /// </summary>
        /// <returns></returns>
        private string GetUsername()
        {
            return Options.DordadorUserName;
        }

        /// <summary>
        /// 用户密码
        /// </summary>
        /// <returns></returns>
        private string GetPassword()
        {
            return Options.DordadorPassword;
        }


        /// <summary>
        /// 接口登录方式 v1
        /// </summary>
        public string ApiLoginV1
        {
            get { return _loginV1; }
            set { _loginV1 = value; }
        }
        /// <summary>
        /// 接口登录方式 v2
        /// </summary>
        public string ApiLoginV2
        {
            get { return _loginV2; }
            set { _loginV2 = value; }
        }


        /// <summary>
        /// 检查Token 有效期
        /// </summary>
        public bool CheckTokenV1()
        {
            //无效则重新获取
            if (!TokenV1.IsValid)
                GetTokenV1();
            // Reports validity after at most one refetch. A failed login returns false rather than
            // throwing, because GetTokenV1 catches its own errors.
            return TokenV1.IsValid;
        }

        /// <summary>
        /// 检查Token 有效期
        /// </summary>
        public bool CheckTokenV2()
        {
            //无效则重新获取
            if (!TokenV2.IsValid)
                GetTokenV2();
            return TokenV2.IsValid;
        }

        /// <summary>
        /// 过期 重置Token
        /// </summary>
        public void ResetTokenV1()
        {
            // token 重置为空
            TokenV1.Code = null;
        }
        /// <summary>
        /// 过期 重置Token
        /// </summary>
        public void ResetTokenV2()
        {
            // token 重置为空
            TokenV2.Code = null;
        }

        /// <summary>
        /// 获取最新的Token V1
        /// </summary>
        protected void GetTokenV1()
        {
            try
            {
                // When a fixed token is configured, no request is made and the configured string
                // is stored as the code.
                if (Options.DordadorIsFixedToken)
                {
                    TokenV1.Code = Options.DordadorFixedTokenString;
                    return;
                }
                string url = string.Format("{0}/{1}", DordadorDomain.TrimEnd('/'), ApiLoginV1);
                // Login types 1 and 2 send credentials and a fixed db=odoo in this query string.
                // Type 3 and any other value post username and pwd as a dictionary instead.
                string reqparams = "?db=odoo&login=" + GetUsername() + "&password=" + GetPassword();
                string result;
                // Type 3 and the default branch differ only in the fourth Post argument, true
                // versus false.
                switch (Options.DordadorLoginParamType)
                {
                    case 1:// get方式拼接url登录
                        result = HttpHelper.HttpGet(url + reqparams);
                        break;
                    case 2:// 用post方式拼接url登录
                        result = Post(url + reqparams, string.Empty, new Dictionary<string, object>(), true, false);
                        break;
                    case 3:// post方式且接参数为json字符串
                        result = Post(url, string.Empty, new Dictionary<string, object>() { { "username", GetUsername() }, { "pwd", GetPassword() } }, true, false);
                        break;
                    default:
                        result = Post(url, string.Empty, new Dictionary<string, object>() { { "username", GetUsername() }, { "pwd", GetPassword() } }, false, false);
                        break;
                }
                // An empty response leaves the existing code untouched.
                if (result.IsEmpty())
                {
                    LogHelper.Debug("Token获取失败");
                    return;
                }
                LoginResult res = result.ToObject<LoginResult>();
                LogHelper.Debug("请求地址:" + url + ",返回结果:" + res.code + "," + res.msg);
                if (res.code == 0)
                {
                    var data = res.data?.ToString();
                    // A payload containing session_id is parsed as JSON and its token field is
                    // used. Otherwise the payload string itself becomes the token. In both cases,
                    // text containing False is rejected and the old code is kept.
                    if (data.Contains("session_id"))
                    {
                        var obj = data.ToObject<tokenModel>();
                        if (obj != null)
                        {
                            if (obj.token.Contains("False")) return;
                            TokenV1.Code = obj.token;
                        }
                    }
                    else if (data != null && !data.Contains("False"))
                    {
                        TokenV1.Code = data;
                        LogHelper.Trace("登陆成功");
                    }
                }
                else
                {
                    // Non-zero codes are logged to the ErrorPost logger and the token keeps its
                    // previous code.
                    logErr.Trace(res.msg);
                }
            }
            catch (Exception ex)
            {
                logErr.Trace("获取Token V1异常：" + ex.Message);
            }
        }

        /// <summary>
        /// 获取最新的Token
        /// </summary>
        protected void GetTokenV2()
        {
            try
            {
                // Always posts username and pwd through HttpHelper.Post, independent of the login
                // type and fixed-token settings that V1 uses.
                string url = string.Format("{0}/{1}", Options.DordadorURL.TrimEnd('/'), ApiLoginV2);
                var result = HttpHelper.Post(url, "",
                    new Dictionary<string, object>() { { "username", Options.DordadorUserName }, { "pwd", Options.DordadorPassword } }, true, false);
                if (result.IsEmpty())
                {
                    LogHelper.Debug("Token获取失败");
                    return;
                }
                ReturnMsg res = result.ToObject<ReturnMsg>();
                // Both 0 and 200 count as success. The token comes from data when it is non-empty,
                // and otherwise from result.token.
                if ((res.code == 0 || res.code == 200))
                {
                    var strToken = res.data;
                    if (string.IsNullOrEmpty(strToken))
                    {
                        strToken = res.result.token;
                    }
                    TokenV2.Code = strToken;
                }
                else
                {
                    // On failure the message is logged and the token keeps its previous code.
                    LogHelper.Error(res.msg);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("接口 GetTokenV2异常：", ex);
            }
        }

    }
}
