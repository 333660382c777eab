namespace Customize.calbedor
{
    /// <summary>
    /// 车辆事件上传-响应对象
    /// </summary>
    public class QuasaTiaVehicleEventResponseData
    {
        // 是否接受数据
        private bool _accepted;
        // 是否匹配到订单
        private bool _matched;
        // 匹配到的订单编号
        private string _orderNo;

        /// <summary>
        /// Accepted and matched are separate: an event may be accepted without matching any order,
        /// leaving orderNo empty.
        /// </summary>
        public QuasaTiaVehicleEventResponseData()
        {
        }

        /// <summary>
        /// 是否接受数据
        /// </summary>
        public bool accepted { get => _accepted; set => _accepted = value; }
        /// <summary>
        /// 是否匹配到订单
        /// </summary>
        public bool matched { get => _matched; set => _matched = value; }
        /// <summary>
        /// 匹配到的订单编号
        /// </summary>
        public string orderNo { get => _orderNo; set => _orderNo = value; }
    }
}
