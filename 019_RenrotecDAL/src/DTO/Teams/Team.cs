/*
 * Holds a numbered team with its users and location ids. The constructor creates both lists empty,
 * but DataContract deserialization skips constructors and can leave them null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Teams
{
    [Serializable]
    [DataContract]
    public class Team
    {
        [DataMember]
        public int Number { get; set; }
        [DataMember]
        public IEnumerable<TeamUser> TeamUsers { get; set; }
        [DataMember]
        public List<Guid> LocaltionIds { get; set; }

        public Team()
        {
            TeamUsers = new List<TeamUser>();
            LocaltionIds = new List<Guid>();
        }
    }
}
