/*
 * Declares the team operations the rest of the program uses: creating and deleting numbered teams,
 * assigning locations and users to them, and finding which teams hold a location or a user.
 * Mutating calls take the acting device and user ids. Assignment calls report problems through an
 * error code in a response object rather than by throwing.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.Teams;
using Renrotec.TeamManagement.Response;

namespace Renrotec.TeamManagement
{
    public interface ITeamManager
    {
        Team CreateTeam(Guid deviceId, Guid userId);

		List<Team> CreateTeams(Guid deviceId, Guid userId, int numberOfTeams);

        bool DeleteTeam(Guid deviceId, Guid userId, int teamNumber);
        
        IEnumerable<Team> GetTeams();

        IList<TeamUser> GetTeamUsers(int teamNumber);

		AssignLocationsToTeamResponse AssignLocationsToTeam(Guid deviceId, Guid userId, int teamNumber, 
			IEnumerable<Guid> locationIds, bool isBatch = false);

		AssignLocationsToTeamResponse UnassignLocationsFromTeam(Guid deviceId, Guid userId, int teamNumber, 
			IEnumerable<Guid> locationIds, bool isBatch = false);

        AssignUsersToTeamResponse AssignUsersToTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> userIds);
        AssignUsersToTeamResponse UnassignUsersFromTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> userIds);

        Dictionary<int, List<Guid>> GetTeamLocations(IEnumerable<Guid> locationIds);
        /// <summary>
        /// Returns 0 when no team holds the location.
        /// </summary>
        int GetTeamAssignedToLocation(Guid locationId);
        string BuildJsonData(List<SessionsSummary> summary);
        List<int> GetTeamNumbersForUserId(Guid userId);
    }
}
