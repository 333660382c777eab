using System.ComponentModel;

namespace Weighing.Pribera
{
    /// <summary>
    /// 车牌颜色
    /// </summary>
    public enum PlateColor
    {
        /// <summary>
        /// 白色
        /// </summary>
        [Description("white")]
        白色,
        /// <summary>
        /// 黄色
        /// </summary>
        [Description("yellow")]
        黄色,
        /// <summary>
        /// 蓝色
        /// </summary>
        [Description("blue")]
        蓝色,
        /// <summary>
        /// 黑色
        /// </summary>
        [Description("black")]
        黑色,
        /// <summary>
        /// 绿色
        /// </summary>
        [Description("green")]
        绿色,
        /// <summary>
        /// 民航黑色
        /// </summary>
        [Description("civilAviationBlack")]
        民航黑色,
        /// <summary>
        /// 民航绿色
        /// </summary>
        [Description("civilAviationGreen")]
        民航绿色,
        /// <summary>
        /// 其他颜色
        /// </summary>
        [Description("other")]
        其他颜色,

    }
}

namespace Weighing
{
    /// <summary>
    /// 第三方平台车牌颜色
    /// </summary>
    public enum HDWPlateColor
    {
        /// <summary>
        /// 绿色
        /// </summary>
        绿色 = 0,

        /// <summary>
        /// 蓝色
        /// </summary>
        蓝色 = 1,

        /// <summary>
        /// 黄色
        /// </summary>
        黄色 = 2,

        /// <summary>
        /// 白色
        /// </summary>
        白色 = 3,

        /// <summary>
        /// 黑色
        /// </summary>
        黑色 = 4,

        /// <summary>
        /// 未知
        /// </summary>
        未知 = 5
    }
}
