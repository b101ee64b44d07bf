/*
 * Pairs AreaRoleId and AreaId with an AreaLocAonly record; under DataContractSerializer only Area
 * is serialized, and the two ids are not.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class AreaRole
    {
        public Guid AreaRoleId { get; set; }

        public Guid AreaId { get; set; }

        [DataMember]
        public AreaLocAonly Area { get; set; }
    }
}
