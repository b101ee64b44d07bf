/*
 * Holds the result of assigning locations to a team or removing them: an error code, a message
 * and, for each location that could not be assigned, a SessionsSummary describing the open session
 * that blocked it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.TeamManagement.Response
{
    [Serializable]
    [DataContract]
    public class AssignLocationsToTeamResponse
    {
        /// <summary>
        /// Defaults describe success with an empty list, so callers set only the fields that
        /// differ.
        /// </summary>
        public AssignLocationsToTeamResponse()
        {
            ErrorCode = ServerTeamsResponseCode.Success;
            ErrorMessage = string.Empty;
            ResponseData = new List<SessionsSummary>();
        }
        [DataMember]
        public ServerTeamsResponseCode ErrorCode { get; set; }
        [DataMember]
        public string ErrorMessage { get; set; }
        [DataMember]
        public List<SessionsSummary> ResponseData { get; set; }
    }
    
    public class SessionsSummary
    {
        public Guid SessionId { get; set; }
        public Guid LocationId { get; set; }
        public string LocationName { get; set; }
        public Guid OwnerId { get; set; }
        public string Remarks { get; set; }
    }
}
