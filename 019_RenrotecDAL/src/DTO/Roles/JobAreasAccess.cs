/*
 * Joins a job to an area. JobAreasAccessId, JobId and AreaId are required members, and the
 * optional Area carries the AreaLocAonly record for that area.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class JobAreasAccess
    {
        [DataMember(IsRequired = true, Name = "JobAreasAccessId")]
        public Guid JobAreasAccessId { get; set; }

        [DataMember(IsRequired = true, Name = "JobId")]
        public Guid JobId { get; set; }

        [DataMember(IsRequired = true, Name = "AreaId")]
        public Guid AreaId { get; set; }

        [DataMember]
        public AreaLocAonly Area { get; set; }
    }
}
