namespace Customize.DRATENEX
{
    /// <summary>
    /// 车辆计划二维码内容
    /// </summary>
    public class CarPlanQRCode
    {
        public string carNumber { get; set; }//车牌号
    }
}
