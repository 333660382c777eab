using System.Collections.Generic;

namespace Weighing.Pribera
{
    /// <summary>
    /// 识别结果
    /// </summary>
    public class VehicleRcogResult
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public VehicleRcogResult()
        { }

        /// <summary>
        /// 识别图片url
        /// </summary>
        public string targetPicUrl { get; set; }
        /// <summary>
        /// 属性信息
        /// </summary>
        public Dictionary<string, object> targetAttrs { get; set; }
        /// <summary>
        /// 目标信息
        /// </summary>
        public List<Target> target { get; set; }

        /// <summary>
        /// 重量信息
        /// </summary>
        public VehicleWeight vehicleWeight { get; set; }

    }

    /// <summary>
    /// 车辆重量
    /// </summary>
    public class VehicleWeight
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public VehicleWeight()
        { }


        /// <summary>
        /// 超载状态
        /// </summary>
        public string isOverWeight {get;set;}

        /// <summary>
        /// 轴数
        /// </summary>
        public int axleNum { get; set; }

        /// <summary>
        /// 超载重量（称重重量-设定值）
        /// </summary>
        public double overWeight { get; set; }

        /// <summary>
        /// 称重重量
        /// </summary>
        public double weight { get; set; }
        /// <summary>
        /// 限载重量
        /// </summary>
        public double limitWeight { get; set; }

        /// <summary>
        /// 轴组长度
        /// </summary>
        public double axleLen { get; set; }


    }
}
