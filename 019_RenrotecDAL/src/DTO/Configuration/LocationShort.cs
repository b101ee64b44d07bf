/*
 * Carries only a location id, as a serializable reduced form of a location.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class LocationShort
    {
        [DataMember]
        public Guid LocationId { get; set; }
    }
}
