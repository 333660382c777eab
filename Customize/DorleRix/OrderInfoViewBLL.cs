/*
 * Gives one shared lookup over third-party order records, returning the record whose order_id
 * equals the given id through the inherited Get.
 */
using Weighing;
using Weighing.BLL;
using Weighing.Entity;

namespace Customize.DorleRix
{
    public class OrderInfoViewBLL : ThirdPartyDB<OrderInfoEntity>
    {
        private OrderInfoViewBLL() { }

        public static readonly OrderInfoViewBLL Instance = new OrderInfoViewBLL();

        public OrderInfoEntity GetOrderById(string orderId)
        {
            return Get(m => m.order_id == orderId);
        }
    }
}
