namespace Renrotec.DataService.Agent.DataReaderService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.vendor.example/2011/12/Renrotec.DataService", ConfigurationName="DataReaderService.DataReaderService")]
    public interface DataReaderService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetAllUserSes" +
            "sionDataForCheckNumber", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetAllUserSes" +
            "sionDataForCheckNumberResponse")]
        UserSessionData[] GetAllUserSessionDataForCheckNumber(System.Guid siteId, System.DateTime bd, int checkNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataForCheckNumber", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataForCheckNumberResponse")]
        UserSessionData GetUserSessionDataForCheckNumber(System.Guid siteId, System.DateTime bd, int checkNumber);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataForCheckId", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataForCheckIdResponse")]
        UserSessionData GetUserSessionDataForCheckId(System.Guid checkId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataForBusinessDate", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataForBusinessDateResponse")]
        UserSessionData[] GetUserSessionDataForBusinessDate(System.Guid siteId, System.DateTime businessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataForBusinessDate2", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataForBusinessDate2Response")]
        Renrotec.DAL.DTO.Composite.ResendDataResponse[] GetUserSessionDataForBusinessDate2(System.Guid siteId, System.DateTime startBusinessDate, System.DateTime endBusinessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ata", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetUserSessionD" +
            "ataResponse")]
        UserSessionData GetUserSessionData(System.Guid userSessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetAuditLogSess" +
            "ionData", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetAuditLogSess" +
            "ionDataResponse")]
        AuditLogSessionData GetAuditLogSessionData(System.Guid auditSessionLogId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetPunches", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetPunchesRespon" +
            "se")]
        PunchData[] GetPunches(System.Guid siteId, System.DateTime businessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetPunches2", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetPunches2R" +
            "esponse")]
        Renrotec.DAL.DTO.Composite.ResendDataResponse[] GetPunches2(System.Guid siteId, System.DateTime startBusinessDate, System.DateTime endBusinessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetPaidouts", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetPaidoutsRe" +
            "sponse")]
        PaidoutData[] GetPaidouts(System.Guid siteId, System.DateTime businessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetCashouts", ReplyAction="http://www.vendor.example/2011/12/Renrotec.DataService/DataReaderService/GetCashoutsRes" +
            "ponse")]
        CashoutData[] GetCashouts(System.Guid siteId, System.DateTime businessDate);
    }
}
