namespace Weighing
{
    /// <summary>
    /// 数据模型
    /// </summary>
    public class ZZDataModel
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ZZDataModel() { }

        /// <summary>
        /// 主键
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 流水号
        /// </summary>
        public string serialNumber { get; set; }

        /// <summary>
        /// 称重站ID
        /// </summary>
        public string stationId { get; set; }

        /// <summary>
        /// 称重站名称
        /// </summary>
        public string stationName { get; set; }

        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNumber { get; set; }

        /// <summary>
        /// VIN号
        /// </summary>
        public string vinNumber { get; set; }

        /// <summary>
        /// 过磅类型
        /// </summary>
        public string poundType { get; set; }

        /// <summary>
        /// 发货人
        /// </summary>
        public string consigner { get; set; }

        /// <summary>
        /// 收货人
        /// </summary>
        public string consignee { get; set; }

        /// <summary>
        /// 货物品种
        /// </summary>
        public string variety { get; set; }

        /// <summary>
        /// 货物规格
        /// </summary>
        public string specification { get; set; }

        /// <summary>
        /// 毛重
        /// </summary>
        public double grossWeight { get; set; }

        /// <summary>
        /// 皮重
        /// </summary>
        public double tareWeight { get; set; }

        /// <summary>
        /// 净重
        /// </summary>
        public double netWeight { get; set; }

        /// <summary>
        /// 销售价格
        /// </summary>
        public double price { get; set; }

        /// <summary>
        /// 货物金额
        /// </summary>
        public double money { get; set; }

        /// <summary>
        /// 毛重操作人
        /// </summary>
        public string grossWeighman { get; set; }

        /// <summary>
        /// 皮重操作人
        /// </summary>
        public string tareWeighman { get; set; }

        /// <summary>
        /// 毛重过磅室
        /// </summary>
        public string grossPoundNumber { get; set; }

        /// <summary>
        /// 皮重过磅室
        /// </summary>
        public string tarePoundNumber { get; set; }

        /// <summary>
        /// 毛重过磅时间
        /// </summary>
        public string grossWeightTime { get; set; }

        /// <summary>
        /// 皮重过磅时间
        /// </summary>
        public string tareWeightTime { get; set; }

        /// <summary>
        /// 首次过磅时间
        /// </summary>
        public string firstWeighingTime { get; set; }

        /// <summary>
        /// 二次过磅时间
        /// </summary>
        public string secondWeighingTime { get; set; }

        /// <summary>
        /// 冗余字段：（已弃用）
        /// </summary>
        public string weighingTime { get; set; }

        /// <summary>
        /// 最后更新人
        /// </summary>
        public string updateUser { get; set; }

        /// <summary>
        /// 最后更新时间
        /// </summary>
        public string updateTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string remarks { get; set; }

        /// <summary>
        /// 数据状态：0、无效数据（已作废）;1、正常数据
        /// </summary>
        public string dataStatus { get; set; }

        /// <summary>
        /// 类型标志：1、过磅型；2、核销型；3、污泥类
        /// </summary>
        public string weighingType { get; set; }

        /// <summary>
        /// 是否已上传：0、未上传（压磅软件上传到数据库然后本系统上传到我们的数据库说明已上传，用0区分）；1、已上传。（本系统的上传，0表示往我们的库上传失败）
        /// </summary>
        public int uploadKdState { get; set; }

        /// <summary>
        /// 上传时间
        /// </summary>
        public string uploadTime { get; set; }

        /// <summary>
        /// 重量单位
        /// </summary>
        public string unit1 { get; set; }

        /// <summary>
        /// 条码编号
        /// </summary>
        public string orderSerial { get; set; }

        /// <summary>
        /// 第三车序号
        /// </summary>
        public string carSerial { get; set; }

        /// <summary>
        /// 单据金额
        /// </summary>
        public string currentAmount { get; set; }

        /// <summary>
        /// 实际重量
        /// </summary>
        public double actualWeight { get; set; }

        /// <summary>
        /// 扣除重量
        /// </summary>
        public double deductionWeight { get; set; }

        /// <summary>
        /// 车辆称重视频
        /// </summary>
        public string weightVideo { get; set; }

        /// <summary>
        /// 车辆后视频截图
        /// </summary> 
        public string rearPic { get; set; }

        /// <summary>
        /// 车辆前视频截图
        /// </summary>
        public string frontPic { get; set; }

        /// <summary>
        /// 称重物料全景图
        /// </summary>
        public string panoramicPic { get; set; }

        /// <summary>
        /// 车牌截图
        /// </summary>
        public string carCodePic { get; set; }
    }
}
