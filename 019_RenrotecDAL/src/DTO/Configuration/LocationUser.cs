/*
 * Links one user to one location by their ids, with its own id for the link row.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class LocationUser
    {
        [DataMember]
        public Guid LocationUserId { get; set; }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
    }
}
