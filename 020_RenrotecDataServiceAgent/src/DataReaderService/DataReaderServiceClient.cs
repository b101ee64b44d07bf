namespace Renrotec.DataService.Agent.DataReaderService {
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="UserSessionData", Namespace="http://www.vendor.example/2011/12/Renrotec.DataService")]
    public partial class UserSessionData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SiteId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionData { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AuditLogSessionData", Namespace="http://www.vendor.example/2011/12/Renrotec.DataService")]
    public partial class AuditLogSessionData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SiteId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionData { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PunchData", Namespace="http://www.vendor.example/2011/12/Renrotec.DataService")]
    public partial class PunchData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PaidoutData", Namespace="http://www.vendor.example/2011/12/Renrotec.DataService")]
    public partial class PaidoutData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CashoutData", Namespace="http://www.vendor.example/2011/12/Renrotec.DataService")]
    public partial class CashoutData : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class DataReaderServiceClient : System.ServiceModel.ClientBase<Renrotec.DataService.Agent.DataReaderService.DataReaderService>, Renrotec.DataService.Agent.DataReaderService.DataReaderService {
        
        public DataReaderServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public UserSessionData[] GetAllUserSessionDataForCheckNumber(System.Guid siteId, System.DateTime bd, int checkNumber) {
            return base.Channel.GetAllUserSessionDataForCheckNumber(siteId, bd, checkNumber);
        }
        
        public UserSessionData GetUserSessionDataForCheckNumber(System.Guid siteId, System.DateTime bd, int checkNumber) {
            return base.Channel.GetUserSessionDataForCheckNumber(siteId, bd, checkNumber);
        }
        
        public UserSessionData GetUserSessionDataForCheckId(System.Guid checkId) {
            return base.Channel.GetUserSessionDataForCheckId(checkId);
        }
        
        public UserSessionData[] GetUserSessionDataForBusinessDate(System.Guid siteId, System.DateTime businessDate) {
            return base.Channel.GetUserSessionDataForBusinessDate(siteId, businessDate);
        }
        
        public Renrotec.DAL.DTO.Composite.ResendDataResponse[] GetUserSessionDataForBusinessDate2(System.Guid siteId, System.DateTime startBusinessDate, System.DateTime endBusinessDate) {
            return base.Channel.GetUserSessionDataForBusinessDate2(siteId, startBusinessDate, endBusinessDate);
        }
        
        public UserSessionData GetUserSessionData(System.Guid userSessionId) {
            return base.Channel.GetUserSessionData(userSessionId);
        }
        
        public AuditLogSessionData GetAuditLogSessionData(System.Guid auditSessionLogId) {
            return base.Channel.GetAuditLogSessionData(auditSessionLogId);
        }
        
        public PunchData[] GetPunches(System.Guid siteId, System.DateTime businessDate) {
            return base.Channel.GetPunches(siteId, businessDate);
        }
        
        public Renrotec.DAL.DTO.Composite.ResendDataResponse[] GetPunches2(System.Guid siteId, System.DateTime startBusinessDate, System.DateTime endBusinessDate) {
            return base.Channel.GetPunches2(siteId, startBusinessDate, endBusinessDate);
        }
        
        public PaidoutData[] GetPaidouts(System.Guid siteId, System.DateTime businessDate) {
            return base.Channel.GetPaidouts(siteId, businessDate);
        }
        
        public CashoutData[] GetCashouts(System.Guid siteId, System.DateTime businessDate) {
            return base.Channel.GetCashouts(siteId, businessDate);
        }
    }
}
