/*
 * ZensaTraModel stores nothing itself: its four last-sync times read and write the matching
 * properties of the shared SysOptions instance, so every ZensaTraModel sees the same values.
 * InWeightModel is a flat purchase ticket with text fields, double weights and amounts, and one
 * decimal.
 */
namespace Weighing.Pribera
{
    /// <summary>
    /// 中大（UploadZensaTra）同步的时间戳设置：供应商、物料、采购订单、发货任务各自的上次同步时间
    /// （SysOptions 的 ZD_* 选项）。
    /// </summary>
    public class ZensaTraModel
    {
        /// <summary>
        /// SysOptions.Instance is read once, when the model is created; later reads and writes go
        /// to that object.
        /// </summary>
        private readonly SysOptions options = SysOptions.Instance;
        public string ZD_Supplier_LastTime { get => options.ZD_Supplier_LastTime; set => options.ZD_Supplier_LastTime = value; }
        public string ZD_Material_LastTime { get => options.ZD_Material_LastTime; set => options.ZD_Material_LastTime = value; }
        public string ZD_Order_LastTime { get => options.ZD_Order_LastTime; set => options.ZD_Order_LastTime = value; }
        public string ZD_Task_LastTime { get => options.ZD_Task_LastTime; set => options.ZD_Task_LastTime = value; }
    }

    /// <summary>进厂（采购）磅单</summary>
    public class InWeightModel
    {
        public string pk_material { get; set; }
        public string mcode { get; set; }
        public string mname { get; set; }
        /// <summary>
        /// This is a string, so the code that fills it sets the date's format.
        /// </summary>
        public string weightdate { get; set; }
        public string pstationno { get; set; }
        public string pbillno { get; set; }
        public string unit { get; set; }
        /// <summary>
        /// This is the only decimal member; every other number here is double.
        /// </summary>
        public decimal deliveryno { get; set; }
        public string construteam { get; set; }
        public string mix { get; set; }
        public string waterweight { get; set; }
        /// <summary>
        /// These are doubles, so sums and prices carry binary rounding; for example, 0.1 + 0.2
        /// gives 0.30000000000000004.
        /// </summary>
        public double gweight { get; set; }
        public double sweight { get; set; }
        public double realweight { get; set; }
        public double pdifferent { get; set; }
        public double hsdj { get; set; }
        public double hsje { get; set; }
        public double sl { get; set; }
        public double wsdj { get; set; }
        public double wsje { get; set; }
        public string cjno { get; set; }
        public string vmemo { get; set; }
        public string supplier { get; set; }
        public string carnumber { get; set; }
        public string sendaddr { get; set; }
        public string recaddr { get; set; }
        public string sendorg { get; set; }
        public string recorg { get; set; }
        public string vdef18 { get; set; }
    }
}
