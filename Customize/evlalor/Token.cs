/*
 * Cached platform token. Each assignment to Code restarts the expiry at 23 hours from now, even
 * when the value is null, and IsValid requires a non-blank code before that time.
 */
using System;

namespace Customize.evlalor
{
    public class Token
    {
        string code;

        public string Code
        {
            get { return this.code; }
            set
            {
                this.code = value;
                ExpireTime = DateTime.Now.AddHours(23);
            }
        }

        public DateTime ExpireTime { get; set; } = DateTime.Now.AddHours(23);

        public bool IsValid
        {
            get
            {
                return !string.IsNullOrWhiteSpace(code) && DateTime.Now < ExpireTime;
            }
        }
    }
}
