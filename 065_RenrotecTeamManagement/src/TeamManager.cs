/*
 * Keeps numbered teams, their members and their locations in the team cache of the injected cache
 * manager. Methods fetch Team objects from the live cached list through GetTeams, change them in
 * place, and then save by passing the whole CacheData to UpdateTeamCache with the acting device
 * and user. Location assignment asks the shared session manager who owns any open session at a
 * location. New team numbers start at 1, so 0 can mean no team.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Renrotec.CacheManagement;
using Renrotec.DAL.DTO.Teams;
using Renrotec.SessionManagement;
using Renrotec.TeamManagement.Response;
using log4net;
using Renrotec.ConfigurationManagement;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO.Configuration;
using Newtonsoft.Json;
using Renrotec.Common.Utils;
using Renrotec.Common.Topic;
using Renrotec.Common.Messages;

namespace Renrotec.TeamManagement
{
    public class TeamManager : ITeamManager
    {
        private readonly ICacheManager _cacheManager;
        /// <summary>
        /// Static, so every TeamManager instance uses the same session manager to find sessions by
        /// location.
        /// </summary>
        internal static ISessionManager sessionManager = SessionManager.CreateInstance();

        /// <summary>
        /// Static subject shared by all instances; PublishedMessages wraps it with Synchronize so
        /// subscribers receive notifications one at a time even when they are raised from several
        /// threads.
        /// </summary>
        private static readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();

        public static IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; } = _publishedMessages.Synchronize();

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static ConfigurationManager cm = new ConfigurationManager();

        /// <summary>
        /// Throws ArgumentNullException when no cache manager is supplied, since every team
        /// operation reads and writes through it.
        /// </summary>
        public TeamManager(ICacheManager cacheManager)
        {
            if (cacheManager == null)
            {
                throw new ArgumentNullException("cacheManager");
            }

            _cacheManager = cacheManager;
        }

        /// <summary>
        /// Numbers the new team from the existing numbers, adds it to the cached list and saves the
        /// cache. When the cache is not valid, the number list stays empty and the team gets number
        /// 1.
        /// </summary>
        public Team CreateTeam(Guid deviceId, Guid userId)
        {
            var team = new Team();
            var teamNumbers = new List<int>();

            if (_cacheManager.Teams.IsValidCache)
            {
                teamNumbers = GetTeams().OrderBy(t => t.Number).Select(t => t.Number).ToList();
            }

            team.Number = GetFirstAvailableTeamNumber(teamNumbers);
            _cacheManager.Teams.CacheData.AllTeams.Add(team);
            _cacheManager.UpdateTeamCache(deviceId, userId, _cacheManager.Teams.CacheData);
            
            return team;
        }

		/// <summary>
		/// Adds numberOfTeams teams and saves the cache once at the end; a count of zero or less
		/// adds nothing but still saves.
		/// </summary>
		public List<Team> CreateTeams(Guid deviceId, Guid userId, int numberOfTeams)
		{
			var teamNumbers = new List<int>();

			if (_cacheManager.Teams.IsValidCache)
			{
				teamNumbers = GetTeams().OrderBy(t => t.Number).Select(t => t.Number).ToList();
			}

			var teams = new List<Team>();
			for (var i=0; i<numberOfTeams; i++)
			{
				// The list is sorted again each round because the previous number is appended at
				// the end and GetFirstAvailableTeamNumber expects ascending order. Starting from 1
				// and 3, the first team gets 2, the list becomes 1, 3, 2 and sorts to 1, 2, 3, and
				// the next team gets 4.
				teamNumbers.Sort();
				var team = new Team();
				team.Number = GetFirstAvailableTeamNumber(teamNumbers);
				teamNumbers.Add(team.Number);
				_cacheManager.Teams.CacheData.AllTeams.Add(team);
				teams.Add(team);
			}

			_cacheManager.UpdateTeamCache(deviceId, userId, _cacheManager.Teams.CacheData);
			return teams;
		}

        /// <summary>
        /// Replaces the cached list with all teams except the given number and returns whether the
        /// cache update succeeded. When no team has that number, it returns false and leaves the
        /// cache unchanged.
        /// </summary>
        public bool DeleteTeam(Guid deviceId, Guid userId, int teamNumber)
        {
            if (GetTeams().FirstOrDefault(t => t.Number == teamNumber) != null)
            {
                var teams = GetTeams().Where(t => t.Number != teamNumber).ToList();
                _cacheManager.Teams.CacheData.AllTeams = teams;
                return _cacheManager.UpdateTeamCache(deviceId, userId, _cacheManager.Teams.CacheData);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the cached list itself, so changes made to the returned teams are changes to the
        /// data that UpdateTeamCache saves.
        /// </summary>
        public IEnumerable<Team> GetTeams()
        {
            return _cacheManager.Teams.CacheData.AllTeams;
        }

        /// <summary>
        /// Returns a copy of the team's members, or an empty list when no team has that number.
        /// </summary>
        public IList<TeamUser> GetTeamUsers(int teamNumber)
        {
            if (GetTeams().FirstOrDefault(o => o.Number == teamNumber) == null)
            {
                return new List<TeamUser>();
            }

            return GetTeams().FirstOrDefault(o => o.Number == teamNumber).TeamUsers.ToList();
        }

		/// <summary>
		/// The team must exist and have at least one member. A location already on the team is
		/// skipped. Any other location is moved onto this team unless an open session there is
		/// owned by someone outside it; each refused location adds a SessionsSummary. The cache is
		/// saved only when nothing was refused.
		/// </summary>
		public AssignLocationsToTeamResponse AssignLocationsToTeam(Guid deviceId, Guid userId, int teamNumber,
			IEnumerable<Guid> locationIds, bool isBatch = false)
        {
            Team team = GetTeams().FirstOrDefault(t => t.Number == teamNumber);
            if (team == null)
            {
                return new AssignLocationsToTeamResponse() { ErrorCode = ServerTeamsResponseCode.TeamNotFound, ErrorMessage = CommonResource.team_not_found };
            }

            if (!team.TeamUsers.Any())
            {
                return new AssignLocationsToTeamResponse() { ErrorCode = ServerTeamsResponseCode.TeamHasNoMembers, ErrorMessage = CommonResource.team_has_no_members };
            }
            
			// The filter is lazy and checks the team's current locations as each id is reached, so
			// a repeated id is skipped once its first copy has been added.
			var locationIdsToBeAssigned = locationIds.Where(l => team.LocaltionIds.All(m => l != m));

            var sessionsSummary = new List<SessionsSummary>();
            foreach (var clientLocId in locationIdsToBeAssigned)
            {
                var clientSession = sessionManager.GetUserSessionByLocationId(clientLocId);

                if (clientSession == null)
                {
                    RemoveLocationFromOtherTeamsList(clientLocId, teamNumber);
                    team.LocaltionIds.Add(clientLocId);
                }
                else if (team.TeamUsers.Any(u => u.UserId == clientSession.OwnerId) ||
						clientSession.OwnerId == SystemSettings.RenrotecSystemUserId)
                {
                    // A session owned by a team member or by the system user does not block the
                    // move.
                    RemoveLocationFromOtherTeamsList(clientLocId, teamNumber);
                    team.LocaltionIds.Add(clientLocId);
                }
                else
                {
                    // The session owner is not on the team, so the location stays where it is and
                    // the session, location name and owner are reported.
                    SessionsSummary summary = new SessionsSummary();
                    summary.SessionId = clientSession.SessionId;
                    summary.LocationId = clientLocId;
                    var location = cm.GetLocationById(clientSession.LocationId);
                    summary.LocationName = location.Name;
                    summary.OwnerId = clientSession.OwnerId;
                    summary.Remarks = string.Format(CommonResource.session_owner_not_part_of_team,
                        clientSession.OwnerId, teamNumber);
                    sessionsSummary.Add(summary);
                }
            }

            // On refusal, locations accepted earlier in the loop are already in the team object
            // held in the cache data, but UpdateTeamCache is not called.
            if (sessionsSummary.Count() == 0)
            {
				_cacheManager.UpdateTeamCache(deviceId, userId, _cacheManager.Teams.CacheData, isBatch);

				return new AssignLocationsToTeamResponse() { ErrorMessage = CommonResource.location_successfully_assigned_to_team };
            }
            else
            {
                return new AssignLocationsToTeamResponse()
                {
                    ErrorCode = ServerTeamsResponseCode.SessionOwnerNotInTeam,
                    ErrorMessage = CommonResource.server_teams_one_or_more_errors_occurred,
                    ResponseData = sessionsSummary
                };
            }
        }

        /// <summary>
        /// Removes the locations from the team and resets the team number of any open session at
        /// them to 0, then saves the cache. Returns OperationFailed if saving fails and
        /// TeamNotFound if no team has that number.
        /// </summary>
        public AssignLocationsToTeamResponse UnassignLocationsFromTeam(Guid deviceId, Guid userId, int teamNumber, 
			IEnumerable<Guid> locationIds, bool isBatch = false)
        {
            var team = GetTeams().FirstOrDefault(t => t.Number == teamNumber);
            if (team != null)
            {
                foreach (var clientLocId in locationIds)
                {
					team.LocaltionIds.Remove(clientLocId);

					var clientSession = sessionManager.GetUserSessionByLocationId(clientLocId);
					if (clientSession != null)
					{
						clientSession.TeamNumber = 0;
					}
                }

                if (_cacheManager.UpdateTeamCache(deviceId, userId, _cacheManager.Teams.CacheData, isBatch))
                {
                    return new AssignLocationsToTeamResponse();
                }
                else
                {
                    return new AssignLocationsToTeamResponse() { ErrorCode = ServerTeamsResponseCode.OperationFailed, ErrorMessage = CommonResource.update_teams_cache_failed };
                }
            }
            else
            {
                return new AssignLocationsToTeamResponse() { ErrorCode = ServerTeamsResponseCode.TeamNotFound, ErrorMessage = CommonResource.team_not_found };
            }
        }

        /// <summary>
        /// Groups the given locations by the first team holding each and leaves out locations that
        /// are on no team. For example, L1 and L2 on team 2 and L3 on no team give a single entry,
        /// 2 mapped to L1 and L2.
        /// </summary>
        public Dictionary<int, List<Guid>> GetTeamLocations(IEnumerable<Guid> locationIds)
        {
            var teamLocations = new Dictionary<int, List<Guid>>();
            foreach (var locationId in locationIds)
            {
                var team = GetTeams().FirstOrDefault(o => o.LocaltionIds.Contains(locationId));
                if (team != null)
                {
                    if (!teamLocations.ContainsKey(team.Number))
                    {
                        teamLocations.Add(team.Number, new List<Guid>());
                    }
                    teamLocations[team.Number].Add(locationId);
                }
            }
            return teamLocations;
        }

        public int GetTeamAssignedToLocation(Guid locationId)
        {
            var team = GetTeams().FirstOrDefault(t => t.LocaltionIds.Contains(locationId));
            if(team == null)
            {
                return 0;
            }
            return team.Number;
        }

        /// <summary>
        /// Adds the users who are not yet members and gives every member an equal Proration. With
        /// two members and two new users the total is four, so each share is 0.25. The cache is
        /// then saved and the updated team is returned.
        /// </summary>
        public AssignUsersToTeamResponse AssignUsersToTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> userIds)
        {
            var team = GetTeams().FirstOrDefault(t => t.Number == teamNumber);
            if (team != null)
            {
                // This lazy filter is evaluated against the member list as it was before this
                // call, once by Count and again by the loop. An id repeated in userIds is
                // therefore counted and added once for each occurrence.
                var usersToAdd = userIds.Where(u => !team.TeamUsers.Any(v => u == v.UserId));
                var teamUsers = team.TeamUsers.ToList();

                var addedUsers = usersToAdd.Count();
                var totalUsers = addedUsers + team.TeamUsers.Count();
                // The guard yields 0 instead of dividing by zero when the team is empty and nobody
                // is added.
                var takeUp = totalUsers > 0 ? 1 / (decimal)totalUsers : 0;

                foreach (var u in team.TeamUsers)
                {
                    u.Proration = takeUp;
                }

                foreach (var userIdToAdd in usersToAdd)
                {
                    teamUsers.Add(new TeamUser() { UserId = userIdToAdd, Proration = takeUp });
                }

                
                team.TeamUsers = teamUsers;
                if (_cacheManager.UpdateTeamCache(deviceId, userId, _cacheManager.Teams.CacheData))
                {
                    return new AssignUsersToTeamResponse() 
                    {
                        Team = team
                    };
                }
                else
                {
                    return new AssignUsersToTeamResponse() { ErrorCode = ServerTeamsResponseCode.OperationFailed, ErrorMessage = "Error in assigning users to team." };
                }
            }
            else
            {
                return new AssignUsersToTeamResponse() { ErrorCode = ServerTeamsResponseCode.TeamNotFound, ErrorMessage = CommonResource.team_not_found };
            }
        }

        /// <summary>
        /// Keeps only the members whose ids are not in userIds and spreads Proration evenly over
        /// those left: three members less one leaves two at 0.5 each. Then it saves the cache and
        /// returns the team.
        /// </summary>
        public AssignUsersToTeamResponse UnassignUsersFromTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> userIds)
        {
            var team = GetTeams().FirstOrDefault(t => t.Number == teamNumber);
            if (team != null)
            {
                var teamUsersToRemove = team.TeamUsers.Where(t => !userIds.Contains(t.UserId));
                team.TeamUsers = teamUsersToRemove;

                var userCount = team.TeamUsers.Count();
                var takeUp = userCount > 0 ? 1 / (decimal)userCount : 0;

                foreach (var u in team.TeamUsers)
                {
                    u.Proration = takeUp;
                }

                if (_cacheManager.UpdateTeamCache(deviceId, userId, _cacheManager.Teams.CacheData))
                {
                    return new AssignUsersToTeamResponse() 
                    {
                        Team = team
                    };
                }
                else
                {
                    return new AssignUsersToTeamResponse() { ErrorCode = ServerTeamsResponseCode.OperationFailed, ErrorMessage = "Error in unassigning users to team." };
                }
            }
            else
            {
                return new AssignUsersToTeamResponse() { ErrorCode = ServerTeamsResponseCode.TeamNotFound, ErrorMessage = CommonResource.team_not_found };
            }
        }

        /// <summary>
        /// Returns one more than the last position i in the ascending list where the value equals i
        /// + 1. For 1, 2, 4 the last match is at position 1, giving 3. For 2, 3 no position
        /// matches, so the result is 1, and an empty list also gives 1.
        /// </summary>
        private int GetFirstAvailableTeamNumber(List<int> teamNumbers)
        {
            int firstAvailableTeamNumber = 0;

            for (int i = 0; i < teamNumbers.Count; i++)
            {
                if (teamNumbers[i] == i + 1)
                {
                    firstAvailableTeamNumber = i + 1;
                }
            }

            return firstAvailableTeamNumber + 1;
        }

        /// <summary>
        /// Takes the location off every team except teamNumber, so after an assignment it belongs
        /// to the target team only.
        /// </summary>
        private void RemoveLocationFromOtherTeamsList(Guid locId, int teamNumber)
        {
            foreach (var team in GetTeams())
            {
                if (team.LocaltionIds.Contains(locId) && team.Number != teamNumber)
                {
                    team.LocaltionIds.Remove(locId);
                }
            }
        }

        public string BuildJsonData(List<SessionsSummary> summary)
        {
            return JsonConvert.SerializeObject(summary);
        }
        /// <summary>
        /// Lists the number of each team that has the user as a member, in the order of the team
        /// list, without repeating a number.
        /// </summary>
        public List<int> GetTeamNumbersForUserId(Guid userId)
        {
            var teamNumbers = new List<int>();
            foreach (var team in GetTeams())
            {
                if (team.TeamUsers.Any(o => o.UserId == userId) && !teamNumbers.Contains(team.Number))
                {
                        teamNumbers.Add(team.Number);
                }
            }
            return teamNumbers;
        }
    }
}
