using Weighing;

namespace Customize.QuaroVo
{
    /// <summary>
    /// QuaroVo 定制: the class itself was lost and only its settings form remains, so it carries
    /// the settings that form edits and no key (it cannot be chosen as the customizer).
    /// </summary>
    public class QuaroVo : Customizer
    {
        public static readonly QuaroVo Instance = new QuaroVo();

        private QuaroVo()
        {
        }

        /// <summary>
        /// 接口地址
        /// </summary>
        [Option("QuaroVoApiDomain")]
        public string ApiDomain { get; set; } = string.Empty;

        /// <summary>
        /// 查询接口
        /// </summary>
        [Option("QuaroVoApiSearch")]
        public string ApiSearch { get; set; } = string.Empty;

        /// <summary>
        /// 新增接口
        /// </summary>
        [Option("QuaroVoApiAdd")]
        public string ApiAdd { get; set; } = string.Empty;
    }
}
