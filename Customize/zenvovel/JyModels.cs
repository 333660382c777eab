namespace Customize.zenvovel
{
    /// <summary>
    /// 建友 ERP 车辆档案（GetVehicle 的返回项）
    /// </summary>
    public class VehicleInfo
    {
        /// <summary>
        /// 车辆ID
        /// </summary>
        public string vehicleid { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string plate { get; set; }
        /// <summary>
        /// 上一单方量
        /// </summary>
        public string old_yield_num { get; set; }
        /// <summary>
        /// 容重
        /// </summary>
        public string rz { get; set; }
        /// <summary>
        /// 上一单发货单号
        /// </summary>
        public string old_yieldid { get; set; }
        /// <summary>
        /// 上一单发货时间
        /// </summary>
        public string old_yield_time { get; set; }
    }

    /// <summary>
    /// 建友 ERP 发货单（GetYield 的返回项）
    /// </summary>
    public class YieldInfo
    {
        /// <summary>
        /// 方量
        /// </summary>
        public string num_bulk { get; set; }
        /// <summary>
        /// 发货单号
        /// </summary>
        public string yieldid { get; set; }
        /// <summary>
        /// 任务单号
        /// </summary>
        public string arrangeid { get; set; }
        /// <summary>
        /// 浇筑部位
        /// </summary>
        public string part { get; set; }
        /// <summary>
        /// 砂浆方量
        /// </summary>
        public string num_f_sd { get; set; }
        /// <summary>
        /// 重量
        /// </summary>
        public string weight { get; set; }
        /// <summary>
        /// 工程名称
        /// </summary>
        public string engineering { get; set; }
        /// <summary>
        /// 浇筑地点
        /// </summary>
        public string pouring_place { get; set; }
        /// <summary>
        /// 强度等级
        /// </summary>
        public string strength { get; set; }
        /// <summary>
        /// 坍落度
        /// </summary>
        public string tld { get; set; }
    }

    /// <summary>
    /// 车辆称重记录（SaveVehicleBang 的请求体）
    /// </summary>
    public class VehicleBang
    {
        public string recordid { get; set; }
        public string plate { get; set; }
        public string vehicleid { get; set; }
        public string part { get; set; }
        public string tare_kg_sd { get; set; }
        public string tare_kg { get; set; }
        public string tare_time { get; set; }
        public string gw_kg { get; set; }
        public string gw_time { get; set; }
        public string num_net { get; set; }
        public string num_bulk { get; set; }
        public string num_f_sd { get; set; }
        public string weight { get; set; }
        public string num_f { get; set; }
        public string deviation_tare { get; set; }
        public string deviation_weight { get; set; }
        public string deviation_num_f { get; set; }
        public string wcl_tare { get; set; }
        public string wcl_weight { get; set; }
        public string wcl_f { get; set; }
        public string bz { get; set; }
        public string inputman { get; set; }
        public string yieldid { get; set; }
        public string arrangeid { get; set; }
        public string old_yieldid { get; set; }
        public string old_yield_num { get; set; }
        public string old_yield_time { get; set; }
        public string rz { get; set; }
    }

    /// <summary>
    /// 二维码类型
    /// </summary>
    public enum WeighingQRType
    {
        车牌码 = 1
    }

    /// <summary>
    /// 称重二维码内容（JSON）
    /// </summary>
    public class WeighingQRCode
    {
        /// <summary>
        /// 二维码类型
        /// </summary>
        public WeighingQRType code_type { get; set; }
        /// <summary>
        /// 车牌号
        /// </summary>
        public string car_number { get; set; }
        /// <summary>
        /// 生成时间，Unix 毫秒
        /// </summary>
        public long time { get; set; }
    }

    /// <summary>
    /// 修正车牌请求（MQTT 发布）
    /// </summary>
    public class ModifyCarNumberModel
    {
        /// <summary>
        /// 车牌号
        /// </summary>
        public string carNumber { get; set; }
        /// <summary>
        /// 站点编号
        /// </summary>
        public string staionId { get; set; }
    }
}
