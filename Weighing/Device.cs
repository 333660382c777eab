/*
 * Abstract base for devices, holding ID, name and model strings with overridable Open and Close
 * hooks.
 */
namespace Weighing
{
    public abstract class Device
    {
        #region 属性
        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceID { get; set; }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 设备型号
        /// </summary>
        public string Model { get; set; } 
        #endregion

        /// <summary>
        /// Returns true without doing anything unless a subclass overrides it.
        /// </summary>
        public virtual bool Open()
        {
            return true;
        }

        public virtual void Close()
        {
        
        }
    }

}
