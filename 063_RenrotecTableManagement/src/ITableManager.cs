/*
 * Declares the table management operations over devices, locations, sessions, layouts and users,
 * most of them keyed by Guid ids. Within the shown code, ResetTableHandler uses it only through
 * ResetTable. It passes the user session found for a check, the id returned by the order manager's
 * RegisterServerDevice, the configured system id as the user id, and false for finalizing with a
 * balance due, and it discards the returned Guid. TableNotificationSubscription works against the
 * concrete TableManager rather than this contract, calling SeatTableEx, which this interface does
 * not declare.
 */
using System;
using System.Collections.Generic;
using Renrotec.Common.Session;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Composite;
using Renrotec.DAL.DTO.Configuration;
using System.Threading.Tasks;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using OrderType = Renrotec.DAL.DTO.OrderType;
using Renrotec.DAL.DTO.Table;
using Renrotec.DAL.Mapper.ApplicationMessage;

namespace Renrotec.TableManagement
{
    public interface ITableManager
    {
        bool AgeVerified(Guid deviceId);
        /// <summary>
        /// Overload of AgeVerified that also passes an int age alongside the device id.
        /// </summary>
        bool AgeVerifiedWithAge(Guid deviceId, int age);
        Task<bool> ClearTableAsync(Guid sessionId, Guid deviceId);
        void DeleteDeviceLocation(Guid deviceId, Guid locationId);
        bool ForceLocationLock(Guid sessionId, Guid deviceId, Guid locationId);
        List<Location> GetAssignedLocationsByOrderType(OrderType orderType);
        Location GetDeviceLocation(Guid deviceId);
        string GetTableLocationOfDevice(Guid deviceId);
        LocationDetails GetLocationDetails(Guid deviceId, Guid locationId);
        List<LocationDetails> GetLocationList(Guid deviceId, Guid layoutId);
        List<Layout> GetLayouts();
        List<LocationDetails> GetSeatedLocations(Guid deviceId, List<Location> locations);
        int GetTableNumber(Guid locationId);
        Location GetUnassignedLocationByOrderType(OrderType orderType);
        Location GetUnassignedLocationInArea(Guid areaId);
        List<Location> GetUnseatedLocations(Guid deviceId, List<Location> locations);
        Guid AttachDeviceToLocation(Guid deviceId, Guid locationId, Guid userId, bool createSessionIfNull);
        bool IsValidLocation(Guid locationId);
        bool MoveTableComplete(Guid deviceId, Guid locationId);
        void PublishAssignedUsers(Guid deviceId, List<Guid> locations);
        bool ReleaseLocationLock(Guid sessionId, Guid deviceId, Guid locationId);
        bool RequestAgeVerification(Guid sessionId, Guid deviceId, Guid locationId, Guid userId);
        bool RequestAssistance(Guid sessionId, Guid deviceId, Guid locationId);
        bool RequestGiftCardPurchase(Guid sessionId, Guid deviceId, Guid locationId);
        bool RequestLocationLock(Guid sessionId, Guid deviceId, Guid locationId);
        bool SeatTable(UserSession us, Guid deviceId, Guid locationId, int numberInParty, bool notify);
        /// <summary>
        /// Overload of the SeatTable above that adds a userId between deviceId and locationId, so
        /// positional calls must order the three Guids with care.
        /// </summary>
        bool SeatTable(UserSession us, Guid deviceId, Guid userId, Guid locationId, int numberInParty, bool notify);
        void SetActiveDestinationType(Guid sessionId, Guid deviceId, int type);
        bool TableCleared(Guid sessionId, Guid deviceId, Guid locationId);
        void TableReset(Guid sessionId, Guid deviceId, Guid locationId);
        bool UnseatTable(Guid deviceId, Guid locationId);
        void UpdateDeviceLocation(Guid deviceId, Guid locationId);
        void UpdateTableLayout(Guid deviceId, IList<LocationLayout> tableLayoutList);
        void UpdateLayout(Layout layout);
        void DeleteLayout(Guid layoutId);
        bool SendSDSMessageByCode(Guid sessionId, Guid deviceId, Guid locationId, ApplicationMessageCode messageCode);
        Guid ResetTable(Guid sessionId, Guid deviceId, Guid userId, bool finalizeWithBalanceDue);
        void NotifyTableManagement(Guid deviceId, TableManagementSystemMessage message);
        /// <summary>
        /// Takes two independent flags; finalizeWithBalanceDue also appears on ResetTable, where
        /// the reset handler passes false.
        /// </summary>
        bool CloseSessionForDeviceBySessionId(Guid deviceId, Guid sessionId, bool clearExistingOrder, bool finalizeWithBalanceDue);
    }
}
