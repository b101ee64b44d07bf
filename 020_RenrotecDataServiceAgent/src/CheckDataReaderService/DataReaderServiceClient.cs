namespace Renrotec.DataService.Agent.CheckDataReaderService {
    using System.Runtime.Serialization;
    using Renrotec.OrderManagement.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Gratuity", Namespace="http://www.vendor.example/2011/12/Renrotec.DataService")]
    public partial class Gratuity : object {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="SessionOwner", Namespace="http://www.vendor.example/2011/12/Renrotec.DataService")]
    public partial class SessionOwner : object {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DataReaderServiceClient : System.ServiceModel.ClientBase<Renrotec.DataService.Agent.CheckDataReaderService.DataReaderService>, Renrotec.DataService.Agent.CheckDataReaderService.DataReaderService {
        
        public DataReaderServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Collections.Generic.List<Renrotec.OrderManagement.Data.SearchResults.CheckResult> GetCheckSearchResults(CheckSearchCriteria searchCriteria) {
            return base.Channel.GetCheckSearchResults(searchCriteria);
        }
        
        public object GetCompressedCheckSearchResults(CheckSearchCriteria searchCriteria) {
            return base.Channel.GetCompressedCheckSearchResults(searchCriteria);
        }
    }
}
