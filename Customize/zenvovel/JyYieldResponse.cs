using System.Collections.Generic;

namespace Customize.zenvovel
{
    /// <summary>
    /// 开单信息返回
    /// </summary>
    public class JyYieldResponse
    {
        /// <summary>
        /// Does not create an empty list; data stays null until set.
        /// </summary>
        public JyYieldResponse() { }

        /// <summary>
        /// 开单信息
        /// </summary>
        public IEnumerable<YieldInfo> data { get; set; }
    }
}
