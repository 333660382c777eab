using System;

namespace Customize.SYTARIX
{
    /// <summary>
    /// A cached code is still usable only until ExpireTime; check that before reuse.
    /// </summary>
    public class ElratroToken
    {        
        /// <summary>
        /// 三方目的地验证码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 失效时间
        /// </summary>
        public DateTime ExpireTime { get; set; }    
    }
}
