namespace Renrotec.ServiceAgent.TorveTec.TorveTecPOSEventService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TorveTecPOSEventService.IPOSEventService")]
    public interface IPOSEventService {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IPOSEventService/EndOfDayComplete")]
        void EndOfDayComplete();
    }
}
