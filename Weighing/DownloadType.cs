namespace Weighing
{
    /// <summary>
    /// The download type.
    /// </summary>
    public enum DownloadType
    {
        /// <summary>
        /// The 心跳.
        /// </summary>
        Heartbeat,

        /// <summary>
        /// The 二维码.
        /// </summary>
        QrCode,

        /// <summary>
        /// The 订单.
        /// </summary>
        Order,

        /// <summary>
        /// The 车辆计划.
        /// </summary>
        CarPlan,
        
        /// <summary>
        /// The 发货单位.
        /// </summary>
        Consigner,

        /// <summary>
        /// The 收货单位.
        /// </summary>
        Consignee,

        /// <summary>
        /// The 收货扣量.
        /// </summary>
        ConsigneeDeduction,

        /// <summary>
        /// The 车牌识别结果.
        /// </summary>
        PlateResult,

        /// <summary>
        /// The 订单汇总.
        /// </summary>
        OrderSummary,

        /// <summary>
        /// The 客户物料价格.
        /// </summary>
        CustomerGoodsPrice,

        /// <summary>
        /// The 货主单位物料价格.
        /// </summary>
        ConsignerPrice,

        /// <summary>
        /// The 车辆编号任务.
        /// </summary>
        CarNumbers,

        /// <summary>
        /// The 客户余额.
        /// </summary>
        RechargeRecord,

        /// <summary>
        /// The 物料.
        /// </summary>
        Goods,

        /// <summary>
        /// The 规格.
        /// </summary>
        Spec,

        /// <summary>
        /// The order car num.
        /// </summary>
        OrderCarNum,

        /// <summary>
        ///  0合格1超载
        /// </summary>
        IsOverload,
        
        /// <summary>
        ///  检查信息
        /// </summary>
        CheckStatus,
        /// <summary>
        ///  身份信息
        /// </summary>
        DriverFace,
    }
}
