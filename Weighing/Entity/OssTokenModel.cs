/*
 * Holds temporary access credentials and their expiration as plain settable properties.
 */
using System;

namespace Weighing.Entity
{
    public class OssTokenModel
    {
        public string accessKeyId { get; set; }
        public string accessKeySecret { get; set; }
        public string securityToken { get; set; }
        public DateTime expiration { get; set; }
    }
}
