using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.SearchResults;

namespace Renrotec.DataService.Agent.CheckDataReaderService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.vendor.example/2011/12/Renrotec.DataService", ConfigurationName="CheckDataReaderService.DataReaderService")]
    public interface DataReaderService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetCheckSearchResu" +
            "lts", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetCheckSearchResu" +
            "ltsResponse")]
        System.Collections.Generic.List<CheckResult> GetCheckSearchResults(CheckSearchCriteria searchCriteria);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetCompressedCheck" +
            "SearchResults", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetCompressedCheck" +
            "SearchResultsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CheckSearchCriteria))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<CheckResult>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(CheckResult))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<Payment>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Payment))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<Gratuity>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Gratuity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<OrderItem>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(OrderItem))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(UserSession))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Customer))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<SessionOwner>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(SessionOwner))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<int>))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.Generic.List<System.Guid>))]
        object GetCompressedCheckSearchResults(CheckSearchCriteria searchCriteria);
    }
}
