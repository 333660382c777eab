namespace Customize.MelsaVia
{
    /// <summary>
    /// Plain mutable holder: every field is a string, so weights and time are never parsed or
    /// checked here, and nothing ties netWeight to grossWeight minus tareWeight.
    /// </summary>
    public class WeightInformation
    {
        /// <summary>
        /// All fields start as null; callers must set each one they read.
        /// </summary>
        string orderNum1; // 单号
        string tareWeight1; // 皮重
        string grossWeight1; // 毛重
        string netWeight1; // 净重
        string front1; // 号牌前
        string behind1; // 号牌后
        string time1; // 时间

        /// <summary>
        /// Empty constructor keeps the class creatable without arguments, e.g. by object
        /// initialisers.
        /// </summary>
        public WeightInformation() { }

        /// <summary>
        /// 单号
        /// </summary>
        public string orderNum { get => orderNum1; set => orderNum1 = value; }

        /// <summary>
        /// 皮重
        /// </summary>
        public string tareWeight { get => tareWeight1; set => tareWeight1 = value; }

        /// <summary>
        /// 毛重
        /// </summary>
        public string grossWeight { get => grossWeight1; set => grossWeight1 = value; }

        /// <summary>
        /// 净重
        /// </summary>
        public string netWeight { get => netWeight1; set => netWeight1 = value; }

        /// <summary>
        /// 号牌前
        /// </summary>
        public string front { get => front1; set => front1 = value; }

        /// <summary>
        /// 号牌后
        /// </summary>
        public string behind { get => behind1; set => behind1 = value; }

        /// <summary>
        /// 时间
        /// </summary>
        public string time { get => time1; set => time1 = value; }
    }
}
