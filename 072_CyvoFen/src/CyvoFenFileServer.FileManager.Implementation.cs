namespace CyvoFen.Communications.Scheduler.FileServer {
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
[System.ServiceModel.ServiceContractAttribute(ConfigurationName="IFileServerService")]
public interface IFileServerService
{
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/GetFileByVersion", ReplyAction="http://tempuri.org/IFileServerService/GetFileByVersionResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsFileManagerException), Action="http://tempuri.org/IFileServerService/GetFileByVersionDifsFileManagerExceptionFault" +
        "", Name="DifsFileManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    DownLoadFileInfo GetFileByVersion(DownloadFileVersionRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/GetFile", ReplyAction="http://tempuri.org/IFileServerService/GetFileResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsFileManagerException), Action="http://tempuri.org/IFileServerService/GetFileDifsFileManagerExceptionFault", Name="DifsFileManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    DownLoadFileInfo GetFile(DownloadFileRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/GetFileByDate", ReplyAction="http://tempuri.org/IFileServerService/GetFileByDateResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsFileManagerException), Action="http://tempuri.org/IFileServerService/GetFileByDateDifsFileManagerExceptionFaul" +
        "t", Name="DifsFileManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    DownLoadFileInfo GetFileByDate(DownloadFileDateRequest request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/SaveFile", ReplyAction="http://tempuri.org/IFileServerService/SaveFileResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsFileManagerException), Action="http://tempuri.org/IFileServerService/SaveFileDifsFileManagerExceptionFault", Name="DifsFileManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    SaveFileResponse SaveFile(UpLoadFileInfo request);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/GetFileListing", ReplyAction="http://tempuri.org/IFileServerService/GetFileListingResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsFileManagerException), Action="http://tempuri.org/IFileServerService/GetFileListingDifsFileManagerExceptio" +
        "nFault", Name="DifsFileManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    CyvoFenFileServer.FileManager.Implementation.FmFileInfo[] GetFileListing();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/GetFileInfo", ReplyAction="http://tempuri.org/IFileServerService/GetFileInfoResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsFileManagerException), Action="http://tempuri.org/IFileServerService/GetFileInfoDifsFileManagerExceptionFault" +
        "", Name="DifsFileManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    CyvoFenFileServer.FileManager.Implementation.FmFileInfo GetFileInfo(string filename);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/SavePackage", ReplyAction="http://tempuri.org/IFileServerService/SavePackageResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsDataErrorException), Action="http://tempuri.org/IFileServerService/SavePackageDifsDataErrorExceptionFault" +
        "", Name="DifsDataErrorException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    bool SavePackage(CyvoFenFileServer.Dao.Dto.PackageDTO package);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/SaveTasks", ReplyAction="http://tempuri.org/IFileServerService/SaveTasksResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsDataErrorException), Action="http://tempuri.org/IFileServerService/SaveTasksDifsDataErrorExceptionFault", Name="DifsDataErrorException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    bool SaveTasks(CyvoFenFileServer.Dao.Dto.TasksDTO tasks);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/SavePackageWithSchedule", ReplyAction="http://tempuri.org/IFileServerService/SavePackageWithScheduleResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsDataErrorException), Action="http://tempuri.org/IFileServerService/SavePackageWithScheduleDifsDataErrorException" +
        "Fault", Name="DifsDataErrorException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    bool SavePackageWithSchedule(CyvoFenFileServer.Dao.Dto.PackageDTO packageDTO, int schedule);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/ExecuteJob", ReplyAction="http://tempuri.org/IFileServerService/ExecuteJobResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsMessageManagerException), Action="http://tempuri.org/IFileServerService/ExecuteJobDifsMessageManagerExcept" +
        "ionFault", Name="DifsMessageManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsTaskManagerException), Action="http://tempuri.org/IFileServerService/ExecuteJobDifsTaskManagerExceptionF" +
        "ault", Name="DifsTaskManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    bool ExecuteJob(System.Guid jobId);
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/SetSchedule", ReplyAction="http://tempuri.org/IFileServerService/SetScheduleResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsDataErrorException), Action="http://tempuri.org/IFileServerService/SetScheduleDifsDataErrorExceptionFault" +
        "", Name="DifsDataErrorException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    bool SetSchedule();
    
    [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileServerService/GetPackageStatus", ReplyAction="http://tempuri.org/IFileServerService/GetPackageStatusResponse")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsTaskManagerException), Action="http://tempuri.org/IFileServerService/GetPackageStatusDifsTaskManagerException" +
        "Fault", Name="DifsTaskManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    [System.ServiceModel.FaultContractAttribute(typeof(CyvoFenFileServer.Exceptions.DifsDataErrorException), Action="http://tempuri.org/IFileServerService/GetPackageStatusDifsDataErrorExcept" +
        "ionFault", Name="DifsDataErrorException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    CyvoFenFileServer.Dao.Dto.PackageStatusDTO[] GetPackageStatus(System.Nullable<System.Guid> jobId, System.Nullable<System.Guid> packageId, System.Nullable<System.DateTime> minDate, System.Nullable<System.DateTime> maxDate);
}
}
