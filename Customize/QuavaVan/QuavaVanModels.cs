namespace Customize.QuavaVan
{
    /// <summary>
    /// 平台应答（ret=1 成功）
    /// </summary>
    public class Return
    {
        /// <summary>
        /// Only ret == 1 counts as success; any other value is a failure, and msg carries the
        /// platform's text.
        /// </summary>
        public int ret { get; set; }
        public string msg { get; set; }
    }

    /// <summary>
    /// 上传过车数据请求体
    /// </summary>
    public class InsertVehicleDataBean
    {
        public string sid { get; set; }//站点唯一识别id
        public VEHICLEDATA gVehicleData { get; set; }//过车数据
    }

    /// <summary>
    /// 过车数据（重量单位：吨，unit1 为 kg 时为千克）
    /// </summary>
    public class VEHICLEDATA
    {
        public string sPrecheckID { get; set; }//预检单号
        public int nLaneID { get; set; }//车道编码
        public string sLaneName { get; set; }//车道名称
        public string sHostName { get; set; }//主机名(超限站名)
        public string sPlateName { get; set; }//车牌号
        public int nPlateColor { get; set; }//车牌颜色
        public int nTotalAxle { get; set; }//总轴数
        public string sDateTime { get; set; }//称重时间
        /// <summary>
        /// Weights are in tonnes unless the unit is given as kg, so check the unit before comparing
        /// dWeight with dLimitWeight.
        /// </summary>
        public double dWeight { get; set; }//总重
        public double dLimitWeight { get; set; }//限重
        public double dOverWeight { get; set; }//超重
        public double dRatiorWeight { get; set; }//超重比
        public int nWeightTrue { get; set; }//是否超重 1 超重
        public double dLimitSpeed { get; set; }//限速
        public double dLimitLength { get; set; }//限长
        public double dLimitWidth { get; set; }//限宽
        public double dLimitHeight { get; set; }//限高
        public double dRatiorWidth { get; set; }//超宽比
        public string sPVImage { get; set; }//车牌图片
        public string sV1Image { get; set; }//侧面图片
        public string sPaImage { get; set; }//全景图片
        public string sSVImage { get; set; }//车尾图片
        public string sV1Video { get; set; }//视频
        /// <summary>
        /// Per its own note this holds the weighing time, the same moment as sDateTime.
        /// </summary>
        public string videoStartTime { get; set; }//视频开始时间（称重时间）
        public string videoEndTime { get; set; }//视频结束时间
    }

    /// <summary>
    /// 待上传文件（图片/视频）
    /// </summary>
    public class GetUploadFile
    {
        public string gFileName { get; set; }//平台文件名，含 _zp/_sv1sp/_pasp/_zstp/_mp4 标记
        /// <summary>
        /// gLength is in KB while file holds bytes, so gLength is not file.Length.
        /// </summary>
        public int gLength { get; set; }//文件长度(KB)
        public string sDateTime { get; set; }//称重时间
        public byte[] file { get; set; }//文件内容
    }

    /// <summary>
    /// 站点心跳请求体
    /// </summary>
    public class SendSiteHeartBean
    {
        public string sid { get; set; }
        public string siteName { get; set; }
        public string dateTime { get; set; }
    }
}
