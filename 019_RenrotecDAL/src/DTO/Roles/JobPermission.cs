/*
 * Joins a job to a permission by id and also carries the Permission record itself; all four
 * members are serialized.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class JobPermission
    {
        [DataMember]
        public Guid JobPermissionId { get; set; }

        [DataMember]
        public Guid JobId { get; set; }

        [DataMember]
        public Guid PermissionId { get; set; }

        [DataMember]
        public Permission Permission { get; set; }
    }
}
