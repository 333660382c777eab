namespace Customize.BraneRen
{
    /// <summary>
    /// MES物料重量数据传输对象
    /// 用于与MES系统进行物料重量数据交换
    /// </summary>
    public class MesWeightDto
    {
        /// <summary>
        /// 工位ID
        /// </summary>
        public string stationId { get; set; }
        
        /// <summary>
        /// 类型
        /// </summary>
        public string type { get; set; }
        
        /// <summary>
        /// 物料凭证编号
        /// </summary>
        public string docNumber { get; set; }
        
        /// <summary>
        /// 物料凭证行项目号
        /// </summary>
        public string docLineNumber { get; set; }
        
        /// <summary>
        /// 物料编码
        /// </summary>
        public string materialCode { get; set; }
        
        /// <summary>
        /// 条码编号（计量条码号）
        /// </summary>
        public string barcodeNumber { get; set; }
        
        /// <summary>
        /// 车牌号
        /// </summary>
        public string car_number { get; set; }
        
        /// <summary>
        /// 净重
        /// </summary>
        public decimal net_weight { get; set; }
        
        /// <summary>
        /// 单位
        /// </summary>
        public string unit1 { get; set; }
        
        /// <summary>
        /// 上次称重时间
        /// </summary>
        public string first_weighing_time { get; set; }
        
        /// <summary>
        /// 本次称重时间
        /// </summary>
        public string second_weighing_time { get; set; }
        
        /// <summary>
        /// 称重时间
        /// </summary>
        public string weighing_time { get; set; }
        
        /// <summary>
        /// 更新人
        /// </summary>
        public string update_user { get; set; }
        
        /// <summary>
        /// 更新时间
        /// </summary>
        public string update_time { get; set; }
        
        /// <summary>
        /// 备注
        /// </summary>
        public string remarks { get; set; }
        
        /// <summary>
        /// 备注1
        /// </summary>
        public string memo1 { get; set; }
        
        /// <summary>
        /// 备注2
        /// </summary>
        public string memo2 { get; set; }
        
        /// <summary>
        /// 备注3
        /// </summary>
        public string memo3 { get; set; }
        
        /// <summary>
        /// 备注4
        /// </summary>
        public string memo4 { get; set; }
        
        /// <summary>
        /// 备注5
        /// </summary>
        public string memo5 { get; set; }
        
        /// <summary>
        /// 备注6
        /// </summary>
        public string memo6 { get; set; }
        
        /// <summary>
        /// 备注7
        /// </summary>
        public string memo7 { get; set; }
        
        /// <summary>
        /// 备注8
        /// </summary>
        public string memo8 { get; set; }
        
        /// <summary>
        /// 备注9
        /// </summary>
        public string memo9 { get; set; }
        
        /// <summary>
        /// 备注10
        /// </summary>
        public string memo10 { get; set; }
        
        /// <summary>
        /// 备注11
        /// </summary>
        public string memo11 { get; set; }
        
        /// <summary>
        /// 备注12
        /// </summary>
        public string memo12 { get; set; }
        
        /// <summary>
        /// 备注13
        /// </summary>
        public string memo13 { get; set; }
        
        /// <summary>
        /// 备注14
        /// </summary>
        public string memo14 { get; set; }
        
        /// <summary>
        /// 备注15
        /// </summary>
        public string memo15 { get; set; }
        
        /// <summary>
        /// 备注16
        /// </summary>
        public string memo16 { get; set; }
        
        /// <summary>
        /// 备注17
        /// </summary>
        public string memo17 { get; set; }
        
        /// <summary>
        /// 备注18
        /// </summary>
        public string memo18 { get; set; }
        
        /// <summary>
        /// 备注19
        /// </summary>
        public string memo19 { get; set; }
        
        /// <summary>
        /// 备注20
        /// </summary>
        public string memo20 { get; set; }
        
        /// <summary>
        /// 备注21
        /// </summary>
        public string memo21 { get; set; }
    }
}
