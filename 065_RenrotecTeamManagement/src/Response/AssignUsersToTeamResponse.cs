/*
 * Holds the result of adding or removing team members: an error code, a message and the team as it
 * stands afterwards.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Renrotec.DAL.DTO.Teams;

namespace Renrotec.TeamManagement.Response
{
    [Serializable]
    [DataContract]
    public class AssignUsersToTeamResponse
    {
        /// <summary>
        /// Starts as success with an empty Team, so Team is set on a fresh instance.
        /// </summary>
        public AssignUsersToTeamResponse()
        {
            ErrorCode = ServerTeamsResponseCode.Success;
            ErrorMessage = string.Empty;
            Team = new Team();
        }
        [DataMember]
        public ServerTeamsResponseCode ErrorCode { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public Team Team { get; set; }
    }
}
