namespace Alvimex.AWS
{
    /// <summary>
    /// Config related to access to S3
    /// </summary>
    public class S3Option
    {
        /// <summary>
        /// 提供服务的URL
        /// </summary>
        public string ServiceURL { get; set; }
        /// <summary>
        /// 提供服务的帐号
        /// </summary>
        public string AccessKey { get; set; }
        /// <summary>
        /// 提供服务的密码
        /// </summary>
        public string SecretKey { get; set; }
        /// <summary>
        /// 使用签名版本
        /// </summary>
        public string SignatureVersion { get; set; } = "v4";
        /// <summary>
        /// 强制路径样式
        /// </summary>
        public bool ForcePathStyle { get; set; } = true;
    }
}
