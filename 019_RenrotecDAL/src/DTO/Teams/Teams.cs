/*
 * Holds a timestamped list of Team. The constructor starts AllTeams empty, which DataContract
 * deserialization does not do.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Teams
{
    [Serializable]
    [DataContract]
    public class Teams
    {
        [DataMember]
        public DateTime TimeStamp { get; set; }
        [DataMember]
        public List<Team> AllTeams { get; set; }

        public Teams()
        {
            AllTeams = new List<Team>();
        }
    }
}
