/*
 * Declares a WCF contract for a SOAP docking service with two operations, alarm reports and medium
 * (weighing) reports. Each operation comes in a synchronous form and a Task-returning form.
 * Requests and responses are message contracts wrapped in an element named after the class. Body
 * members are serialized in the listed Order, so reordering fields changes the message on the
 * wire. Each response carries a single string element named return.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace Customize.SelviLio
{
    /// <summary>
    /// 对接服务契约, written from how DockingInfoClient calls it (the WSDL was not shipped, so the
    /// XML namespaces are WCF's defaults): wrapped document/literal operations AlarmInfo and
    /// MediumInfo, each answering one string "return".
    /// </summary>
    [ServiceContract(ConfigurationName = "Customize.SelviLio.DockingInfo")]
    public interface DockingInfo
    {
        /// <summary>
        /// Action "" sends an empty action for the request, and ReplyAction "*" matches any reply
        /// action.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        AlarmInfoResponse AlarmInfo(AlarmInfo request);

        /// <summary>
        /// Async twin of AlarmInfo with the same action settings; a client proxy can call either.
        /// </summary>
        [OperationContract(Action = "", ReplyAction = "*")]
        Task<AlarmInfoResponse> AlarmInfoAsync(AlarmInfo request);

        [OperationContract(Action = "", ReplyAction = "*")]
        MediumInfoResponse MediumInfo(MediumInfo request);

        [OperationContract(Action = "", ReplyAction = "*")]
        Task<MediumInfoResponse> MediumInfoAsync(MediumInfo request);
    }

    /// <summary>
    /// 报警信息
    /// </summary>
    [MessageContract(WrapperName = "AlarmInfo", IsWrapped = true)]
    public class AlarmInfo
    {
        /// <summary>
        /// Order fixes each element's position inside the AlarmInfo wrapper. All fields are plain
        /// strings, so ids, states and times are formatted by the caller.
        /// </summary>
        [MessageBodyMember(Order = 0)] public string alarm_id;
        [MessageBodyMember(Order = 1)] public string process_id;
        [MessageBodyMember(Order = 2)] public string alarm_state;
        [MessageBodyMember(Order = 3)] public string company_id;
        [MessageBodyMember(Order = 4)] public string vehicle_number;
        [MessageBodyMember(Order = 5)] public string alarm_time;
        [MessageBodyMember(Order = 6)] public string alarm_location;
        [MessageBodyMember(Order = 7)] public string alarm_type;
    }

    [MessageContract(WrapperName = "AlarmInfoResponse", IsWrapped = true)]
    public class AlarmInfoResponse
    {
        /// <summary>
        /// The @ only escapes the C# keyword; the element is named return.
        /// </summary>
        [MessageBodyMember(Order = 0)] public string @return;
    }

    /// <summary>
    /// 介质（称重）信息
    /// </summary>
    [MessageContract(WrapperName = "MediumInfo", IsWrapped = true)]
    public class MediumInfo
    {
        /// <summary>
        /// Same pattern as AlarmInfo, with the elements in this fixed Order inside the MediumInfo
        /// wrapper.
        /// </summary>
        [MessageBodyMember(Order = 0)] public string medium_id;
        [MessageBodyMember(Order = 1)] public string process_id;
        [MessageBodyMember(Order = 2)] public string company_id;
        [MessageBodyMember(Order = 3)] public string vehicle_number;
        [MessageBodyMember(Order = 4)] public string weigh_time;
        [MessageBodyMember(Order = 5)] public string medium_name;
        /// <summary>
        /// The weight is text as well, so its unit and number format are set by the caller.
        /// </summary>
        [MessageBodyMember(Order = 6)] public string medium_weigh;
    }

    [MessageContract(WrapperName = "MediumInfoResponse", IsWrapped = true)]
    public class MediumInfoResponse
    {
        [MessageBodyMember(Order = 0)] public string @return;
    }
}
