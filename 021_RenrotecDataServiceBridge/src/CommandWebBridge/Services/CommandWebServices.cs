namespace Renrotec.DataService.Bridge.CommandWebBridge.Services {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="PaidoutType", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DataService.ServiceBus.Da" +
        "taHandler.Commands")]
    public enum PaidoutType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Paidout = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Paidin = 1,
    }
}

namespace Renrotec.DataService.Bridge.CommandWebBridge.Services {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CommandWebBridge.Services.IPaymentService")]
    public interface IPaymentService {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPaymentService/SendCashoutCommand")]
        void SendCashoutCommand(Renrotec.DataService.Bridge.CommandWebBridge.Services.CashoutCommand command);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPaymentService/SendPaidoutCommand")]
        void SendPaidoutCommand(Renrotec.DataService.Bridge.CommandWebBridge.Services.PaidoutCommand command);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CommandWebBridge.Services.ILaborService")]
    public interface ILaborService {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/ILaborService/SendPunchCommand")]
        void SendPunchCommand(Renrotec.DataService.Bridge.CommandWebBridge.Services.PunchCommand command);
    }
}
