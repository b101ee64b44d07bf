namespace Renrotec.DataService.Bridge.CommandWebBridge.Services {
    using System;
    using System.Runtime.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="CashoutCommand", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.ServiceBus.Da" +
        "taHandler.Commands")]
    public partial class CashoutCommand : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime BusinessDate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CommandId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataSchemaVersion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SiteId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid UserId { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PaidoutCommand", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.ServiceBus.Da" +
        "taHandler.Commands")]
    public partial class PaidoutCommand : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime BusinessDate { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CommandId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataSchemaVersion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Renrotec.DataService.Bridge.CommandWebBridge.Services.PaidoutType PaidoutType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SiteId { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PunchCommand", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.ServiceBus.Da" +
        "taHandler.Commands")]
    public partial class PunchCommand : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CommandId { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Data { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int DataSchemaVersion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid SiteId { get; set; }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class PaymentServiceClient : System.ServiceModel.ClientBase<Renrotec.DataService.Bridge.CommandWebBridge.Services.IPaymentService>, Renrotec.DataService.Bridge.CommandWebBridge.Services.IPaymentService, System.IDisposable {
        
        public PaymentServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void SendCashoutCommand(Renrotec.DataService.Bridge.CommandWebBridge.Services.CashoutCommand command) {
            base.Channel.SendCashoutCommand(command);
        }
        
        public void SendPaidoutCommand(Renrotec.DataService.Bridge.CommandWebBridge.Services.PaidoutCommand command) {
            base.Channel.SendPaidoutCommand(command);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public partial class LaborServiceClient : System.ServiceModel.ClientBase<Renrotec.DataService.Bridge.CommandWebBridge.Services.ILaborService>, Renrotec.DataService.Bridge.CommandWebBridge.Services.ILaborService, System.IDisposable {
        
        public LaborServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void SendPunchCommand(Renrotec.DataService.Bridge.CommandWebBridge.Services.PunchCommand command) {
            base.Channel.SendPunchCommand(command);
        }
    }
}
