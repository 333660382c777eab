namespace Customize
{
    /// <summary>
    /// 称重参数（主秤）: Oscillation1 is the weight change (kg) of meter 1 below which a new stable
    /// weight counts as the same load (WeightStableAPI posts only bigger changes).
    /// </summary>
    public class WeighParams
    {
        public static WeighParams MainParams { get; } = new WeighParams();

        /// <summary>
        /// 仪表1波动范围(kg)
        /// </summary>
        public double Oscillation1 { get; set; } = 20;
    }
}
