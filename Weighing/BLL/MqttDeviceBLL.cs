/*
 * Lazily created singleton for MQTT device rows. MqttBuilder reads the enabled rows from it to
 * choose its subscription topics.
 */
using System.Linq.Expressions;
using Weighing.Entity;

namespace Weighing.BLL
{
    public class MqttDeviceBLL : BaseDB<MqttDeviceEntity>
    {
        private MqttDeviceBLL()
        {

        }
        private static MqttDeviceBLL _instance = null;
        private static readonly object lockHelper = new object();
        public static MqttDeviceBLL Instance
        {
            get
            {
                // The lock is taken only while the instance is still null; the inner test keeps
                // racing threads from creating two instances.
                if (_instance == null)
                {
                    lock (lockHelper)
                    {
                        if (_instance == null)
                        {
                            _instance = new MqttDeviceBLL();
                        }
                    }
                }
                return _instance;
            }
        }

     }
}
