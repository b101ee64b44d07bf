/*
 * Describes one folder to scan: its path, path suffixes to drop, files to restore afterwards, and
 * whether subfolders are searched.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace TorveTec.Application.FileSyncServices
{
    [DataContract]
    public class SyncFolder
    {
        /// <summary>
        /// Empty lists let GetSyncFiles iterate folders that set only Path without null checks;
        /// scanning defaults to the top level only.
        /// </summary>
        public SyncFolder()
        {
            ExcludedPatters = new List<string>();
            IncludedFiles = new List<string>();
            SearchOption = SearchOption.TopDirectoryOnly;
        }


        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public List<string> ExcludedPatters { get; set; }

        [DataMember]
        public List<string> IncludedFiles { get; set; }

        [DataMember]
        public SearchOption SearchOption { get; set; }
    }
}
