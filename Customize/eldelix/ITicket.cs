/*
 * Declares the WCF contract for the ticket service. Every operation appears twice, as a
 * synchronous method and as a Task-returning one, and both carry the same Action and ReplyAction,
 * so WCF maps each pair onto one service operation. Callers can therefore either block or await.
 * Each Action string must match the service exactly, or the request is not dispatched.
 */
using System.ServiceModel;

namespace Customize.eldelix
{
    /// <summary>
    /// 提货单服务契约（WSDL 未随源码提供，按生成的 TicketClient 代理写出）。
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "ITicket")]
    public interface ITicket
    {
        /// <summary>
        /// The user name and password travel as plain string parameters of the message. Whether
        /// they are protected depends on the binding chosen for the endpoint.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/Login", ReplyAction = "http://tempuri.org/ITicket/LoginResponse")]
        int Login(string user, string password);

        /// <summary>
        /// The async twin sends the same message as Login and only changes how the caller waits for
        /// the reply.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/Login", ReplyAction = "http://tempuri.org/ITicket/LoginResponse")]
        System.Threading.Tasks.Task<int> LoginAsync(string user, string password);

        /// <summary>
        /// The Order array is built from the reply message, so callers should handle both an empty
        /// array and null.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/GetNewOrdersByUser", ReplyAction = "http://tempuri.org/ITicket/GetNewOrdersByUserResponse")]
        Order[] GetNewOrdersByUser(string user);

        [OperationContract(Action = "http://tempuri.org/ITicket/GetNewOrdersByUser", ReplyAction = "http://tempuri.org/ITicket/GetNewOrdersByUserResponse")]
        System.Threading.Tasks.Task<Order[]> GetNewOrdersByUserAsync(string user);

        /// <summary>
        /// Parameter names such as danhao and lisence become element names in the request body.
        /// They must stay spelled exactly as they are to match the service's message.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/UpdateOrder", ReplyAction = "http://tempuri.org/ITicket/UpdateOrderResponse")]
        int UpdateOrder(string danhao, string lisence, decimal jihualiang, string zhidanren, string driverID, string unit, string spare2);

        [OperationContract(Action = "http://tempuri.org/ITicket/UpdateOrder", ReplyAction = "http://tempuri.org/ITicket/UpdateOrderResponse")]
        System.Threading.Tasks.Task<int> UpdateOrderAsync(string danhao, string lisence, decimal jihualiang, string zhidanren, string driverID, string unit, string spare2);

        /// <summary>
        /// The ticket is looked up by danhao, the same string key used by UpdateOrder, CancelTicket
        /// and GetShiJiLiang.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/GetTicketByDanHao", ReplyAction = "http://tempuri.org/ITicket/GetTicketByDanHaoResponse")]
        Ticket GetTicketByDanHao(string danhao);

        [OperationContract(Action = "http://tempuri.org/ITicket/GetTicketByDanHao", ReplyAction = "http://tempuri.org/ITicket/GetTicketByDanHaoResponse")]
        System.Threading.Tasks.Task<Ticket> GetTicketByDanHaoAsync(string danhao);

        [OperationContract(Action = "http://tempuri.org/ITicket/GetUnits", ReplyAction = "http://tempuri.org/ITicket/GetUnitsResponse")]
        string[] GetUnits(string product);

        [OperationContract(Action = "http://tempuri.org/ITicket/GetUnits", ReplyAction = "http://tempuri.org/ITicket/GetUnitsResponse")]
        System.Threading.Tasks.Task<string[]> GetUnitsAsync(string product);

        /// <summary>
        /// AddTicket, AddMinTicket, UpdateTicket and UpdateLab send whole objects. The serialized
        /// member names of Ticket, MinTicket and LabReport must line up with the service's types.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/AddTicket", ReplyAction = "http://tempuri.org/ITicket/AddTicketResponse")]
        int AddTicket(Ticket ticket);

        [OperationContract(Action = "http://tempuri.org/ITicket/AddTicket", ReplyAction = "http://tempuri.org/ITicket/AddTicketResponse")]
        System.Threading.Tasks.Task<int> AddTicketAsync(Ticket ticket);

        [OperationContract(Action = "http://tempuri.org/ITicket/AddMinTicket", ReplyAction = "http://tempuri.org/ITicket/AddMinTicketResponse")]
        int AddMinTicket(MinTicket ticket);

        [OperationContract(Action = "http://tempuri.org/ITicket/AddMinTicket", ReplyAction = "http://tempuri.org/ITicket/AddMinTicketResponse")]
        System.Threading.Tasks.Task<int> AddMinTicketAsync(MinTicket ticket);

        [OperationContract(Action = "http://tempuri.org/ITicket/UpdateTicket", ReplyAction = "http://tempuri.org/ITicket/UpdateTicketResponse")]
        int UpdateTicket(Ticket ticket);

        [OperationContract(Action = "http://tempuri.org/ITicket/UpdateTicket", ReplyAction = "http://tempuri.org/ITicket/UpdateTicketResponse")]
        System.Threading.Tasks.Task<int> UpdateTicketAsync(Ticket ticket);

        /// <summary>
        /// Cancelling takes only danhao. The int reply is returned to the caller as is.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/CancelTicket", ReplyAction = "http://tempuri.org/ITicket/CancelTicketResponse")]
        int CancelTicket(string danhao);

        [OperationContract(Action = "http://tempuri.org/ITicket/CancelTicket", ReplyAction = "http://tempuri.org/ITicket/CancelTicketResponse")]
        System.Threading.Tasks.Task<int> CancelTicketAsync(string danhao);

        /// <summary>
        /// starttime and endtime are plain strings, so no date conversion happens on this side and
        /// callers must format them themselves.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/GetFinishedTickets", ReplyAction = "http://tempuri.org/ITicket/GetFinishedTicketsResponse")]
        Ticket[] GetFinishedTickets(string starttime, string endtime);

        [OperationContract(Action = "http://tempuri.org/ITicket/GetFinishedTickets", ReplyAction = "http://tempuri.org/ITicket/GetFinishedTicketsResponse")]
        System.Threading.Tasks.Task<Ticket[]> GetFinishedTicketsAsync(string starttime, string endtime);

        [OperationContract(Action = "http://tempuri.org/ITicket/UpdateLab", ReplyAction = "http://tempuri.org/ITicket/UpdateLabResponse")]
        int UpdateLab(LabReport labreport);

        [OperationContract(Action = "http://tempuri.org/ITicket/UpdateLab", ReplyAction = "http://tempuri.org/ITicket/UpdateLabResponse")]
        System.Threading.Tasks.Task<int> UpdateLabAsync(LabReport labreport);

        /// <summary>
        /// Unlike the int-returning updates, this operation returns a DataResult object.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/ITicket/GetShiJiLiang", ReplyAction = "http://tempuri.org/ITicket/GetShiJiLiangResponse")]
        DataResult GetShiJiLiang(string danhao);

        [OperationContract(Action = "http://tempuri.org/ITicket/GetShiJiLiang", ReplyAction = "http://tempuri.org/ITicket/GetShiJiLiangResponse")]
        System.Threading.Tasks.Task<DataResult> GetShiJiLiangAsync(string danhao);
    }
}
