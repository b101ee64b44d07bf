/*
 * Records one user's share in a team; Proration is a decimal stored exactly as given.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Teams
{
    [Serializable]
    [DataContract]
    public class TeamUser
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public decimal Proration { get; set; }
    }
}
