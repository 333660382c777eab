using System;

namespace Weighing
{
    /// <summary>
    /// Weight state of one weighbridge: current reading, stability and whether the vehicle went down,
    /// kept in a <see cref="StableWeightInfo"/>. A reading is stable when it has stayed the same for
    /// <see cref="StableSeconds"/> seconds and <see cref="StableMinTimes"/> readings (options StableTime and
    /// StableMinTimes). Above <see cref="GoUpWeight"/> a vehicle is on the bridge; below <see cref="GoDownWeight"/>
    /// it has left, which ends the cycle (options GoUpcondition/GoDowncondition).
    /// </summary>
    public class StableDetector
    {
        static readonly Random random = new Random();
        readonly object locker = new object();
        readonly StableWeightInfo info = new StableWeightInfo { IsGoDown = true };
        float lastWeight = float.NaN;
        DateTime sameSince;
        int sameCount;
        bool stableRaised;

        public int StableSeconds { get; set; } = 1;
        public int StableMinTimes { get; set; } = 3;
        public float GoUpWeight { get; set; } = 50;
        public float GoDownWeight { get; set; } = 50;
        public string Unit { get; set; } = "kg";

        /// <summary>Raised once per stable period, with the stable weight.</summary>
        public event EventHandler<float> Stable;

        /// <summary>Raised when the vehicle has gone down from the bridge.</summary>
        public event EventHandler GoneDown;

        public float CurrentWeight { get { lock (locker) { return info.CurrentWeight; } } }

        public bool IsStable { get { lock (locker) { return info.IsStable; } } }

        /// <summary>A copy of the state.</summary>
        public StableWeightInfo Info
        {
            get
            {
                lock (locker)
                {
                    return new StableWeightInfo
                    {
                        IsStable = info.IsStable,
                        StableWeight = info.StableWeight,
                        IsGoDown = info.IsGoDown,
                        StableCode = info.StableCode,
                        CurrentWeight = info.CurrentWeight,
                        CycleId = info.CycleId,
                        StableTimes = info.StableTimes,
                    };
                }
            }
        }

        /// <summary>Takes one reading.</summary>
        public void Add(float weight, DateTime time)
        {
            bool raiseStable = false, raiseDown = false;
            lock (locker)
            {
                info.CurrentWeight = weight;
                if (weight == lastWeight)
                {
                    sameCount++;
                }
                else
                {
                    lastWeight = weight;
                    sameSince = time;
                    sameCount = 1;
                    info.IsStable = false;
                    stableRaised = false;
                }
                if (!info.IsStable && sameCount >= StableMinTimes && (time - sameSince).TotalSeconds >= StableSeconds)
                {
                    info.IsStable = true;
                    info.StableWeight = weight;
                    info.StableTimes++;
                    info.StableCode = random.Next(1, int.MaxValue);
                }
                if (info.IsStable && !stableRaised)
                {
                    stableRaised = true;
                    raiseStable = true;
                }
                if (info.IsGoDown && weight >= GoUpWeight)
                {
                    info.IsGoDown = false;
                    info.CycleId = random.Next(1, int.MaxValue);
                    info.StableTimes = 0;
                }
                else if (!info.IsGoDown && weight < GoDownWeight)
                {
                    info.IsGoDown = true;
                    raiseDown = true;
                }
            }
            if (raiseStable)
            {
                Stable?.Invoke(this, weight);
            }
            if (raiseDown)
            {
                GoneDown?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The stable weight, or null while the reading moves.</summary>
        public float? StableWeight
        {
            get { lock (locker) { return info.IsStable ? info.StableWeight : (float?)null; } }
        }
    }
}
