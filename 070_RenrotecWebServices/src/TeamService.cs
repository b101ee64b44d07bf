/*
 * Exposes team operations as a service facade over an injected team manager. Each operation logs
 * its call, runs the device validator and then the user validator, and only then delegates to the
 * manager. Every exception, including one from validation, is logged and rethrown. DeleteTeam and
 * UnassignLocationsFromTeam add an open-check guard that returns an error response instead of
 * changing data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Renrotec.AdminManagement;
using Renrotec.AlertManagement;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.DTO;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.Teams;
using Renrotec.MessageManagement;
using Renrotec.SessionManagement;
using Renrotec.TeamManagement;
using log4net;
using Renrotec.TableManagement;
using Renrotec.ScheduleManagement;
using System.Reactive.Disposables;
using Renrotec.ConfigurationManagement;
using Renrotec.MoneyManagement;
using Renrotec.DrawerManagement;
using Renrotec.TimeClockManagement;
using Guid = System.Guid;
using Renrotec.DAL;
using Renrotec.DailyManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.ValidationHandlers;
using Renrotec.WebServices.WCF;

namespace Renrotec.WebServices {
    public class TeamService : ITeamService {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly ITeamManager _teamManager;

        /// <summary>
        /// A null manager is rejected here, so the operations can use _teamManager without checking
        /// it.
        /// </summary>
        public TeamService(ITeamManager teamManager) {
            if (teamManager == null)
                throw new ArgumentNullException("teamManager");
            _teamManager = teamManager;
        }

        public Team CreateTeam(Guid deviceId, Guid userId) {
            try {
                Log.DebugFormat("CreateTeam called. DeviceId: {0}, UserId: {1}", deviceId, userId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
                Validators.ValidateUserWithThrowExceptionOption(userId);
                return _teamManager.CreateTeam(deviceId, userId);
            }
            catch (Exception ex) {
                Log.Error(ex);
                throw;
            }
        }

        public List<Team> CreateTeams(Guid deviceId, Guid userId, int numberOfTeams)
        {
            try
            {
                Log.DebugFormat("CreateTeams called. DeviceId: {0}, UserId: {1}, Number of teams: {2}", deviceId, userId, numberOfTeams);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
                Validators.ValidateUserWithThrowExceptionOption(userId);
                // Zero is treated as a request for one team. For example, 0 creates 1 team, 3
                // creates 3, and a negative value is passed through unchanged.
                return _teamManager.CreateTeams(deviceId, userId, numberOfTeams == 0 ? 1 : numberOfTeams);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public List<Team> GetAllTeams(Guid deviceId, Guid userId) {
            try {
                Log.DebugFormat("GetAllTeams called. DeviceId: {0}, UserId: {1}", deviceId, userId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
                Validators.ValidateUserWithThrowExceptionOption(userId);
                // The user id is validated but does not filter the result. Every team from the
                // manager is returned as a list.
                return _teamManager.GetTeams().ToList();
            }
            catch (Exception ex) {
                Log.Error(ex);
                throw;
            }
        }

        public Renrotec.TeamManagement.Response.DeleteTeamResponse DeleteTeam(Guid deviceId, Guid userId, int teamNumber)
        {
            try
            {
                Log.DebugFormat("DeleteTeam called. DeviceId: {0}, UserId: {1}", deviceId, userId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
                Validators.ValidateUserWithThrowExceptionOption(userId);
                // The team is found by its Number among all teams. A missing number falls through
                // to the FaultException below.
                var team = _teamManager.GetTeams().FirstOrDefault(t => t.Number == teamNumber);
                if (team != null)
                {
                    var openChecksList = Validators.ValidateTeamHasNoOpenChecks(teamNumber);
                    // Any open check in the team blocks deletion. The response lists those checks
                    // and nothing is deleted.
                    if (openChecksList.Count() > 0)
                    {
                        Log.DebugFormat("DeleteTeam: Team has open checks in one or more locations.");
                        return new Renrotec.TeamManagement.Response.DeleteTeamResponse
                        {
                            ErrorCode = TeamManagement.Response.ServerTeamsResponseCode.TeamHasOpenChecks,
                            ErrorMessage = "Team has open checks in one or more locations.",
                            ResponseData = openChecksList
                        };

                    }
                    var result =  _teamManager.DeleteTeam(deviceId, userId, teamNumber);
                    // A false result from the manager becomes an InvalidOperationException, which
                    // the catch logs and rethrows.
                    if (!result)
                    {
                        throw new InvalidOperationException(CommonResource.delete_team_failed);
                    }
                    return new Renrotec.TeamManagement.Response.DeleteTeamResponse();
                }
                // Reached only when no team has this number. The typed fault carries the same
                // resource message as its reason.
                throw new FaultException<RenrotecInvalidDataException>(new RenrotecInvalidDataException(CommonResource.team_invalid_or_not_exists), CommonResource.team_invalid_or_not_exists);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        public Renrotec.TeamManagement.Response.AssignLocationsToTeamResponse AssignLocationsToTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> locationIds, bool isBatch = false) {
            try {
                Log.DebugFormat("AssignLocationsToTeam called. DeviceId: {0}, UserId: {1}", deviceId, userId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
                Validators.ValidateUserWithThrowExceptionOption(userId);

                // Unlike unassigning, assigning runs no open-check guard here and returns the
                // manager's response directly.
                return _teamManager.AssignLocationsToTeam(deviceId, userId, teamNumber, locationIds, isBatch);
            }
            catch (Exception ex) {
                Log.Error(ex);
                throw;
            }
        }

        public Renrotec.TeamManagement.Response.AssignLocationsToTeamResponse UnassignLocationsFromTeam(Guid deviceId, Guid userId, IEnumerable<Guid> locationIds, bool isBatch = false)
        {
            try {
                Log.DebugFormat("UnassignLocationsFromTeam called. DeviceId: {0}, UserId: {1}", deviceId, userId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
                Validators.ValidateUserWithThrowExceptionOption(userId);

                // Groups the requested locations by team. Each pair's Key is used as the team
                // number, and its Value is passed to the manager as that team's locations.
                var teamLocations = _teamManager.GetTeamLocations(locationIds);
                foreach (var pair in teamLocations) {
                    var validationResult = Validators.ValidateTeamHasNoOpenChecks(pair.Key);
                    // Only open checks at locations in this request block the unassign, and checks
                    // at the team's other locations are ignored. For example, unassigning A and B
                    // from a team with an open check only at C goes ahead.
                    if (validationResult.Any(l => locationIds.Contains(l.LocationId)))
                    {
                        Log.DebugFormat("UnassignLocationsFromTeam: Team has open checks in one or more locations.");
                        return new Renrotec.TeamManagement.Response.AssignLocationsToTeamResponse
                        {
                            ErrorCode = TeamManagement.Response.ServerTeamsResponseCode.TeamHasOpenChecks,
                            ErrorMessage = CommonResource.team_has_open_checks,
                            ResponseData = validationResult.Where(l => locationIds.Contains(l.LocationId)).ToList()
                        };
                    }
                    // Teams are handled in order, and the method stops at the first blocked or
                    // failed team. Teams processed before that point stay unassigned.
                    var response = _teamManager.UnassignLocationsFromTeam(deviceId, userId, pair.Key, pair.Value, isBatch);
                    if (response.ErrorCode != TeamManagement.Response.ServerTeamsResponseCode.Success) {
                        return response;
                    }
                }
                // A default response is returned when every team succeeded, including when no
                // pairs came back for locationIds.
                return new Renrotec.TeamManagement.Response.AssignLocationsToTeamResponse();
            }
            catch (Exception ex) {
                Log.Error(ex);
                throw;
            }
        }

        public Renrotec.TeamManagement.Response.AssignUsersToTeamResponse AssignUsersToTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> userIds) {
            try {
                Log.DebugFormat("AssignUsersToTeam called. DeviceId: {0}, UserId: {1}", deviceId, userId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
                Validators.ValidateUserWithThrowExceptionOption(userId);
                // No open-check guard applies to users. The manager's response, including its
                // error code, is returned as it is.
                return _teamManager.AssignUsersToTeam(deviceId, userId, teamNumber, userIds);
            }
            catch (Exception ex) {
                Log.Error(ex);
                throw;
            }
        }

        public Renrotec.TeamManagement.Response.AssignUsersToTeamResponse UnassignUsersFromTeam(Guid deviceId, Guid userId, int teamNumber, IEnumerable<Guid> userIds) {
            try {
                Log.DebugFormat("UnassignUsersFromTeam called. DeviceId: {0}, UserId: {1}", deviceId, userId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
                Validators.ValidateUserWithThrowExceptionOption(userId);
                // As with assigning, the manager's response passes straight through, and only
                // exceptions are logged here.
                return _teamManager.UnassignUsersFromTeam(deviceId, userId, teamNumber, userIds);
            }
            catch (Exception ex) {
                Log.Error(ex);
                throw;
            }
        }

    }
}
