namespace Customize.BraneRen
{
    /// <summary>
    /// API库 单据对象
    /// </summary>
    public class MesDocLine
    {
        /// <summary>
        /// 行号
        /// </summary>
        public string docLineNumber { get; set; }

        /// <summary>
        /// 物料代码
        /// </summary>
        public string materialCode { get; set; }

        /// <summary>
        /// 物料名称
        /// </summary>
        public string materialName { get; set; }

        /// <summary>
        /// 单据号
        /// </summary>
        public string barcodeNumber { get; set; }

        /// <summary>
        /// 可扩展字段，本项目用它来做 发货地点标记
        /// 一般情况下：出库，粉料仓；入库，原料仓
        /// </summary>
        public string uom { get; set; }

        /// <summary>
        /// 过磅点
        /// </summary>
        public string memo1 { get; set; }
    }
}
