namespace TorveTec.Application.ServerSyncManager.FileTransferService {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="FileTransferService.IFileTransfer")]
    public interface IFileTransfer {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransfer/GetSyncFiles", ReplyAction="http://tempuri.org/IFileTransfer/GetSyncFilesResponse")]
        System.Collections.Generic.Dictionary<SyncFileInfo, byte[]> GetSyncFiles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransfer/GetSyncFiles", ReplyAction="http://tempuri.org/IFileTransfer/GetSyncFilesResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<SyncFileInfo, byte[]>> GetSyncFilesAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransfer/GetFile", ReplyAction="http://tempuri.org/IFileTransfer/GetFileResponse")]
        System.IO.Stream GetFile(string file);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransfer/GetFile", ReplyAction="http://tempuri.org/IFileTransfer/GetFileResponse")]
        System.Threading.Tasks.Task<System.IO.Stream> GetFileAsync(string file);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransfer/FileExists", ReplyAction="http://tempuri.org/IFileTransfer/FileExistsResponse")]
        bool FileExists(string file);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IFileTransfer/FileExists", ReplyAction="http://tempuri.org/IFileTransfer/FileExistsResponse")]
        System.Threading.Tasks.Task<bool> FileExistsAsync(string file);
    }
}
