/*
 * Serializable data contract for a published package, with every property a DataMember: id,
 * publish type and status codes, content, comments, dependants and timestamps. AppliedOn and
 * CachedOn are nullable, so a package can be sent before it has been applied or cached.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.TorveTec
{
    [Serializable]
    [DataContract]
    public class DataPackage
    {
        [DataMember]
        public Guid PackageId { get; set; }
        [DataMember]
        public int PublishType { get; set; }
        [DataMember]
        public string Content { get; set; }
        [DataMember]
        public string Comments { get; set; }
        [DataMember]
        public string Dependants { get; set; }
        [DataMember]
        public DateTime CreateDate { get; set; }
        [DataMember]
        public DateTime? AppliedOn { get; set; }
        [DataMember]
        public DateTime? CachedOn { get; set; }

        [DataMember]
        public int Status { get; set; }

        public DataPackage() { }

        /// <summary>
        /// Sets six of the nine properties; Dependants, AppliedOn and CachedOn stay null until
        /// assigned, while the parameterless constructor leaves every property at its default.
        /// </summary>
        public DataPackage(Guid id, int type, string content, string comment,
                           DateTime createdOn, int status)
        {
            this.PackageId = id;
            PublishType  = type;
            this.Content = content;
            this.Comments = comment;
            this.CreateDate = createdOn;
            this.Status = status;
            
        }
    }
}
