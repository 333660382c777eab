/*
 * Carries a weight reading and its unit text as event data, both plain settable properties with no
 * validation.
 */
namespace Weighing
{
    using System;

    public class MeterWeightChangedArgs : EventArgs
    {
        private decimal mettler_Weight;
        private string mettler_Unit;

        public decimal Weight
        {
            get => this.mettler_Weight;
            set => this.mettler_Weight = value;
        }

        public string Unit
        {
            get => this.mettler_Unit;
            set => this.mettler_Unit = value;
        }
    }
}
