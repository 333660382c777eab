namespace Customize.elronex {
    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="insertWbriDgeWeighBill", WrapperNamespace="http://webservice.itf.bs.nc/ImportPONCData", 
        IsWrapped=true)]
    public class insertWbriDgeWeighBillRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string @string;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string string1;

        public insertWbriDgeWeighBillRequest() {
        }

        public insertWbriDgeWeighBillRequest(string @string, string string1) {
            this.@string = @string;
            this.string1 = string1;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="insertWbriDgeWeighBillResponse", WrapperNamespace="http://webservice.itf.bs.nc/ImportPONCData", 
        IsWrapped=true)]
    public class insertWbriDgeWeighBillResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string @return;

        public insertWbriDgeWeighBillResponse() {
        }

        public insertWbriDgeWeighBillResponse(string @return) {
            this.@return = @return;
        }
    }

    [System.Diagnostics.DebuggerStepThrough()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ImportPONCDataPortTypeClient : System.ServiceModel.ClientBase<ImportPONCDataPortType>, ImportPONCDataPortType {
        
        public ImportPONCDataPortTypeClient(System.ServiceModel.Description.ServiceEndpoint endpoint) : 
                base(endpoint) {
        }
        
        public ImportPONCDataPortTypeClient() {
        }
        
        public ImportPONCDataPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ImportPONCDataPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ImportPONCDataPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ImportPONCDataPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        insertWbriDgeWeighBillResponse ImportPONCDataPortType.insertWbriDgeWeighBill(insertWbriDgeWeighBillRequest request) {
            return base.Channel.insertWbriDgeWeighBill(request);
        }
        
        public string insertWbriDgeWeighBill(string @string, string string1) {
            insertWbriDgeWeighBillRequest inValue = new insertWbriDgeWeighBillRequest();
            inValue.@string = @string;
            inValue.string1 = string1;
            insertWbriDgeWeighBillResponse retVal = ((ImportPONCDataPortType)(this)).insertWbriDgeWeighBill(inValue);
            return retVal.@return;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<insertWbriDgeWeighBillResponse> ImportPONCDataPortType.insertWbriDgeWeighBillAsync(insertWbriDgeWeighBillRequest request) {
            return base.Channel.insertWbriDgeWeighBillAsync(request);
        }
        
        public System.Threading.Tasks.Task<insertWbriDgeWeighBillResponse> insertWbriDgeWeighBillAsync(string @string, string string1) {
            insertWbriDgeWeighBillRequest inValue = new insertWbriDgeWeighBillRequest();
            inValue.@string = @string;
            inValue.string1 = string1;
            return ((ImportPONCDataPortType)(this)).insertWbriDgeWeighBillAsync(inValue);
        }
    }
}
