/*
 * Service contract that exposes the checksum listing, file streaming and existence check
 * implemented by FileTransfer to remote callers.
 */
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;

namespace TorveTec.Application.FileSyncServices
{
    [ServiceContract]
    public interface IFileTransfer
    {
        [OperationContract]
        Dictionary<SyncFileInfo, byte[]> GetSyncFiles();

        [OperationContract]
        Stream GetFile(string file);

        [OperationContract]
        bool FileExists(string file);
    }

}
