/*
 * Data contracts with no declared members: every field the service sends is kept in ExtensionData
 * and written back unchanged when the object is serialized again.
 */
using System.Runtime.Serialization;

namespace Customize.eldelix
{
    /// <summary>
    /// 简要提货单（ITicket.AddMinTicket 的参数）。调用方不读写任何成员，服务端多出的字段经 ExtensionData 原样往返。
    /// </summary>
    [DataContract(Name = "MinTicket", Namespace = "http://schemas.datacontract.org/2004/07/WeightWCFService")]
    public class MinTicket : IExtensibleDataObject
    {
        /// <summary>
        /// DataContractSerializer fills this on read; if it is null, no extra fields are written.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// 订单（ITicket.GetNewOrdersByUser 的返回项）。调用方不读写任何成员，服务端字段经 ExtensionData 原样保留。
    /// </summary>
    [DataContract(Name = "Order", Namespace = "http://schemas.datacontract.org/2004/07/WeightWCFService")]
    public class Order : IExtensibleDataObject
    {
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
