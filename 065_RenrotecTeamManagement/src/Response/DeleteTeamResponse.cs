/*
 * Carries the outcome of a team deletion as an error code, a message and a list of session
 * summaries, in the same shape as the location assignment response.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Renrotec.TeamManagement.Response
{
    [Serializable]
    [DataContract]
    public class DeleteTeamResponse
    {
        /// <summary>
        /// Defaults to success with an empty summary list.
        /// </summary>
        public DeleteTeamResponse()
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
}
