namespace Weighing
{
    /// <summary>
    /// 车牌识别结果，传给 Customizer.BeforeTheProcess / AfterNewPlate
    /// </summary>
    public class PlateInfo
    {
        /// <summary>
        /// 车牌号
        /// </summary>
        public string Plate { get; set; }
        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string PlateColor { get; set; }
        /// <summary>
        /// 识别相机IP
        /// </summary>
        public string CameraIP { get; set; }
        /// <summary>
        /// 出入方向（0 入场 1 出场，与 WeighEventArgs.Direction 相同）
        /// </summary>
        public int InOrOut { get; set; }
        /// <summary>
        /// 抓拍图片时间戳（图片文件名用）
        /// </summary>
        public string PictureTicks { get; set; }
        /// <summary>
        /// 来源（识别设备序号）
        /// </summary>
        public int From { get; set; }
    }

    /// <summary>
    /// 当前称重车辆信息（Customizer.CurrentCarInfo，AfterWeightStable 的参数）
    /// </summary>
    public class CarInfo
    {
        /// <summary>
        /// 车号
        /// </summary>
        public string CarNumber { get; set; }
        /// <summary>
        /// 识别的车牌
        /// </summary>
        public string Plate { get; set; }
        /// <summary>
        /// 车牌颜色
        /// </summary>
        public string PlateColor { get; set; }
        /// <summary>
        /// 本地读卡卡号
        /// </summary>
        public string CardId { get; set; }
        /// <summary>
        /// 远程读卡卡号
        /// </summary>
        public string RemoteCardNumber { get; set; }
        /// <summary>
        /// 出入方向
        /// </summary>
        public int InOrOut { get; set; }
        /// <summary>
        /// 抓拍图片时间戳
        /// </summary>
        public string PictureTicks { get; set; }
    }
}
