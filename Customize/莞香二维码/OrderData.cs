/*
 * Reply shapes for order creation: OrderResponse adds a data object to the shared Response.
 * GetOrder reads payUrl from it and treats a missing data object as no order.
 */
namespace Customize.莞香二维码
{
    public class OrderData
    {
        private string _poundOrderId;
        public string poundOrderId
        {
            get { return _poundOrderId; }
            set { _poundOrderId = value; }
        }
        private string _payUrl;
        public string payUrl
        {
            get { return _payUrl; }
            set { _payUrl = value; }
        }
    }
    public class OrderResponse:Response
    {
        private OrderData _data;
        public OrderData data
        {
            get { return _data; }
            set { _data = value; }
        }
        
    }
}
