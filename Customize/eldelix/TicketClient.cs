namespace Customize.eldelix {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TicketClient : System.ServiceModel.ClientBase<ITicket>, ITicket {
        
        public TicketClient() {
        }
        
        public TicketClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TicketClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TicketClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TicketClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public int Login(string user, string password) {
            return base.Channel.Login(user, password);
        }
        
        public System.Threading.Tasks.Task<int> LoginAsync(string user, string password) {
            return base.Channel.LoginAsync(user, password);
        }
        
        public Order[] GetNewOrdersByUser(string user) {
            return base.Channel.GetNewOrdersByUser(user);
        }
        
        public System.Threading.Tasks.Task<Order[]> GetNewOrdersByUserAsync(string user) {
            return base.Channel.GetNewOrdersByUserAsync(user);
        }
        
        public int UpdateOrder(string danhao, string lisence, decimal jihualiang, string zhidanren, string driverID, string unit, string spare2) {
            return base.Channel.UpdateOrder(danhao, lisence, jihualiang, zhidanren, driverID, unit, spare2);
        }
        
        public System.Threading.Tasks.Task<int> UpdateOrderAsync(string danhao, string lisence, decimal jihualiang, string zhidanren, string driverID, string unit, string spare2) {
            return base.Channel.UpdateOrderAsync(danhao, lisence, jihualiang, zhidanren, driverID, unit, spare2);
        }
        
        public Ticket GetTicketByDanHao(string danhao) {
            return base.Channel.GetTicketByDanHao(danhao);
        }
        
        public System.Threading.Tasks.Task<Ticket> GetTicketByDanHaoAsync(string danhao) {
            return base.Channel.GetTicketByDanHaoAsync(danhao);
        }
        
        public string[] GetUnits(string product) {
            return base.Channel.GetUnits(product);
        }
        
        public System.Threading.Tasks.Task<string[]> GetUnitsAsync(string product) {
            return base.Channel.GetUnitsAsync(product);
        }
        
        public int AddTicket(Ticket ticket) {
            return base.Channel.AddTicket(ticket);
        }
        
        public System.Threading.Tasks.Task<int> AddTicketAsync(Ticket ticket) {
            return base.Channel.AddTicketAsync(ticket);
        }
        
        public int AddMinTicket(MinTicket ticket) {
            return base.Channel.AddMinTicket(ticket);
        }
        
        public System.Threading.Tasks.Task<int> AddMinTicketAsync(MinTicket ticket) {
            return base.Channel.AddMinTicketAsync(ticket);
        }
        
        public int UpdateTicket(Ticket ticket) {
            return base.Channel.UpdateTicket(ticket);
        }
        
        public System.Threading.Tasks.Task<int> UpdateTicketAsync(Ticket ticket) {
            return base.Channel.UpdateTicketAsync(ticket);
        }
        
        public int CancelTicket(string danhao) {
            return base.Channel.CancelTicket(danhao);
        }
        
        public System.Threading.Tasks.Task<int> CancelTicketAsync(string danhao) {
            return base.Channel.CancelTicketAsync(danhao);
        }
        
        public Ticket[] GetFinishedTickets(string starttime, string endtime) {
            return base.Channel.GetFinishedTickets(starttime, endtime);
        }
        
        public System.Threading.Tasks.Task<Ticket[]> GetFinishedTicketsAsync(string starttime, string endtime) {
            return base.Channel.GetFinishedTicketsAsync(starttime, endtime);
        }
        
        public int UpdateLab(LabReport labreport) {
            return base.Channel.UpdateLab(labreport);
        }
        
        public System.Threading.Tasks.Task<int> UpdateLabAsync(LabReport labreport) {
            return base.Channel.UpdateLabAsync(labreport);
        }
        
        public DataResult GetShiJiLiang(string danhao) {
            return base.Channel.GetShiJiLiang(danhao);
        }
        
        public System.Threading.Tasks.Task<DataResult> GetShiJiLiangAsync(string danhao) {
            return base.Channel.GetShiJiLiangAsync(danhao);
        }
    }
}
