using System.Collections.Generic;

namespace Customize.zenvovel
{
    /// <summary>
    /// 主页-返回数据
    /// </summary>
    public class JyVehicleReseponse
    {
        /// <summary>
        /// Leaves data null until a caller assigns it, so check before enumerating.
        /// </summary>
        public JyVehicleReseponse() { }

        /// <summary>
        /// 车辆信息
        /// </summary>
        public IEnumerable<VehicleInfo> data { get; set; }
    }
}
