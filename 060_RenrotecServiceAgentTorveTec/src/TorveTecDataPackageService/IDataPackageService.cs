namespace Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.vendor.example/2011/12/TorveTec", ConfigurationName="TorveTecDataPackageService.IDataPackageService")]
    public interface IDataPackageService {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/ProcessSelectedPackages" +
            "")]
        void ProcessSelectedPackages(System.Guid key, System.Collections.Generic.List<System.Guid> packageIds);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/ProcessSelectedPackages" +
            "")]
        System.IAsyncResult BeginProcessSelectedPackages(System.Guid key, System.Collections.Generic.List<System.Guid> packageIds, System.AsyncCallback callback, object asyncState);
        
        void EndProcessSelectedPackages(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/PendingUpdatesExist", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/PendingUpdatesExistRespo" +
            "nse")]
        bool PendingUpdatesExist();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/PendingUpdatesExist", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/PendingUpdatesExistRespo" +
            "nse")]
        System.IAsyncResult BeginPendingUpdatesExist(System.AsyncCallback callback, object asyncState);
        
        bool EndPendingUpdatesExist(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/GetPendingUpdates", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/GetPendingUpdatesRespo" +
            "nse")]
        System.Collections.Generic.List<global::Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService.DataPackage> GetPendingUpdates();
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/GetPendingUpdates", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/GetPendingUpdatesRespo" +
            "nse")]
        System.IAsyncResult BeginGetPendingUpdates(System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<global::Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService.DataPackage> EndGetPendingUpdates(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/GetAppliedUpdates", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/GetAppliedUpdatesResponse" +
            "")]
        System.Collections.Generic.List<global::Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService.DataPackage> GetAppliedUpdates(System.DateTime startDate, System.Nullable<System.DateTime> endDate);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/GetAppliedUpdates", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/GetAppliedUpdatesResponse" +
            "")]
        System.IAsyncResult BeginGetAppliedUpdates(System.DateTime startDate, System.Nullable<System.DateTime> endDate, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<global::Renrotec.ServiceAgent.TorveTec.TorveTecDataPackageService.DataPackage> EndGetAppliedUpdates(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/UpdatePayloadStatus", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/UpdatePayloadStatusResp" +
            "onse")]
        bool UpdatePayloadStatus(System.Guid notificationPayloadId, int status);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/UpdatePayloadStatus", ReplyAction="http://www.vendor.example/2011/12/TorveTec/IDataPackageService/UpdatePayloadStatusResp" +
            "onse")]
        System.IAsyncResult BeginUpdatePayloadStatus(System.Guid notificationPayloadId, int status, System.AsyncCallback callback, object asyncState);
        
        bool EndUpdatePayloadStatus(System.IAsyncResult result);
    }
}
