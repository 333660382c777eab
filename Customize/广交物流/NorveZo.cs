using Weighing;

namespace Customize.广交物流
{
    /// <summary>
    /// 广交物流 定制 (NorveZo): the class itself was lost and only its settings form (FormSetting)
    /// remains, so it carries the settings that form edits and no key.
    /// </summary>
    public class NorveZo : Customizer
    {
        public static readonly NorveZo Instance = new NorveZo();

        private NorveZo()
        {
        }

        /// <summary>
        /// 接口地址
        /// </summary>
        [Option("NorveZoApiDomain")]
        public string ApiDomain { get; set; } = string.Empty;

        /// <summary>
        /// 接口用户
        /// </summary>
        [Option("NorveZoApiUser")]
        public string ApiUser { get; set; } = string.Empty;

        /// <summary>
        /// 接口密码
        /// </summary>
        [Option("NorveZoApiPassword")]
        public string ApiPassword { get; set; } = string.Empty;

        /// <summary>
        /// 上传称重数据
        /// </summary>
        [Option("NorveZoIsUploadWeight")]
        public bool IsUploadWeight { get; set; }

        /// <summary>
        /// 下载车辆计划
        /// </summary>
        [Option("NorveZoIsUploadCarPlan")]
        public bool IsUploadCarPlan { get; set; }
    }
}
