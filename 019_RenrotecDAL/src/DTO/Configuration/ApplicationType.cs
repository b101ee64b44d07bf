/*
 * Identifies an application type by id, name, description and a version string; every member is an
 * optional data member, so missing data leaves it at its default value.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class ApplicationType
    {
        [DataMember]
        public virtual Guid ApplicationTypeId { get; set; }
        [DataMember]
        public virtual String Name { get; set; }
        [DataMember]
        public virtual String Description { get; set; }
        [DataMember]
        public virtual String Version { get; set; }
    }
}
