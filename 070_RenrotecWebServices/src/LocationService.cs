using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO.Composite;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.DAL.Mapper.ApplicationMessage;
using Renrotec.SessionManagement;
using Renrotec.TableManagement;
using Renrotec.TeamManagement;
using Renrotec.TeamManagement.Response;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using LocationUser = Renrotec.DAL.EntityFramework.LocationUser;
using OrderType = Renrotec.DAL.DTO.OrderType;

namespace Renrotec.WebServices
{
    /// <summary>
    /// Location (table) service: user and team assignments, seating, moving and clearing tables,
    /// devices attached to locations and location queries.
    /// </summary>
    [PerformanceCounters("Renrotec.WebServices.LocationService", "RENROTEC Location web service API")]
    [LogUnhandledExceptions]
    [SaveOperationContextInSynchronizationContext]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class LocationService : ILocationService
    {
        #region Instance Variables

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ITableManager _tableManager;
        private readonly ISessionManager _sessionManager;
        private readonly ITeamManager _teamManager;
        private readonly ICacheManager _cacheManager;

        #endregion

        #region Constructors

        public LocationService(ITableManager tableManager, ISessionManager sessionManager, ITeamManager teamManager, ICacheManager cacheManager)
        {
            _tableManager = tableManager;
            _sessionManager = sessionManager;
            _teamManager = teamManager;
            _cacheManager = cacheManager;
        }

        #endregion

        #region Assignments

        public void AssignUsers(Guid deviceId, Guid locationId, List<Guid> users)
        {
            Log.DebugFormat("AssignUsers called: DeviceId = {0}, LocationId = {1}", deviceId, locationId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var dal = new LocationUserDal();
            foreach (var userId in users.Where(u => dal.SelectRecord(locationId, u) == null))
            {
                dal.InsertRecord(new LocationUser { LocationUserId = Guid.NewGuid(), LocationId = locationId, UserId = userId }, Guid.Empty);
            }

            _tableManager.PublishAssignedUsers(deviceId, new List<Guid> { locationId });
        }

        public void UnassignUsers(Guid deviceId, Guid locationId, List<Guid> users)
        {
            Log.DebugFormat("UnassignUsers called: DeviceId = {0}, LocationId = {1}", deviceId, locationId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var dal = new LocationUserDal();
            foreach (var userId in users)
            {
                dal.DeleteRecord(locationId, userId);
            }

            _tableManager.PublishAssignedUsers(deviceId, new List<Guid> { locationId });
        }

        /// <summary>
        /// Makes the users assigned to each location exactly the ones given for it, then publishes
        /// the assignments of those locations.
        /// </summary>
        public bool PublishAssignedUsers(Guid deviceId, List<LocationConfigurationData> locationConfigurations)
        {
            Log.DebugFormat("PublishAssignedUsers called: DeviceId = {0}", deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var dal = new LocationUserDal();
            foreach (var configuration in locationConfigurations)
            {
                var userIds = (configuration.AssignedUsers ?? new List<UserConfigurationData>()).Select(u => u.UserId).ToList();
                var assigned = dal.SelectRecordsByLocation(configuration.LocationId);

                foreach (var locationUser in assigned.Where(lu => !userIds.Contains(lu.UserId)))
                {
                    dal.DeleteRecord(locationUser.LocationUserId);
                }

                foreach (var userId in userIds.Where(u => assigned.All(lu => lu.UserId != u)))
                {
                    dal.InsertRecord(new LocationUser { LocationUserId = Guid.NewGuid(), LocationId = configuration.LocationId, UserId = userId }, Guid.Empty);
                }
            }

            _tableManager.PublishAssignedUsers(deviceId, locationConfigurations.Select(c => c.LocationId).ToList());
            return true;
        }

        /// <summary>
        /// Puts each location on the team it names (AssignedTeam) and takes locations naming no team
        /// off the team they are on. The first refused step's response is returned.
        /// </summary>
        public AssignLocationsToTeamResponse PublishAssignedTeams(Guid deviceId, Guid userId, List<LocationConfigurationData> locationConfigurations)
        {
            Log.DebugFormat("PublishAssignedTeams called: DeviceId = {0}, UserId = {1}", deviceId, userId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var responses = new List<AssignLocationsToTeamResponse>();

            var unassigned = locationConfigurations.Where(c => c.AssignedTeam == 0).Select(c => c.LocationId).ToList();
            foreach (var team in _teamManager.GetTeamLocations(unassigned))
            {
                responses.Add(_teamManager.UnassignLocationsFromTeam(deviceId, userId, team.Key, team.Value, true));
            }

            foreach (var team in locationConfigurations.Where(c => c.AssignedTeam != 0).GroupBy(c => c.AssignedTeam))
            {
                responses.Add(_teamManager.AssignLocationsToTeam(deviceId, userId, team.Key, team.Select(c => c.LocationId), true));
            }

            // The steps above ran as a batch; the team cache change is broadcast once here.
            if (responses.Any())
            {
                _cacheManager.UpdateTeamCache(deviceId, userId, _cacheManager.Teams.CacheData);
            }

            return responses.FirstOrDefault(r => r.ErrorCode != ServerTeamsResponseCode.Success)
                ?? responses.LastOrDefault()
                ?? new AssignLocationsToTeamResponse();
        }

        /// <summary>
        /// Locations the user is assigned to (LocationUser records).
        /// </summary>
        public static List<Guid> GetLocationIdsForAssignedUser(Guid userId)
        {
            return new LocationUserDal().SelectRecordByUserId(userId).Select(lu => lu.LocationId).ToList();
        }

        #endregion

        #region Seating

        /// <summary>
        /// Moves the session to another location under the session lock. The destination must not
        /// hold another session.
        /// </summary>
        public bool MoveTable(Guid sessionId, Guid deviceId, Guid toLocationId, List<Guid> owners)
        {
            Log.DebugFormat("MoveTable called: SessionId = {0}, DeviceId = {1}, ToLocationId = {2}", sessionId, deviceId, toLocationId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var us = _sessionManager.GetUserSession(sessionId);
            if (us == null)
            {
                throw new FaultException<RenrotecInvalidPartyException>(
                    new RenrotecInvalidPartyException(string.Format(CommonResource.session_invalid_session, sessionId)),
                    CommonResource.faultreason_InvalidPartySeated);
            }

            _tableManager.IsValidLocation(toLocationId);

            var occupant = _sessionManager.GetUserSessionByLocationId(toLocationId);
            if (occupant != null && occupant.SessionId != sessionId)
            {
                throw new FaultException<RenrotecInvalidStateException>(
                    new RenrotecInvalidStateException(CommonResource.location_occupied),
                    CommonResource.faultreason_InvalidState);
            }

            if (!_tableManager.RequestLocationLock(sessionId, deviceId, toLocationId))
            {
                throw new FaultException<RenrotecLockRequestDeniedException>(
                    new RenrotecLockRequestDeniedException(CommonResource.faultreason_SessionLocked),
                    CommonResource.faultreason_LockRequestDenied);
            }

            try
            {
                _sessionManager.UpdateSessionLocation(sessionId, deviceId, toLocationId);
                if (owners != null && owners.Any())
                {
                    _sessionManager.UpdateSessionOwners(sessionId, deviceId, owners);
                }
            }
            finally
            {
                _tableManager.ReleaseLocationLock(sessionId, deviceId, toLocationId);
            }

            return _tableManager.MoveTableComplete(deviceId, toLocationId);
        }

        /// <summary>
        /// Seats the party at the location, creating the location's session when it has none.
        /// Returns the session id.
        /// </summary>
        public Guid SeatTableEx(Guid sessionId, Guid deviceId, Guid locationId, int numberInParty)
        {
            Log.DebugFormat("SeatTable called: SessionId = {0}, DeviceId = {1}, LocationId = {2}, NumberInParty = {3}", sessionId, deviceId, locationId, numberInParty);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (numberInParty <= 0)
            {
                throw new FaultException<RenrotecInvalidPartyException>(
                    new RenrotecInvalidPartyException(CommonResource.seattable_invalid_number_in_party),
                    CommonResource.faultreason_InvalidPartySeated);
            }

            if (sessionId == Guid.Empty)
            {
                sessionId = AttachToLocation(sessionId, deviceId, locationId);
            }

            var us = _sessionManager.GetUserSession(sessionId);
            if (us == null)
            {
                throw new FaultException<RenrotecInvalidPartyException>(
                    new RenrotecInvalidPartyException(string.Format(CommonResource.session_invalid_session, sessionId)),
                    CommonResource.faultreason_InvalidPartySeated);
            }

            _tableManager.SeatTable(us, deviceId, OrderEntryInstanceContext.UserId, locationId, numberInParty, true);
            return us.SessionId;
        }

        public Guid SeatTable(Guid sessionId, Guid deviceId, Guid locationId, int numberInParty)
        {
            return SeatTableEx(sessionId, deviceId, locationId, numberInParty);
        }

        /// <summary>
        /// Changes the party size of a seated table without telling the table-management system of
        /// a newly opened table.
        /// </summary>
        public Guid UpdateNumberInParty(Guid sessionId, Guid deviceId, Guid locationId, int numberInParty)
        {
            Log.DebugFormat("UpdateNumberInParty called: SessionId = {0}, DeviceId = {1}, NumberInParty = {2}", sessionId, deviceId, numberInParty);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var us = _sessionManager.GetUserSession(sessionId);
            if (us == null || numberInParty <= 0)
            {
                throw new FaultException<RenrotecInvalidPartyException>(
                    new RenrotecInvalidPartyException(CommonResource.seattable_invalid_number_in_party),
                    CommonResource.faultreason_InvalidPartySeated);
            }

            _tableManager.SeatTable(us, deviceId, locationId, numberInParty, false);
            return us.SessionId;
        }

        /// <summary>
        /// A table whose checks still have a balance due stays seated.
        /// </summary>
        public bool UnseatTable(Guid sessionId, Guid deviceId, Guid locationId)
        {
            Log.DebugFormat("UnseatTable called: SessionId = {0}, DeviceId = {1}, LocationId = {2}", sessionId, deviceId, locationId);

            var us = _sessionManager.GetUserSession(sessionId);
            if (us != null)
            {
                if (us.HasRemainingBalance)
                {
                    throw new FaultException<RenrotecUnpaidBalanceException>(
                        new RenrotecUnpaidBalanceException(CommonResource.table_unseat_invalid_unpaid_balance),
                        CommonResource.faultreason_UnpaidBalance);
                }

                us.NumberInParty = 0;
            }

            return _tableManager.UnseatTable(deviceId, locationId);
        }

        #endregion

        #region Devices

        /// <summary>
        /// Stores the device's location and attaches it to the location's session, creating one when
        /// the location has none. Returns the session id.
        /// </summary>
        public Guid AttachToLocation(Guid sessionId, Guid deviceId, Guid locationId)
        {
            Log.DebugFormat("AttachToLocation called: DeviceId = {0}, LocationId = {1}", deviceId, locationId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            _tableManager.IsValidLocation(locationId);
            _tableManager.UpdateDeviceLocation(deviceId, locationId);
            return _tableManager.AttachDeviceToLocation(deviceId, locationId, OrderEntryInstanceContext.UserId, true);
        }

        public bool DetachFromLocation(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("DetachFromLocation called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var locationId = _sessionManager.GetLocationByDevice(deviceId);
            if (locationId != Guid.Empty)
            {
                _tableManager.DeleteDeviceLocation(deviceId, locationId);
            }

            return _sessionManager.DetachDevice(deviceId);
        }

        public bool DetachAllDevicesFromLocation(Guid locationId, Guid userId)
        {
            Log.DebugFormat("DetachAllDevicesFromLocation called: LocationId = {0}, UserId = {1}", locationId, userId);

            foreach (var deviceId in _sessionManager.GetDevicesByLocation(locationId).ToList())
            {
                _sessionManager.DetachDevice(deviceId);
            }

            return true;
        }

        #endregion

        #region Requests

        public bool AssistanceRequest(Guid sessionId, Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _tableManager.RequestAssistance(sessionId, deviceId, GetSessionLocationId(sessionId, deviceId));
        }

        public bool GiftCardPurchaseRequest(Guid sessionId, Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _tableManager.RequestGiftCardPurchase(sessionId, deviceId, GetSessionLocationId(sessionId, deviceId));
        }

        public bool AssistanceRequestToOrder(Guid sessionId, Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _tableManager.SendSDSMessageByCode(sessionId, deviceId, GetSessionLocationId(sessionId, deviceId), ApplicationMessageCode.StaffRequiredToOrderItem);
        }

        #endregion

        #region Clearing

        public Task<Guid> ResetLocationSession(Guid sessionId, Guid deviceId, bool finalizeWithBalanceDue = false)
        {
            Log.DebugFormat("ResetLocationSession called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            return Task.FromResult(_tableManager.ResetTable(sessionId, deviceId, OrderEntryInstanceContext.UserId, finalizeWithBalanceDue));
        }

        /// <summary>
        /// Clearing starts only when no check of the session has a balance due.
        /// </summary>
        public Task<bool> LocationClearInitiated(Guid sessionId, Guid deviceId)
        {
            Log.DebugFormat("LocationClearInitiated called: SessionId = {0}, DeviceId = {1}", sessionId, deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var us = _sessionManager.GetUserSession(sessionId);
            if (us != null && us.HasRemainingBalance)
            {
                throw new FaultException<RenrotecUnpaidBalanceException>(
                    new RenrotecUnpaidBalanceException(CommonResource.check_cannot_close_with_open_balance),
                    CommonResource.faultreason_UnpaidBalance);
            }

            return _tableManager.ClearTableAsync(sessionId, deviceId);
        }

        /// <summary>
        /// Marks the device's location cleared. Returns the location id.
        /// </summary>
        public Guid LocationCleared(Guid deviceId)
        {
            Log.DebugFormat("LocationCleared called: DeviceId = {0}", deviceId);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var locationId = _sessionManager.GetLocationByDevice(deviceId);
            var us = _sessionManager.GetUserSessionByDeviceId(deviceId);
            _tableManager.TableCleared(us == null ? Guid.Empty : us.SessionId, deviceId, locationId);
            return locationId;
        }

        public Task<bool> CloseSessionForDeviceBySessionId(Guid deviceId, Guid sessionId, bool clearExistingOrder = true, bool finalizeWithBalanceDue = false)
        {
            return Task.FromResult(_tableManager.CloseSessionForDeviceBySessionId(deviceId, sessionId, clearExistingOrder, finalizeWithBalanceDue));
        }

        #endregion

        #region Queries

        public List<Location> GetAreaLocations(Guid deviceId, Guid areaId)
        {
            return GetLocations(deviceId).Where(l => l.AreaId == areaId).ToList();
        }

        public List<Location> GetLocations(Guid deviceId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _cacheManager.Locations.Where(l => l.IsActive).ToList();
        }

        public LocationDetails GetLocationDetails(Guid deviceId, Guid locationId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _tableManager.GetLocationDetails(deviceId, locationId);
        }

        public List<LocationDetails> GetSeatedLocations(Guid deviceId)
        {
            return _tableManager.GetSeatedLocations(deviceId, GetLocations(deviceId));
        }

        public List<LocationDetails> GetLocationList(Guid deviceId, Guid layoutId)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            return _tableManager.GetLocationList(deviceId, layoutId);
        }

        public List<LocationDetails> GetAreaSeatedLocations(Guid deviceId, Guid areaId)
        {
            var areaLocationIds = GetAreaLocations(deviceId, areaId).Select(l => l.LocationId).ToList();
            return _tableManager.GetSeatedLocations(deviceId, GetLocations(deviceId)).Where(d => areaLocationIds.Contains(d.LocationId)).ToList();
        }

        public List<Location> GetUnseatedLocations(Guid deviceId)
        {
            return _tableManager.GetUnseatedLocations(deviceId, GetLocations(deviceId));
        }

        public List<Location> GetAreaUnseatedLocations(Guid deviceId, Guid areaId)
        {
            return _tableManager.GetUnseatedLocations(deviceId, GetAreaLocations(deviceId, areaId));
        }

        public Guid GetUnassignedLocationIdByOrderType(Guid deviceId, OrderType locationDefaultOrderType)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            var location = _tableManager.GetUnassignedLocationByOrderType(locationDefaultOrderType);
            return location == null ? Guid.Empty : location.LocationId;
        }

        #endregion

        private Guid GetSessionLocationId(Guid sessionId, Guid deviceId)
        {
            var us = _sessionManager.GetUserSession(sessionId);
            return us != null ? us.LocationId : _sessionManager.GetLocationByDevice(deviceId);
        }
    }
}
