/*
 * Holds a code together with the local time it was last set and a lifetime in seconds. Assigning
 * Code stamps that time, and IsValid requires a non-blank code whose issue time plus lifetime is
 * still ahead of now.
 */
using System;

namespace Weighing.BLL
{
    public class DordadorToken
    {
        private string code;
        private DateTime issued;
        private int life = 3600;
        public DordadorToken() { }
        public string Code
        {
            get { return code; }
            set
            {
                code = value;
                SetIssued(DateTime.Now);
            }
        }
        public int Life { get => life; set => life = value; }
        public DateTime Issued => issued;
        private void SetIssued(DateTime issued) => this.issued = issued;
        public bool IsValid
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Code))
                {
                    return false;
                }
                // With the default life of 3600 seconds, a code assigned at 10:00:00 reports valid
                // until just before 11:00:00.
                return Issued.AddSeconds(Life) > DateTime.Now;
            }
        }
        public override string ToString()
        {
            return Code?.ToString();
        }
    }
}
