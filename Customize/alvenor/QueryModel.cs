using System;

using Newtonsoft.Json;

namespace Customize.alvenor
{
    /// <summary>
    /// 查询模型
    /// </summary>
    public class QueryModel : Weighing.Entity.order_infoEntity
    {
        public QueryModel()
        { }

        /// <summary>
        /// 过磅开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// 过磅结束时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 文本状态
        /// </summary>
        public string StatusText { get; set; }
    }
}
