namespace Customize.eldelix {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class VehicleClient : System.ServiceModel.ClientBase<IVehicle>, IVehicle {
        
        public VehicleClient() {
        }
        
        public VehicleClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public VehicleClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public VehicleClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public VehicleClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int LoginV(string user, string password) {
            return base.Channel.LoginV(user, password);
        }
        
        public System.Threading.Tasks.Task<int> LoginVAsync(string user, string password) {
            return base.Channel.LoginVAsync(user, password);
        }
        
        public Truck GetTruck(string license) {
            return base.Channel.GetTruck(license);
        }
        
        public System.Threading.Tasks.Task<Truck> GetTruckAsync(string license) {
            return base.Channel.GetTruckAsync(license);
        }
        
        public string[] GetTrucksIn() {
            return base.Channel.GetTrucksIn();
        }
        
        public System.Threading.Tasks.Task<string[]> GetTrucksInAsync() {
            return base.Channel.GetTrucksInAsync();
        }
        
        public string[] GetTrucksInLike(string license) {
            return base.Channel.GetTrucksInLike(license);
        }
        
        public System.Threading.Tasks.Task<string[]> GetTrucksInLikeAsync(string license) {
            return base.Channel.GetTrucksInLikeAsync(license);
        }
        
        public AutoTicket[] GetTickets(string license) {
            return base.Channel.GetTickets(license);
        }
        
        public System.Threading.Tasks.Task<AutoTicket[]> GetTicketsAsync(string license) {
            return base.Channel.GetTicketsAsync(license);
        }
        
        public int ReturnFile(string danhao, string type, string jsondata) {
            return base.Channel.ReturnFile(danhao, type, jsondata);
        }
        
        public System.Threading.Tasks.Task<int> ReturnFileAsync(string danhao, string type, string jsondata) {
            return base.Channel.ReturnFileAsync(danhao, type, jsondata);
        }
        
        public string GetFileModel(string type) {
            return base.Channel.GetFileModel(type);
        }
        
        public System.Threading.Tasks.Task<string> GetFileModelAsync(string type) {
            return base.Channel.GetFileModelAsync(type);
        }
        
        public DataString GetFile(string path) {
            return base.Channel.GetFile(path);
        }
        
        public System.Threading.Tasks.Task<DataString> GetFileAsync(string path) {
            return base.Channel.GetFileAsync(path);
        }
        
        public DataResult SetFile(string filedata, string suffix, string type, string key, bool print) {
            return base.Channel.SetFile(filedata, suffix, type, key, print);
        }
        
        public System.Threading.Tasks.Task<DataResult> SetFileAsync(string filedata, string suffix, string type, string key, bool print) {
            return base.Channel.SetFileAsync(filedata, suffix, type, key, print);
        }
    }
}
