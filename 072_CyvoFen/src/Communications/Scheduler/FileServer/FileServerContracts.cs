#pragma warning disable 1591

// Message and data contracts of the DIFS file server's IFileServerService, as its service reference describes them.
namespace CyvoFen.Communications.Scheduler.FileServer {
    
    /// <summary>
    /// IsWrapped with this WrapperName and namespace puts the body inside a DownloadFileRequest
    /// element, which must match what the server expects on the wire.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadFileRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownloadFileRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string FileName;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadFileVersionRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownloadFileVersionRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string FileName;
        
        /// <summary>
        /// Order sets the body element sequence: FileName first, then Version.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public int Version;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownloadFileDateRequest", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownloadFileDateRequest {
        
        /// <summary>
        /// Here Date comes before FileName, Order 0 then 1, and that is their element order on the
        /// wire.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.DateTime Date;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string FileName;
    }
    
    /// <summary>
    /// Every field except the stream is a header, because a streamed body may hold only the Stream
    /// member.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="DownLoadFileInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DownLoadFileInfo {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public System.DateTime Date;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string FileName;
        
        /// <summary>
        /// Length is a long, so file sizes beyond int.MaxValue bytes fit.
        /// </summary>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public long Length;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public int Version;
        
        /// <summary>
        /// As the only body member, the stream lets the file move without buffering all of it in
        /// one message.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream FileByteStream;
    }
    
    /// <summary>
    /// Upload request: name and length go as headers and the bytes as the stream body; no version
    /// or date is sent.
    /// </summary>
    [System.ServiceModel.MessageContractAttribute(WrapperName="UpLoadFileInfo", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class UpLoadFileInfo {
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public string FileName;
        
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://tempuri.org/")]
        public long Length;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.IO.Stream FileByteStream;
    }
    
    [System.ServiceModel.MessageContractAttribute(WrapperName="SaveFileResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class SaveFileResponse {
        
        /// <summary>
        /// The reply body holds this single flag in a wrapped SaveFileResponse element.
        /// </summary>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public bool Success;
    }
}

namespace CyvoFenFileServer.FileManager.Implementation {
    
    /// <summary>
    /// Declares only a Name and Namespace with no data members, so the type keeps the server's
    /// contract name, and any content of the element is not read into it.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="FmFileInfo", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.FileManager.Implementation")]
    public class FmFileInfo {
    }
}

namespace CyvoFenFileServer.Dao.Dto {
    
    /// <summary>
    /// The DTO contracts are likewise empty, each named and namespaced as its server type.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="PackageDTO", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Dao.Dto")]
    public class PackageDTO {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="TasksDTO", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Dao.Dto")]
    public class TasksDTO {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="PackageStatusDTO", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Dao.Dto")]
    public class PackageStatusDTO {
    }
}

namespace CyvoFenFileServer.Exceptions {
    
    /// <summary>
    /// The exception contracts are empty as well, under the server's Exceptions namespace, so they
    /// carry no fields.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="DifsFileManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    public class DifsFileManagerException {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="DifsDataErrorException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    public class DifsDataErrorException {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="DifsMessageManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    public class DifsMessageManagerException {
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="DifsTaskManagerException", Namespace="http://schemas.datacontract.org/2004/07/CyvoFenFileServer.Exceptions")]
    public class DifsTaskManagerException {
    }
}

#pragma warning restore 1591
