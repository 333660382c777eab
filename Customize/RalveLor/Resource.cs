namespace Customize.RalveLor
{
    /// <summary>
    /// RalveLor 的文本与订单字段键. The resource file (.resx) was not shipped, so these are new
    /// literals: OrderInfo keys are the resource names themselves, except the job and node ids, which go to
    /// memo16 and memo9 where the weight upload reads them; messages are written anew.
    /// </summary>
    internal static class Resource
    {
        // OrderInfo / 磅单字段键
        public const string OrderId = "OrderId";
        public const string OrderJson = "OrderJson";
        public const string ProviderName = "ProviderName";
        public const string ReceiverName = "ReceiverName";
        public const string GoodsName = "GoodsName";
        public const string GoodsId = "GoodsId";
        public const string GoodsAlias = "GoodsAlias";
        public const string GoodsDesc = "GoodsDesc";
        public const string OrderWeight = "OrderWeight";
        public const string CardId = "CardId";
        public const string DesignatedWay = "DesignatedWay";
        public const string Field12 = "Field12";
        public const string Field14 = "Field14";
        public const string Field16 = "Field16";
        public const string 原单标识 = "原单标识";
        public const string 订单号 = "memo9>订单号";
        public const string 料槽编号 = "料槽编号";
        public const string 采购单Id = "memo16>采购单Id";

        // 流程状态
        public const string 卡磅 = "卡磅";
        public const string AutoWeighing = "自动称重";

        // 提示
        public const string Separator = "，";
        public const string 采购订单入厂 = "采购订单入厂";
        public const string 采购订单出厂 = "采购订单出厂";
        public const string NotHaveCardPlateInfo = "未查询到磁卡对应的车辆信息";
        public const string PleaseBringCard = "，请带卡过磅";
        public const string Wait10Second = "，请等待10秒后重试";
        public const string CallCrossEvenError = "调用过磅作业接口出错：";
        public const string Remind_TransportConditions = "，请确认运输条件";
        public const string 识别到磁卡未经验证的磁卡 = "识别到未经验证的磁卡，";
        public const string 磁卡Id = "磁卡Id：";
        public const string NoPlateInfo = "无车牌信息";
        public const string Remind_BringCardCloseCarWindow = "请带好磁卡，关闭车窗";
        public const string orderIdCenstNull = "订单号不能为空";
        public const string PlzKeepLicensePlateWindowClosed = "请保持车窗关闭";
    }
}
