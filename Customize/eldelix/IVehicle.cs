/*
 * Declares the WCF contract for the vehicle service. Each operation is paired with a
 * Task-returning twin that shares its Action and ReplyAction, so both forms reach the same service
 * operation. The Action strings and parameter names must match the service's messages exactly.
 */
using System.ServiceModel;

namespace Customize.eldelix
{
    /// <summary>
    /// 车辆服务契约（WSDL 未随源码提供，按生成的 VehicleClient 代理写出）。
    /// </summary>
    [ServiceContract(Namespace = "http://tempuri.org/", ConfigurationName = "IVehicle")]
    public interface IVehicle
    {
        /// <summary>
        /// LoginV sends the credentials as plain strings. Whether they are protected depends on the
        /// endpoint's binding.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IVehicle/LoginV", ReplyAction = "http://tempuri.org/IVehicle/LoginVResponse")]
        int LoginV(string user, string password);

        [OperationContract(Action = "http://tempuri.org/IVehicle/LoginV", ReplyAction = "http://tempuri.org/IVehicle/LoginVResponse")]
        System.Threading.Tasks.Task<int> LoginVAsync(string user, string password);

        /// <summary>
        /// GetTruck and GetTickets take only the license string and return the service's Truck and
        /// AutoTicket types.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IVehicle/GetTruck", ReplyAction = "http://tempuri.org/IVehicle/GetTruckResponse")]
        Truck GetTruck(string license);

        [OperationContract(Action = "http://tempuri.org/IVehicle/GetTruck", ReplyAction = "http://tempuri.org/IVehicle/GetTruckResponse")]
        System.Threading.Tasks.Task<Truck> GetTruckAsync(string license);

        /// <summary>
        /// GetTrucksIn takes no parameters, and its reply is a plain string array.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IVehicle/GetTrucksIn", ReplyAction = "http://tempuri.org/IVehicle/GetTrucksInResponse")]
        string[] GetTrucksIn();

        [OperationContract(Action = "http://tempuri.org/IVehicle/GetTrucksIn", ReplyAction = "http://tempuri.org/IVehicle/GetTrucksInResponse")]
        System.Threading.Tasks.Task<string[]> GetTrucksInAsync();

        /// <summary>
        /// GetTrucksInLike passes the license string unchanged, so any matching rule is applied by
        /// the service.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IVehicle/GetTrucksInLike", ReplyAction = "http://tempuri.org/IVehicle/GetTrucksInLikeResponse")]
        string[] GetTrucksInLike(string license);

        [OperationContract(Action = "http://tempuri.org/IVehicle/GetTrucksInLike", ReplyAction = "http://tempuri.org/IVehicle/GetTrucksInLikeResponse")]
        System.Threading.Tasks.Task<string[]> GetTrucksInLikeAsync(string license);

        [OperationContract(Action = "http://tempuri.org/IVehicle/GetTickets", ReplyAction = "http://tempuri.org/IVehicle/GetTicketsResponse")]
        AutoTicket[] GetTickets(string license);

        [OperationContract(Action = "http://tempuri.org/IVehicle/GetTickets", ReplyAction = "http://tempuri.org/IVehicle/GetTicketsResponse")]
        System.Threading.Tasks.Task<AutoTicket[]> GetTicketsAsync(string license);

        /// <summary>
        /// jsondata travels as an ordinary string inside the message. The caller builds the JSON,
        /// and this contract does not check it.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IVehicle/ReturnFile", ReplyAction = "http://tempuri.org/IVehicle/ReturnFileResponse")]
        int ReturnFile(string danhao, string type, string jsondata);

        [OperationContract(Action = "http://tempuri.org/IVehicle/ReturnFile", ReplyAction = "http://tempuri.org/IVehicle/ReturnFileResponse")]
        System.Threading.Tasks.Task<int> ReturnFileAsync(string danhao, string type, string jsondata);

        /// <summary>
        /// GetFileModel returns a plain string for the given type.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IVehicle/GetFileModel", ReplyAction = "http://tempuri.org/IVehicle/GetFileModelResponse")]
        string GetFileModel(string type);

        [OperationContract(Action = "http://tempuri.org/IVehicle/GetFileModel", ReplyAction = "http://tempuri.org/IVehicle/GetFileModelResponse")]
        System.Threading.Tasks.Task<string> GetFileModelAsync(string type);

        /// <summary>
        /// GetFile returns the service's DataString wrapper rather than a bare string.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IVehicle/GetFile", ReplyAction = "http://tempuri.org/IVehicle/GetFileResponse")]
        DataString GetFile(string path);

        [OperationContract(Action = "http://tempuri.org/IVehicle/GetFile", ReplyAction = "http://tempuri.org/IVehicle/GetFileResponse")]
        System.Threading.Tasks.Task<DataString> GetFileAsync(string path);

        /// <summary>
        /// filedata is a string, so file content has to be encoded as text by the caller. suffix,
        /// type, key and the print flag are passed through unchanged.
        /// </summary>
        [OperationContract(Action = "http://tempuri.org/IVehicle/SetFile", ReplyAction = "http://tempuri.org/IVehicle/SetFileResponse")]
        DataResult SetFile(string filedata, string suffix, string type, string key, bool print);

        [OperationContract(Action = "http://tempuri.org/IVehicle/SetFile", ReplyAction = "http://tempuri.org/IVehicle/SetFileResponse")]
        System.Threading.Tasks.Task<DataResult> SetFileAsync(string filedata, string suffix, string type, string key, bool print);
    }
}
