/*
 * Declares a WCF contract with two operations and a ClientBase proxy. The proxy forwards each call
 * unchanged to Channel, using an endpoint supplied by the caller.
 */
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading.Tasks;

namespace Customize.eldelix
{
    /// <summary>
    /// 中控一卡通称重服务契约（WSDL 未随源码提供，按 TalteDor 的调用写出）。
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "IService")]
    public interface IService
    {
        /// <summary>
        /// 按车牌/卡号/单号查询提货单
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IService/GetWeighTickets", ReplyAction = "http://tempuri.org/IService/GetWeighTicketsResponse")]
        DataAutoTickets GetWeighTickets(string license, string cardnum, string wtno);

        /// <summary>
        /// 把一次称重写入提货单
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IService/AddWeighToTicket", ReplyAction = "http://tempuri.org/IService/AddWeighToTicketResponse")]
        DataResult AddWeighToTicket(ModWeight weight, string cardnum);
    }

    /// <summary>
    /// IService 的客户端代理
    /// </summary>
    public class ServiceClient : ClientBase<IService>, IService
    {
        /// <summary>
        /// The caller supplies the whole endpoint (address, binding and contract description), so
        /// this client needs no configuration file entry.
        /// </summary>
        public ServiceClient(ServiceEndpoint endpoint) : base(endpoint)
        {
        }

        public DataAutoTickets GetWeighTickets(string license, string cardnum, string wtno)
        {
            // Calls go straight through Channel. Communication failures and service faults surface
            // to the caller as exceptions.
            return Channel.GetWeighTickets(license, cardnum, wtno);
        }

        public DataResult AddWeighToTicket(ModWeight weight, string cardnum)
        {
            return Channel.AddWeighToTicket(weight, cardnum);
        }
    }
}
