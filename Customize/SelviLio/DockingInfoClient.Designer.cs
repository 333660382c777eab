using Customize.SelviLio;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using System.ComponentModel;
namespace Customize.SelviLio
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DockingInfoClient : System.ServiceModel.ClientBase<DockingInfo>, DockingInfo
    {

        public DockingInfoClient(System.ServiceModel.Description.ServiceEndpoint endpoint) :
            base(endpoint)
        {
        }


        public DockingInfoClient() :
            base()
        {
        }

        public DockingInfoClient(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public DockingInfoClient(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public DockingInfoClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public DockingInfoClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Customize.SelviLio.AlarmInfoResponse Customize.SelviLio.DockingInfo.AlarmInfo(Customize.SelviLio.AlarmInfo request)
        {
            return base.Channel.AlarmInfo(request);
        }

        public string AlarmInfo(string alarm_id, string process_id, string alarm_state, string company_id, string vehicle_number, string alarm_time, string alarm_location, string alarm_type)
        {
            Customize.SelviLio.AlarmInfo inValue = new Customize.SelviLio.AlarmInfo();
            inValue.alarm_id = alarm_id;
            inValue.process_id = process_id;
            inValue.alarm_state = alarm_state;
            inValue.company_id = company_id;
            inValue.vehicle_number = vehicle_number;
            inValue.alarm_time = alarm_time;
            inValue.alarm_location = alarm_location;
            inValue.alarm_type = alarm_type;
            Customize.SelviLio.AlarmInfoResponse retVal = ((Customize.SelviLio.DockingInfo)(this)).AlarmInfo(inValue);
            return retVal.@return;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Customize.SelviLio.AlarmInfoResponse> Customize.SelviLio.DockingInfo.AlarmInfoAsync(Customize.SelviLio.AlarmInfo request)
        {
            return base.Channel.AlarmInfoAsync(request);
        }

        public System.Threading.Tasks.Task<Customize.SelviLio.AlarmInfoResponse> AlarmInfoAsync(string alarm_id, string process_id, string alarm_state, string company_id, string vehicle_number, string alarm_time, string alarm_location, string alarm_type)
        {
            Customize.SelviLio.AlarmInfo inValue = new Customize.SelviLio.AlarmInfo();
            inValue.alarm_id = alarm_id;
            inValue.process_id = process_id;
            inValue.alarm_state = alarm_state;
            inValue.company_id = company_id;
            inValue.vehicle_number = vehicle_number;
            inValue.alarm_time = alarm_time;
            inValue.alarm_location = alarm_location;
            inValue.alarm_type = alarm_type;
            return ((Customize.SelviLio.DockingInfo)(this)).AlarmInfoAsync(inValue);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        Customize.SelviLio.MediumInfoResponse Customize.SelviLio.DockingInfo.MediumInfo(Customize.SelviLio.MediumInfo request)
        {
            return base.Channel.MediumInfo(request);
        }

        public string MediumInfo(string medium_id, string process_id, string company_id, string vehicle_number, string weigh_time, string medium_name, string medium_weigh)
        {
            Customize.SelviLio.MediumInfo inValue = new Customize.SelviLio.MediumInfo();
            inValue.medium_id = medium_id;
            inValue.process_id = process_id;
            inValue.company_id = company_id;
            inValue.vehicle_number = vehicle_number;
            inValue.weigh_time = weigh_time;
            inValue.medium_name = medium_name;
            inValue.medium_weigh = medium_weigh;
            Customize.SelviLio.MediumInfoResponse retVal = ((Customize.SelviLio.DockingInfo)(this)).MediumInfo(inValue);
            return retVal.@return;
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<Customize.SelviLio.MediumInfoResponse> Customize.SelviLio.DockingInfo.MediumInfoAsync(Customize.SelviLio.MediumInfo request)
        {
            return base.Channel.MediumInfoAsync(request);
        }

        public System.Threading.Tasks.Task<Customize.SelviLio.MediumInfoResponse> MediumInfoAsync(string medium_id, string process_id, string company_id, string vehicle_number, string weigh_time, string medium_name, string medium_weigh)
        {
            Customize.SelviLio.MediumInfo inValue = new Customize.SelviLio.MediumInfo();
            inValue.medium_id = medium_id;
            inValue.process_id = process_id;
            inValue.company_id = company_id;
            inValue.vehicle_number = vehicle_number;
            inValue.weigh_time = weigh_time;
            inValue.medium_name = medium_name;
            inValue.medium_weigh = medium_weigh;
            return ((Customize.SelviLio.DockingInfo)(this)).MediumInfoAsync(inValue);
        }
    }
}
