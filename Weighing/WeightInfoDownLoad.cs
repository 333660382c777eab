using System.Collections.Generic;

namespace Weighing
{
    /// <summary>
    /// 下载称重记录
    /// </summary>
    public class WeightInfoDownLoad
    {
        /// <summary>
        /// 状态码
        /// </summary>
        public int code { get; set; }

        /// <summary>
        /// 数据集合
        /// </summary>
        public List<WeightInfoModel> data { get; set; }
        /// <summary>
        /// 返回文本内容
        /// </summary>
        public string msg { get; set; }
    }
}
