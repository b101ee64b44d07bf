namespace TorveTec.DistributedServices.ServiceHost.ListenerUpdateService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class UpdateServiceClient : System.ServiceModel.ClientBase<IUpdateService>, IUpdateService {
        
        public UpdateServiceClient() {
        }
        
        public UpdateServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public void StartPendingUpdate() {
            base.Channel.StartPendingUpdate();
        }
    }
}
