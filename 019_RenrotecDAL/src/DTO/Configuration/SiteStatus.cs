/*
 * Reports two open flags, one for the whole site and one for guest-facing service, as data
 * members.
 */
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Configuration;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class SiteStatus
    {
        [DataMember]
        public bool IsGuestFacingOpen { get; set; }

        [DataMember]
        public bool IsSiteOpen { get; set; }
    }
}
