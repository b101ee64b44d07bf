/*
 * Declares the WCF contract for team management, with each operation a POST endpoint that takes
 * and returns XML in wrapped bodies. Every call carries the calling device id and the acting user
 * id, and existing teams are addressed by an integer team number. No fault contract is declared
 * here, so any error reaches clients as an untyped fault.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel.Web;
using System.ServiceModel;
using Renrotec.TeamManagement.Response;
using Renrotec.DAL.DTO.Teams;

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface ITeamService
    {
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        Team CreateTeam(Guid deviceId, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Team> CreateTeams(Guid deviceId, Guid userId, int numberOfTeams);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        DeleteTeamResponse DeleteTeam(Guid deviceId, Guid userId, int teamNumber);

        /// <summary>
        /// The default of false for isBatch applies only to callers compiling against this
        /// interface, because C# default values are not part of the WCF operation contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        AssignLocationsToTeamResponse AssignLocationsToTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> locationIds, bool isBatch = false);

        /// <summary>
        /// Unlike UnassignUsersFromTeam, this takes no team number, only the location ids, yet it
        /// returns the same response type as the assign call.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        AssignLocationsToTeamResponse UnassignLocationsFromTeam(Guid deviceId, Guid userId, IEnumerable<Guid> locationIds, bool isBatch = false);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        AssignUsersToTeamResponse AssignUsersToTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> userIds);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        AssignUsersToTeamResponse UnassignUsersFromTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> userIds);

        [OperationContract]
        [WebInvoke(Method = "POST", ResponseFormat = WebMessageFormat.Xml, BodyStyle = WebMessageBodyStyle.Wrapped)]
        List<Team> GetAllTeams(Guid deviceId, Guid userId);
    }
}
