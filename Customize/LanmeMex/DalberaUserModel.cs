/*
 * Plain holder for the login user name and password. LanmeMex.GetToken fills it from its ApiUser
 * and ApiPassword options and serializes it as the token request body. There is no validation, so
 * blank values are sent unchanged.
 */
using Newtonsoft.Json;

namespace Customize.LanmeMex
{
    public class DalberaUserModel
    {
        /// <summary>
        /// 登录工厂用户名
        /// </summary>
        private string _mlsUser;
        /// <summary>
        /// 登录工厂密码
        /// </summary>
        private string _mlsPwd;

        public DalberaUserModel() { }
        /// <summary>
        /// 登录工厂用户名
        /// </summary>
        public string mlsUser
        {
            get=>_mlsUser;
            set=>_mlsUser=value;    
        }

        /// <summary>
        /// 登录工厂密码
        /// </summary>
        public string mlsPwd
        {
            get=> _mlsPwd;
            set=>_mlsPwd=value;
        }
    }
}
