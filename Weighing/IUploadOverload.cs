namespace Weighing
{
    /// <summary>
    /// The UploadOverload interface.
    /// </summary>
    public interface IUploadOverload
    {
        /// <summary>
        /// The heartbeat.
        /// </summary>
        void Heartbeat();
    }
}
