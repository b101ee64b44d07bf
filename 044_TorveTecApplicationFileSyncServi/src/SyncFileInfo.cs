/*
 * Serializable description of one file, used as the dictionary key that GetSyncFiles returns. Path
 * keeps the string given to FileInfo, which the include step compares as an exact string.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace TorveTec.Application.FileSyncServices
{
    [DataContract]
    public class SyncFileInfo
    {
        public SyncFileInfo(FileInfo fileInfo)
        {
            Path = fileInfo.ToString();
            CreationTime = fileInfo.CreationTime;
            LastWriteTime = fileInfo.LastWriteTime;
            DirectoryName = fileInfo.DirectoryName;
        }

        public SyncFileInfo()
        {
        }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public DateTime CreationTime { get; set; }

        [DataMember]
        public DateTime LastWriteTime { get; set; }

        [DataMember]
        public string DirectoryName { get; set; }
    }
}
