/*
 * Maps a weighing record onto the platform's order shape and defines the request and reply types
 * that SydeFenIoT posts and reads. ToOrderList fills one order, turning missing numbers into 0 and
 * missing memo text into empty strings. HeNan_WbData wraps that order list with the app id,
 * timestamp and signature, and HeNan_Response carries the reply code checked for 200.
 */
using System;
using System.Collections.Generic;
using Weighing;
using weight_informationEntity = Weighing.Entity.weight_informationEntity;

namespace Customize.SydeFen
{
    public static class HeNan_Ext
    {
        /// <summary>
        /// Always returns a list, never null: one order for a record, and an empty list when wi is
        /// null or the mapping throws. The error is logged with the serialized record.
        /// </summary>
        public static List<OrderList> ToOrderList(this weight_informationEntity wi)
        {
            List<OrderList> orderList = new List<OrderList>();
            OrderList shopCheckInfos = null;
            try
            {
                if (wi != null)
                {
                    // Null weights, price, net weight and money become 0, and the memo fields fill
                    // contact, phone and destination. Weighing times and serial number are copied
                    // as they are.
                    shopCheckInfos = new OrderList()
                    {
                        customerName  =wi.consignee,
                        inTime = wi.first_weighing_time,
                        inWeight = wi.first_weight_value??0,
                        orderNo = wi.serial_number,
                        outTime  = wi.second_weighing_time,
                        outWeight = wi.second_weight_value??0,
                        truckVin = wi.car_number,

                        unitPrice  = wi.price??0,
                        weight  = wi.net_weight??0,
                        totalPrice = wi.money??0,
                        customerContacts = wi.memo1 == null ? string.Empty : wi.memo1,
                        customerPhone = wi.memo2 == null ? string.Empty : wi.memo2,
                        destination  = wi.memo3 == null ? string.Empty : wi.memo3,
                    };
                    orderList.Add(shopCheckInfos);
                }

            }
            catch (Exception ex)
            {
                LogHelper.Customize("ToOrderList错误：" + ex.Message + "|||" + (wi != null ? wi.SerializeObject() : null));
            }
            return orderList;
        }
    }

    /// <summary>
    /// Request body for both endpoints; the sign covers appId and timestamp only, not the orderList
    /// content.
    /// </summary>
    public class HeNan_WbData
    {
        public string appId { get; set; }
        public string sign { get; set; }
        public string timestamp { get; set; }
        public List<OrderList> orderList { get; set; }
    }

    /// <summary>
    /// One order per weighing record; the weight and price fields are nullable, yet ToOrderList
    /// always gives them a value.
    /// </summary>
    public class OrderList
    {
        public string customerName { get; set; }
        public string inTime { get; set; }
        public decimal? inWeight { get; set; }
        public string orderNo { get; set; }
        public string outTime { get; set; }
        public decimal? outWeight { get; set; }
        public string truckVin { get; set; }
        public decimal? unitPrice { get; set; }
        public decimal? weight { get; set; }
        public decimal? totalPrice { get; set; }
        public string customerContacts { get; set; }
        public string customerPhone { get; set; }
        public string destination { get; set; }
    }
    /// <summary>
    /// SydeFenIoT treats only code 200 as success; msg is not read by the code here.
    /// </summary>
    public class HeNan_Response
    {
        public int code { get; set; }
        public string msg { get; set; }
    }
}
