namespace Customize.alnefen
{
    /// <summary>
    /// One material line of a Delivery. serialNumberSubtable is an object here but a string on
    /// DeliveryEntity, so any value moved between them needs converting. This type also has
    /// licensePlate and lacks the order-level fields; each DeliveryEntity row holds one such line's
    /// material fields beside the order fields.
    /// </summary>
    public class DemandOrder
    {
        /// <summary>
        /// 物料编码
        /// </summary>
        public string materialCode { get; set; }
        /// <summary>
        /// 物料名称
        /// </summary>
        public string materialName { get; set; }
        /// <summary>
        /// 规格
        /// </summary>
        public string specification { get; set; }
        /// <summary>
        /// 型号
        /// </summary>
        public string model { get; set; }
        /// <summary>
        /// 主单位
        /// </summary>
        public string mainUnit { get; set; }
        /// <summary>
        /// 订单数量
        /// </summary>
        public decimal orderQuantity { get; set; }
        /// <summary>
        /// 物料种类
        /// </summary>
        public string materialSort { get; set; }
        /// <summary>
        /// 辅助单位
        /// </summary>
        public string auxiliaryUnit { get; set; }
        /// <summary>
        /// 批号
        /// </summary>
        public string batchNumber { get; set; }
        /// <summary>
        /// 订单总件数
        /// </summary>
        public decimal ordersTotalNumber { get; set; }
        /// <summary>
        /// 物料序列号
        /// </summary>
        public object serialNumberSubtable { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public string weight { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string licensePlate { get; set; }
        /// <summary>
        /// 辅助单位数量
        /// </summary>
        public string auxiliaryUnitQuantity { get; set; }
    }
}
