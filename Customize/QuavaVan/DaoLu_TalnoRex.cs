using System.Collections.Generic;


namespace Customize.QuavaVan
{
    #region 2022-09-04 



    /// <summary>
    /// 首页简易标准
    /// </summary>
    public class APIAllCriterions
    {
        /// <summary>
        /// 标准列表
        /// </summary>
        public List<CRITERIONS> infoList { get; set; }
    }
    /// <summary>
    /// One vehicle limit standard inside APIAllCriterions.infoList; the limits are plain numbers
    /// with no unit or range check here.
    /// </summary>
    public class CRITERIONS
    {
        /// <summary>
        /// 轴数
        /// </summary>
        public int axle { set; get; }
        /// <summary>
        /// 标识
        /// </summary>
        public string criterionID { set; get; }
        /// <summary>
        /// 驱动轮数
        /// </summary>
        public int driveShaft { set; get; }
        /// <summary>
        /// 高度限制
        /// </summary>
        public double heightLimit { set; get; }
        /// <summary>
        /// 长度限制
        /// </summary>
        public double lengthLimit { set; get; }
        /// <summary>
        /// 限速数
        /// </summary>
        public double speedLimit { set; get; }
        /// <summary>
        /// 轴距
        /// </summary>
        public int tyre { set; get; }
        /// <summary>
        /// 车型名称
        /// </summary>
        public int vehicleType { set; get; }
        /// <summary>
        /// 车型编码
        /// </summary>
        public int vehicleTypeCode { set; get; }
        /// <summary>
        /// 总重
        /// </summary>
        public double weightLimit { set; get; }
        /// <summary>
        /// 宽度限制
        /// </summary>
        public double wideLimit { set; get; }
    }



    /// <summary>
    /// 上传图片返回结果
    /// </summary>
    public class APIUploadPicture
    {
        /// <summary>
        /// 图片路径
        /// </summary>
        public string url { set; get; }
    }

    #endregion
}
