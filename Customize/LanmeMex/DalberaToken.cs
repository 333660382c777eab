/*
 * Holds an access code with a one-hour lifetime. Assigning a different code restarts the hour.
 * IsValid is true only while the code is non-blank and the current time is before ExpireTime.
 */
using Newtonsoft.Json;
using System;

namespace Customize.LanmeMex
{
    /// <summary>
    /// token类
    /// </summary>
    public class DalberaToken
    {
        public DalberaToken() { }

        private string token;
        /// <summary>
        /// The first hour counts from construction, but the first non-null code assigned differs
        /// from the initial null and restarts the hour.
        /// </summary>
        private DateTime expireTime = DateTime.Now.AddSeconds(3600);

        /// <summary>
        /// 代码
        /// </summary>
        public string Code
        {
            get { return token; }
            set
            {
                // Only a changed value restarts the clock. A code set at 10:00 and assigned again
                // unchanged at 10:30 still expires at 11:00.
                if (value != token)
                {
                    ExpireTime = DateTime.Now.AddSeconds(3600);
                }
                token = value;
            }
        }

        /// <summary>
        /// 过期时间
        /// </summary>
        public DateTime ExpireTime
        {
            get { return expireTime; }
            private set { expireTime = value; }
        }

        /// <summary>
        /// 是否有效
        /// </summary>
        [JsonIgnore]
        public bool IsValid => !string.IsNullOrWhiteSpace(token) && DateTime.Now < ExpireTime;
    }
}
