namespace Renrotec.ServiceAgent.TorveTec.TorveTecMELVAVELCommunicationService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.vendor.example/2011/12/TorveTec", ConfigurationName="TorveTecMELVAVELCommunicationService.IECMCommunicationService")]
    public interface IECMCommunicationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/TorveTec/IECMCommunicationService/RegisterNewDevice" +
            "", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IECMCommunicationService/RegisterNewDeviceResponse" +
            "")]
        System.Guid RegisterNewDevice(System.Guid registrationId, string deviceCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/TorveTec/IECMCommunicationService/GetDispatchToken" +
            "", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IECMCommunicationService/GetDispatchTokenResponse" +
            "")]
        string GetDispatchToken(System.Guid userId);
    }
    
}
