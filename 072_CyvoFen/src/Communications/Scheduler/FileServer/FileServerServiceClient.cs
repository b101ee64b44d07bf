#pragma warning disable 1591

namespace CyvoFen.Communications.Scheduler.FileServer {
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class FileServerServiceClient : System.ServiceModel.ClientBase<CyvoFen.Communications.Scheduler.FileServer.IFileServerService>, CyvoFen.Communications.Scheduler.FileServer.IFileServerService {
        
        public FileServerServiceClient() {
        }
        
        public FileServerServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public FileServerServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileServerServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public FileServerServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CyvoFen.Communications.Scheduler.FileServer.DownLoadFileInfo CyvoFen.Communications.Scheduler.FileServer.IFileServerService.GetFileByVersion(CyvoFen.Communications.Scheduler.FileServer.DownloadFileVersionRequest request) {
            return base.Channel.GetFileByVersion(request);
        }
        
        public System.DateTime GetFileByVersion(ref string FileName, ref int Version, out long Length, out System.IO.Stream FileByteStream) {
            CyvoFen.Communications.Scheduler.FileServer.DownloadFileVersionRequest inValue = new CyvoFen.Communications.Scheduler.FileServer.DownloadFileVersionRequest();
            inValue.FileName = FileName;
            inValue.Version = Version;
            CyvoFen.Communications.Scheduler.FileServer.DownLoadFileInfo retVal = ((CyvoFen.Communications.Scheduler.FileServer.IFileServerService)(this)).GetFileByVersion(inValue);
            FileName = retVal.FileName;
            Length = retVal.Length;
            Version = retVal.Version;
            FileByteStream = retVal.FileByteStream;
            return retVal.Date;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CyvoFen.Communications.Scheduler.FileServer.DownLoadFileInfo CyvoFen.Communications.Scheduler.FileServer.IFileServerService.GetFile(CyvoFen.Communications.Scheduler.FileServer.DownloadFileRequest request) {
            return base.Channel.GetFile(request);
        }
        
        public System.DateTime GetFile(ref string FileName, out long Length, out int Version, out System.IO.Stream FileByteStream) {
            CyvoFen.Communications.Scheduler.FileServer.DownloadFileRequest inValue = new CyvoFen.Communications.Scheduler.FileServer.DownloadFileRequest();
            inValue.FileName = FileName;
            CyvoFen.Communications.Scheduler.FileServer.DownLoadFileInfo retVal = ((CyvoFen.Communications.Scheduler.FileServer.IFileServerService)(this)).GetFile(inValue);
            FileName = retVal.FileName;
            Length = retVal.Length;
            Version = retVal.Version;
            FileByteStream = retVal.FileByteStream;
            return retVal.Date;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CyvoFen.Communications.Scheduler.FileServer.DownLoadFileInfo CyvoFen.Communications.Scheduler.FileServer.IFileServerService.GetFileByDate(CyvoFen.Communications.Scheduler.FileServer.DownloadFileDateRequest request) {
            return base.Channel.GetFileByDate(request);
        }
        
        public long GetFileByDate(ref System.DateTime Date, ref string FileName, out int Version, out System.IO.Stream FileByteStream) {
            CyvoFen.Communications.Scheduler.FileServer.DownloadFileDateRequest inValue = new CyvoFen.Communications.Scheduler.FileServer.DownloadFileDateRequest();
            inValue.Date = Date;
            inValue.FileName = FileName;
            CyvoFen.Communications.Scheduler.FileServer.DownLoadFileInfo retVal = ((CyvoFen.Communications.Scheduler.FileServer.IFileServerService)(this)).GetFileByDate(inValue);
            Date = retVal.Date;
            FileName = retVal.FileName;
            Version = retVal.Version;
            FileByteStream = retVal.FileByteStream;
            return retVal.Length;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CyvoFen.Communications.Scheduler.FileServer.SaveFileResponse CyvoFen.Communications.Scheduler.FileServer.IFileServerService.SaveFile(CyvoFen.Communications.Scheduler.FileServer.UpLoadFileInfo request) {
            return base.Channel.SaveFile(request);
        }
        
        public bool SaveFile(string FileName, long Length, System.IO.Stream FileByteStream) {
            CyvoFen.Communications.Scheduler.FileServer.UpLoadFileInfo inValue = new CyvoFen.Communications.Scheduler.FileServer.UpLoadFileInfo();
            inValue.FileName = FileName;
            inValue.Length = Length;
            inValue.FileByteStream = FileByteStream;
            CyvoFen.Communications.Scheduler.FileServer.SaveFileResponse retVal = ((CyvoFen.Communications.Scheduler.FileServer.IFileServerService)(this)).SaveFile(inValue);
            return retVal.Success;
        }
        
        public CyvoFenFileServer.FileManager.Implementation.FmFileInfo[] GetFileListing() {
            return base.Channel.GetFileListing();
        }
        
        public CyvoFenFileServer.FileManager.Implementation.FmFileInfo GetFileInfo(string filename) {
            return base.Channel.GetFileInfo(filename);
        }
        
        public bool SavePackage(CyvoFenFileServer.Dao.Dto.PackageDTO package) {
            return base.Channel.SavePackage(package);
        }
        
        public bool SaveTasks(CyvoFenFileServer.Dao.Dto.TasksDTO tasks) {
            return base.Channel.SaveTasks(tasks);
        }
        
        public bool SavePackageWithSchedule(CyvoFenFileServer.Dao.Dto.PackageDTO packageDTO, int schedule) {
            return base.Channel.SavePackageWithSchedule(packageDTO, schedule);
        }
        
        public bool ExecuteJob(System.Guid jobId) {
            return base.Channel.ExecuteJob(jobId);
        }
        
        public bool SetSchedule() {
            return base.Channel.SetSchedule();
        }
        
        public CyvoFenFileServer.Dao.Dto.PackageStatusDTO[] GetPackageStatus(System.Nullable<System.Guid> jobId, System.Nullable<System.Guid> packageId, System.Nullable<System.DateTime> minDate, System.Nullable<System.DateTime> maxDate) {
            return base.Channel.GetPackageStatus(jobId, packageId, minDate, maxDate);
        }
    }
}

#pragma warning restore 1591
