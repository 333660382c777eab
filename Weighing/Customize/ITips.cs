namespace Customize
{
    /// <summary>
    /// The Tips interface.
    /// </summary>
    public interface ITips
    {
        /// <summary>
        /// Gets or sets the led.
        /// </summary>
        string Led { get; set; }

        /// <summary>
        /// Gets or sets the voice.
        /// </summary>
        string Voice { get; set; }

        /// <summary>
        /// Gets or sets the notify.
        /// </summary>
        string Notify { get; set; }

        /// <summary>
        /// Gets or sets the small led.
        /// </summary>
        string SmallLed { get; set; }

        /// <summary>
        /// Gets or sets the delay of Led contents animation.
        /// </summary>
        int LedDelay { get; set; }
    }
}
