using System.Timers;

namespace Weighing.BLL.VIC
{
    /// <summary>
    /// The VIC service.
    /// </summary>
    public interface IVICService
    {
        /// <summary>
        /// Gets or sets the device ip.
        /// </summary>
        string DeviceIP { get; set; }

        /// <summary>
        /// Gets or sets the device port.
        /// </summary>
        int DevicePort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether enable.
        /// </summary>
        bool Enable { get; set; }

        /// <summary>
        /// Gets a value indicating whether running.
        /// </summary>
        bool Running { get; }

        /// <summary>
        /// The timer_ elapsed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        void Timer_Elapsed(object sender, ElapsedEventArgs e);
    }
}
