// ReSharper disable RedundantUsingDirective

#region Using Statements

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Renrotec.AdminManagement;
using Renrotec.AlertManagement.Enums;
using Renrotec.AlertManagement.Interfaces;
using Renrotec.CacheManagement;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Composite;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Interface;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Table;
using Renrotec.DAL.EntityFramework;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.DAL.Mapper.ApplicationMessage;
using Renrotec.GuestEngine.GuestManagement;
using Renrotec.OrderManagement;
using Renrotec.PaymentManagement;
using Renrotec.SessionManagement;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core;
using CyvoFen.OrderEntry.CalculationEngine;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using LocationLayout = Renrotec.DAL.DTO.Configuration.LocationLayout;
using Layout = Renrotec.DAL.DTO.Configuration.Layout;
using OrderType = Renrotec.DAL.DTO.OrderType;
#endregion


namespace Renrotec.TableManagement
{
    // ReSharper disable once InconsistentNaming
    public class TableManager : ITableManager
    {
        #region Private Variables

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IAdminManager _adminManager;
        private readonly IOrderManager _orderManager;
        private readonly ISessionManager _sessionManager;
        private readonly ICacheManager _cacheManager;
        private readonly IAlertManager _alertManager;
        private readonly TableNotificationSubscription _tableNotifier;

        #endregion Private Variables

        #region Public Methods

        public TableManager(IAdminManager adminManager, IOrderManager orderManager, ISessionManager sessionManager, ICacheManager cacheManager, IAlertManager alertManager, TableNotificationSubscription tableNotifier)
        {
            _adminManager = adminManager;
            _orderManager = orderManager;
            _sessionManager = sessionManager;
            _cacheManager = cacheManager;
            _alertManager = alertManager;
            _tableNotifier = tableNotifier;
        }

        /// <summary>
        /// Attach Device To Location
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public Guid AttachDeviceToLocation(Guid deviceId, Guid locationId, Guid userId, bool createSessionIfNull)
        {
            if (userId != Guid.Empty)
            {
                _adminManager.ValidateUserCanActOnObject(userId, CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == locationId));
            }

            if (createSessionIfNull)
            {
                var locationUserDal = new LocationUserDal();
                var locations = locationUserDal.SelectRecordsByLocation(locationId);
                var locationUsers = locations.Select(x => x.UserId).Distinct().ToList();

                return _sessionManager.AttachDeviceAndCreateSession(deviceId, locationId, ApplicationSettings.GetCurrentBusinessDate(), locationUsers);
            }

            return _sessionManager.AttachDevice(deviceId, locationId, false);
        }

        /// <summary>
        /// Seat Table
        /// </summary>
        /// <param name="e"></param>
        internal void SeatTableEx(RenrotecEventArgs e)
        {
            var p = SeatTableParam.LoadFromMessage(e.Message.Payload);
            var requestingDeviceId = e.Message.SourceId;
            if (requestingDeviceId == SystemSettings.RenrotecSystemUserId)
            {
                requestingDeviceId = _sessionManager.RegisterServerDevice();
            }

            var locationId = e.Message.LocationId;
            var guestCount = p.GuestCount;

            if (guestCount > 0)
            {
                // Attaches with a Guid.Empty user, so the permission check in
                // AttachDeviceToLocation is skipped, and a session is created if the table has
                // none.
                var sessionId = AttachDeviceToLocation(requestingDeviceId, locationId, Guid.Empty, true);
                if (sessionId != Guid.Empty)
                {
                    var us = _sessionManager.GetUserSession(sessionId);
                    // A session id can come back for a session that cannot be found, so a new
                    // session with no users is created for the current business date.
                    if ((us == null) || (us.SessionId == Guid.Empty))
                    {
                        sessionId = _sessionManager.CreateUserSession(requestingDeviceId, locationId, new List<Guid>(), ApplicationSettings.GetCurrentBusinessDate());
                        us = _sessionManager.GetUserSession(sessionId);
                    }
                    if (us.NumberInParty == 0)
                    {
                        Log.DebugFormat("SeatTableEx( {0}, {1} )", locationId, guestCount);
                        // notify is false, so seating the table from a message does not call
                        // SetTableOpened on Manager.
                        SeatTable(us, requestingDeviceId, locationId, guestCount, false);
                    }
                    else
                    {
                        Log.WarnFormat("SeatTableEx( Table Id: {0} ) Cannot seat table.  Table is occupied", locationId);
                    }
                    // The requesting device is only attached long enough to seat the party. It is
                    // detached even when the table turned out to be occupied.
                    _sessionManager.DetachDevice(requestingDeviceId);
                }
            }
            else
            {
                Log.WarnFormat("SeatTableEx( {0}, {1} ) - Invalid guest count", locationId, guestCount);
            }
        }

        public void PublishAssignedUsers(Guid deviceId, List<Guid> locations)
        {
            var message = CreateLocationUserAssignmentList(deviceId, locations);
            PublishMessage(RenrotecTopic.KitchenLoginEvents, message);
        }

        public void TableReset(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var message = CreateSessionResetMessage(sessionId, deviceId, locationId);
            PublishMessage(RenrotecTopic.SeatingManagementCommands, message);
        }

        /// <summary>
        /// Sets the order type on the session, on its master check and on every check, so new and
        /// existing checks agree. The value is cast straight to OrderType, and only negative values
        /// are refused. The session is changed before the property-change message is built and
        /// published.
        /// </summary>
        public void SetActiveDestinationType(Guid sessionId, Guid deviceId, int type)
        {
            // fetch it from the session.
            var us = _sessionManager.GetUserSession(sessionId);
            if ((us == null) || (us.SessionId.IsEmpty()))
            {
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(
                    string.Format(CommonResource.session_invalid_device_location, deviceId)),
                    CommonResource.faultreason_InvalidSession);
            }

            if (type < 0)
            {
                throw new FaultException<RenrotecInvalidOrderOperationException>(new RenrotecInvalidOrderOperationException(CommonResource.faultreason_InvalidSubmitOrderType),
                    CommonResource.faultreason_InvalidSubmitOrderType);
            }

            us.ActiveDestinationType = type;
            us.MasterCheck.OrderType = (OrderType)type;
            us.Checks.ForEach(c => c.OrderType = (OrderType)type);


            var message = CreateUserSessionPropertyChangedMessage(sessionId, deviceId, us);
            if (message != null)
            {
                PublishMessage(RenrotecTopic.DeviceManagementEvents, message);
            }
        }

        /// <summary>
        /// Seat Table at location
        /// </summary>
        /// <param name="us"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="numberInParty"></param>
        /// <param name="notify"></param>
        /// <returns></returns>
        public bool SeatTable(UserSession us, Guid deviceId, Guid locationId, int numberInParty, bool notify)
        {
            us.NumberInParty = numberInParty;
            us.SeatedDateTime = DateTime.Now;

            //correct the simple case(s) from the client. 
            //This is a fix for the client that only sets the us.NumberInParty for new Checks/Orders
            if (us.CheckCount > 0)
            {
                us.Checks.ToList().ForEach(c => c.NumberInParty = numberInParty);
            }

            if (new DeviceDal().SelectRecordById(deviceId) == null)
            {
                throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(CommonResource.faultreason_InvalidDevice));
            }

            if (numberInParty > 0 && notify)
            {
                Manager.SetTableOpened(GetTableNumber(locationId), numberInParty);
            }

            _orderManager.AddAutoGratuityToChecks(us, deviceId, us.Checks.Select(c => c.CheckId));

            var message = CreateSeatTableMessage(deviceId, locationId, numberInParty, us);
            return PublishMessage(RenrotecTopic.SeatingManagementCommands, message);
        }

        /// <summary>
        /// Seat Table at location
        /// </summary>
        /// <param name="userId">Seated by UserId</param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="numberInParty"></param>
        /// <param name="notify"></param>
        /// <returns></returns>
        public bool SeatTable(UserSession us, Guid deviceId, Guid userId, Guid locationId, int numberInParty, bool notify)
        {
            us.SeatedByUserId = userId;
            return SeatTable(us, deviceId, locationId, numberInParty, notify);
        }

        /// <summary>
        /// Clear Table at location
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public async Task<bool> ClearTableAsync(Guid sessionId, Guid deviceId)
        {
            var us = _sessionManager.GetUserSession(sessionId);

            if (us != null)
            {
                var lid = us.LocationId;
                try
                {
                    // Every approved pre-authorization must be voided before anything else is
                    // done. A failed void leaves the session open and makes the method throw the
                    // invalid-state fault further down, so the card on file is not removed and the
                    // session is not closed.
                    var canceled = await CancelSessionCreditCardAuthorizationAsync(sessionId, deviceId);
                    if (canceled)
                    {
                        DeleteSessionCardOnFile(sessionId, deviceId);

                        // The location id was read from the session earlier, because the session
                        // is closed here and its data is then gone.
                        _sessionManager.Close(sessionId, deviceId, true, false);

                        if (IsValidLocation(lid))
                        {
                            // A clone is passed so the published TableClearInitiated message holds
                            // the session as it was when it was closed, not the live object.
                            // IsValidLocation throws for a location that is not cached and never
                            // returns false, so an unknown location ends the clear with a fault
                            // after the session has already been closed.
                            TableClearInitiated(sessionId, deviceId, lid, (UserSession)us.Clone());
                        }

                        return true;
                    }

                    throw new FaultException<RenrotecInvalidStateException>(new RenrotecInvalidStateException(CommonResource.void_authorization_error), CommonResource.faultreason_InvalidState);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    throw;
                }
            }

            throw new FaultException<RenrotecInvalidSessionException>(
                new RenrotecInvalidSessionException(string.Format(CommonResource.session_invalid_session, sessionId)),
                CommonResource.faultreason_InvalidSession);
        }

        /// <summary>
        /// Voids each approved credit card pre-authorization on the session, one at a time, in list
        /// order. It stops at the first void that does not come back Approved, or comes back null,
        /// and returns false; authorizations already voided stay voided and their state is updated
        /// on the session. It returns true when the session is missing or holds no approved
        /// authorizations.
        /// </summary>
        private async Task<bool> CancelSessionCreditCardAuthorizationAsync(Guid sessionId, Guid deviceId)
        {
            var result = true;

            var us = _sessionManager.GetUserSession(sessionId);
            if (us != null)
            {
                var cm = CreditCardManager.CreateInstance();

                foreach (var payment in us.GetApprovedCreditCardAuthorizationList())
                {
                    // Each void request is a new payment with a fresh PaymentId. It points back to
                    // the original authorization through ParentPaymentId and carries over its
                    // number, reference code, check, amount and tip.
                    var req = new Payment
                    {
                        PaymentId = Guid.NewGuid(),
                        PaymentNumber = payment.PaymentNumber,
                        ParentPaymentId = payment.PaymentId,
                        ReferenceCode = payment.ReferenceCode,
                        CheckId = payment.CheckId,
                        SessionId = us.SessionId,
                        Amount = payment.Amount,
                        TipAmount = payment.TipAmount,
                        DeviceId = deviceId,
                    };

                    var p = await cm.CancelPreAuthorizationAsync(req);
                    if (p != null && p.PaymentStatus == AuthorizationStatus.Approved)
                    {
                        Log.DebugFormat("PaymentNumber = {0}, References Payment: {1}, PaymentStatus: {2}, TransactionStatus: {3}",
                            p.PaymentNumber, p.ParentPaymentId ?? Guid.Empty, p.PaymentStatus, p.TransactionStatus);

                        // Only successful voids are recorded on the session, so a later retry of
                        // the clear sends only the authorizations that are still approved.
                        us.UpdateAuthorizationState(p);
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Removes the stored card from the vault before removing it from the session. The session
        /// keeps its card on file when the vault call fails. Returns true when there is no session
        /// or no card on file. ClearTableAsync ignores the result, so a failed vault removal does
        /// not stop the table from clearing.
        /// </summary>
        private bool DeleteSessionCardOnFile(Guid sessionId, Guid deviceId)
        {
            var result = true;

            var us = _sessionManager.GetUserSession(sessionId);
            if (us != null)
            {
                var cm = CreditCardManager.CreateInstance();

                if (us.HasCardOnFile())
                {
                    result = cm.RemoveCreditCardFromVault(sessionId, deviceId, new Renrotec.DAL.DTO.DataCards.CreditCards.CreditCardFileQuerySpec
                    {
                        PayerId = us.CardOnFile.PayerId,
                        Span = us.CardOnFile.Span,
                    });

                    if (result)
                    {
                        us.RemoveCardOnFile();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Move Table Complete
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public bool MoveTableComplete(Guid deviceId, Guid locationId)
        {
            var message = CreateMoveTableCompleteMessage(deviceId, locationId);
            return PublishMessage(RenrotecTopic.DeviceManagementEvents, message);
        }

        /// <summary>
        /// Unseat Table at location
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        [Obsolete]
        public bool UnseatTable(Guid deviceId, Guid locationId)
        {
            var message = CreateSeatTableMessage(deviceId, locationId, 0, null);
            return PublishMessage(RenrotecTopic.SeatingManagementCommands, message);
        }

        /// <summary>
        /// The device must exist. Manager marks the table dirty before the message is published.
        /// </summary>
        private bool TableClearInitiated(Guid sessionId, Guid deviceId, Guid locationId, UserSession data)
        {
            if (new DeviceDal().SelectRecordById(deviceId) == null)
            {
                throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(CommonResource.faultreason_InvalidDevice));
            }

            Manager.SetTableDirtied(GetTableNumber(locationId));

            var message = CreateTableClearInitiatedMessage(sessionId, deviceId, locationId);
            message.UserSessionData = data;
            return PublishMessage(RenrotecTopic.SeatingManagementCommands, message);
        }

        /// <summary>
        /// The device must exist. Manager marks the table cleared before the message is published.
        /// </summary>
        public bool TableCleared(Guid sessionId, Guid deviceId, Guid locationId)
        {
            if (new DeviceDal().SelectRecordById(deviceId) == null)
            {
                throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(CommonResource.faultreason_InvalidDevice));
            }

            Manager.SetTableCleared(GetTableNumber(locationId));

            var message = CreateTableClearedMessage(sessionId, deviceId, locationId);
            return PublishMessage(RenrotecTopic.SeatingManagementCommands, message);
        }

        /// <summary>
        /// Publishes to seating management first and then sends the SDS message. A publish failure
        /// is only logged, so the SDS message is still sent.
        /// </summary>
        public bool RequestAssistance(Guid sessionId, Guid deviceId, Guid locationId)
        {
            Log.InfoFormat("Request Assistance: sessionId={0}, deviceId = {1}, locationId = {2}", sessionId, deviceId, locationId);

            var message = CreateRequestAssistanceMessage(sessionId, deviceId, locationId);
            PublishMessage(RenrotecTopic.SendToSeatingManagement, message);

            return SendSDSMessageByCode(sessionId, deviceId, locationId, ApplicationMessageCode.RequestAssist);
        }

        public bool RequestGiftCardPurchase(Guid sessionId, Guid deviceId, Guid locationId)
        {
            Log.InfoFormat("Request Gift Card Purchase: sessionId={0}, deviceId={1}, locationId={2}", sessionId, deviceId, locationId);

            var message = CreateRequestGiftCardPurchaseMessage(sessionId, deviceId, locationId);
            PublishMessage(RenrotecTopic.SendToSeatingManagement, message);

            return SendSDSMessageByCode(sessionId, deviceId, locationId, ApplicationMessageCode.RequestGiftCard);
        }

        /// <summary>
        /// Request Age Verification
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public bool RequestAgeVerification(Guid sessionId, Guid deviceId, Guid locationId, Guid userId = new Guid())
        {
            Log.InfoFormat("Request Age Verification: sessionId = {0}, deviceId = {1}, locationId = {2}", sessionId, deviceId, locationId);
            var message = CreateRequestAgeVerificationMessage(deviceId, locationId);
            PublishMessage(RenrotecTopic.KitchenLoginEvents, message);
            return userId != Guid.Empty || SendSDSMessageByCode(sessionId, deviceId, locationId, ApplicationMessageCode.RequestAge);
        }

        /// <summary>
        /// Send SDS Message By Code
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="messageCode"></param>
        /// <returns></returns>
        public bool SendSDSMessageByCode(Guid sessionId, Guid deviceId, Guid locationId, ApplicationMessageCode messageCode)
        {
            Log.InfoFormat("SendSDSMessageByCode: sessionId = {0}, deviceId = {1}, locationId = {2}, messageCode = {3}", sessionId, deviceId, locationId, messageCode.ToString());

            try
            {
                var sessionTotal = _sessionManager.GetUserSession(sessionId).Checks.Sum(c => c.GetExpectedCheckTotal());
                var message = new ApplicationMessageDal().SelectByApplicationByMessageCode(messageCode);
                var location = CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == locationId);
                var areaNumber = new LocationDal().GetAreaExternalCodeForLocation(locationId);

                if (message != null)
                {
                    SDSEngine.SDSManagement.Manager.Send(message, location.TableNumber, sessionTotal, areaNumber);
                }
                else
                {
                    SDSEngine.SDSManagement.Manager.Send(messageCode.ToString(), messageCode.ToString(), location.TableNumber, areaNumber);
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("SDS Error: sessionId = {0}, deviceId = {1}, locationId = {2}, messageCode = {3}. {4}", sessionId, deviceId, locationId, messageCode.ToString(), ex);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Publishing never throws. Any failure is logged and reported as false, and several
        /// callers ignore that result.
        /// </summary>
        private bool PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
        {
            try
            {
                _tableNotifier.PublishMessage(t, renrotecMsg);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            return false;
        }

        /// <summary>
        /// Update Device Location
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        public void UpdateDeviceLocation(Guid deviceId, Guid locationId)
        {
            var deviceDAL = new DeviceDal();

            if (deviceDAL.SelectDeviceById(deviceId) == null)
            {
                throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(CommonResource.faultreason_InvalidDevice),
                                                                            CommonResource.faultreason_InvalidDevice);
            }

            var dal = new DeviceLocationDal();
            var entity = dal.SelectDeviceLocationByDeviceId(deviceId);
            if (entity == null)
            {
                var deviceLocationEntity = new Renrotec.DAL.EntityFramework.DeviceLocation(Guid.NewGuid(), deviceId, locationId);

                dal.InsertRecord(deviceLocationEntity, Guid.Empty);
            }
            else
            {
                entity.LocationId = locationId;
                dal.UpdateRecord(entity, Guid.NewGuid());
            }
        }

        /// <summary>
        /// Delete Device Location
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        public void DeleteDeviceLocation(Guid deviceId, Guid locationId)
        {
            Log.DebugFormat("DeleteDeviceLocation: Device = {0}, Location = {1}", deviceId, locationId);

            var deviceDAL = new DeviceDal();
            var deviceLocationDAL = new DeviceLocationDal();

            if (deviceDAL.SelectDeviceById(deviceId) == null)
            {
                throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(CommonResource.faultreason_InvalidDevice),
                                                                            CommonResource.faultreason_InvalidDevice);
            }


            var entityList = deviceLocationDAL.SelectRecordsByDeviceId(deviceId);
            if (entityList != null)
            {
                foreach (var entity in entityList)
                {
                    if (entity.LocationId != locationId) continue;
                    Log.DebugFormat("Delete from DeviceLocation Table, DeviceId = {0}, Location = {1}, Link = {2}", deviceId, entity.LocationId, entity.DeviceLocationId);
                    deviceLocationDAL.DeleteRecord(entity, Guid.Empty);
                }
            }
        }

        /// <summary>
        /// Is Valid Location
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public bool IsValidLocation(Guid locationId)
        {
            var isValid = true;
            try
            {
                isValid = CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == locationId) != null;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Location Error {0} - {1}", locationId, ex.Message);
                throw;
            }
            if (!isValid)
            {
                throw new FaultException<RenrotecInvalidLocationException>(new RenrotecInvalidLocationException(string.Format(CommonResource.tablemanagement_invalid_location, locationId)),
                                                                            string.Format(CommonResource.faultreason_Missing_or_Bad_Configuration, "Location DAL"));
            }

            return isValid;
        }

        /// <summary>
        /// Returns the first location that has no session, across all locations; the area id is not
        /// used. Returns null when every location has a session.
        /// </summary>
        public Location GetUnassignedLocationInArea(Guid areaId)
        {
            var config = new ConfigurationManagement.ConfigurationManager();
            var locations = config.GetAllLocations();

            var sessions = _sessionManager.GetAllSessions(false);

            return locations.Where(l => sessions.TrueForAll(us => us.LocationId != l.LocationId)).FirstOrDefault();
        }

        public Location GetUnassignedLocationByOrderType(OrderType orderType)
        {
            var config = new ConfigurationManagement.ConfigurationManager();
            var locations = config.GetLocationsByOrderType(orderType);

            var sessions = _sessionManager.GetAllSessions(false);

            return locations.Where(l => sessions.TrueForAll(us => us.LocationId != l.LocationId)).FirstOrDefault();
        }

        /// <summary>
        /// A location counts as assigned when any session exists on it, even one with an empty
        /// party.
        /// </summary>
        public List<Location> GetAssignedLocationsByOrderType(OrderType orderType)
        {

            var locations = new List<Location>();

            var config = new ConfigurationManagement.ConfigurationManager();
            var locationList = config.GetLocationsByOrderType(orderType);

            var sessions = _sessionManager.GetAllSessions(false);

            var assignedLocations = locationList.Where(l => sessions.Exists(us => us.LocationId == l.LocationId));

            if (assignedLocations != null)
            {
                locations = assignedLocations.ToList();
            }

            return locations;
        }

        /// <summary>
        /// Age Verified (default)
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool AgeVerified(Guid deviceId)
        {
            return AgeVerifiedWithAge(deviceId, 0);
        }

        /// <summary>
        /// Age Verified with age entered
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="age"></param>
        /// <returns></returns>
        public bool AgeVerifiedWithAge(Guid deviceId, int age)
        {
            Log.InfoFormat("Age Verified Device:{0} with Age:{1}", deviceId, age);
            var message = CreateAgeVerifiedMessage(deviceId, age);
            return PublishMessage(RenrotecTopic.SeatingManagementCommands, message);
        }

        /// <summary>
        /// Update Table Layout
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="tableLayoutList"></param>
        public void UpdateTableLayout(Guid deviceId, IList<LocationLayout> tableLayoutList)
        {
            if (tableLayoutList != null)
            {
                Log.DebugFormat("UpdateTableLayout: DeviceId = {0}, Count = {1}", deviceId, tableLayoutList.Count);
                foreach (var dto in tableLayoutList)
                {
                    UpdateTableLayout(dto);
                }

                var message = CreateLocationLayoutUpdatedMessage(deviceId, tableLayoutList);
                PublishMessage(RenrotecTopic.DatabaseEvents, message);
            }
            else
            {
                Log.WarnFormat("UpdateTableLayout: DeviceId = {0} with Empty Layout List", deviceId);
            }
        }

        /// <summary>
        /// Update Table Layout
        /// </summary>
        /// <param name="dto"></param>
        private static void UpdateTableLayout(LocationLayout dto)
        {
            var dal = new LocationLayoutDal();

            try
            {
                var entity = dal.SelectRecordById(dto.LocationId);
                if (entity != null)
                {
                    entity.IsDisplayedGraphically = dto.IsDisplayedGraphically;
                    entity.LocationType = dto.LocationType;
                    entity.Rotation = dto.Rotation;
                    entity.Scale = dto.Scale;
                    entity.XPosition = dto.XPosition;
                    entity.YPosition = dto.YPosition;
                    entity.LayoutId = dto.LayoutId;
                    dal.UpdateRecord(entity, Guid.Empty);
                }
                else
                {
                    entity =
                        new Renrotec.DAL.EntityFramework.LocationLayout();
                    entity.LocationId = dto.LocationId;
                    entity.IsDisplayedGraphically = dto.IsDisplayedGraphically;
                    entity.LocationType = dto.LocationType;
                    entity.Rotation = dto.Rotation;
                    entity.Scale = dto.Scale;
                    entity.XPosition = dto.XPosition;
                    entity.YPosition = dto.YPosition;
                    entity.LayoutId = dto.LayoutId;
                    dal.InsertRecord(entity, Guid.Empty);
                }

                Log.DebugFormat("Location {0} to IsDisplayedGraphically: {1}, Type: {2}, Rotation: {3}, Scale: {4}, X: {5}, Y: {6} LayoutId: {7}"
                    , dto.LocationId
                    , dto.IsDisplayedGraphically
                    , dto.LocationType
                    , dto.Rotation
                    , dto.Scale
                    , dto.XPosition
                    , dto.YPosition
                    , dto.LayoutId
                    );
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Get Layouts
        /// </summary>
        /// <returns></returns>
        public List<Layout> GetLayouts()
        {
            var layoutList = new List<Layout>();
            var dal = new LayoutDal();
            var entities = dal.SelectRecordAll().OrderBy(o => o.Name).ToList();
            foreach (var entity in entities)
            {
                var layout = new Layout
                {
                    LayoutId = entity.LayoutId,
                    Name = entity.Name,
                    DefaultLayout = entity.DefaultLayout,
                    MediaItemId = entity.MediaItemId ?? new Guid()
                };
                layoutList.Add(layout);
            }

            return layoutList;
        }

        /// <summary>
        /// Update Layouts
        /// </summary>
        /// <param name="layout"></param>
        public void UpdateLayout(Layout layout)
        {
            Log.DebugFormat("Updating layout for layoutId:{0} name:{1}", layout.LayoutId, layout.Name);
            var dal = new LayoutDal();
            var entity = dal.SelectRecordById(layout.LayoutId);
            if (entity != null)
            {
                entity.Name = layout.Name;
                entity.DefaultLayout = layout.DefaultLayout;
                entity.LayoutId = layout.LayoutId;
                entity.ModifiedOn = DateTime.Now;
                entity.MediaItemId = layout.MediaItemId;
                dal.UpdateRecord(entity, Guid.Empty);
            }
            else
            {
                entity = new Renrotec.DAL.EntityFramework.Layout
                {
                    LayoutId = layout.LayoutId,
                    Name = layout.Name,
                    DefaultLayout = layout.DefaultLayout,
                    CreatedOn = DateTime.Now,
                    ModifiedOn = DateTime.Now,
                    MediaItemId = layout.MediaItemId,
                };
                dal.InsertRecord(entity, Guid.Empty);
            }

            Log.DebugFormat("Layout {0} to Name: {1}, DefaultLayout: {2}", layout.LayoutId, layout.Name, layout.DefaultLayout);
        }

        /// <summary>
        /// Delete Layout
        /// </summary>
        /// <param name="layoutId"></param>
        public void DeleteLayout(Guid layoutId)
        {
            var dal = new LayoutDal();
            var entity = dal.SelectRecordById(layoutId);
            if (entity.DefaultLayout)
            {
                throw new Exception("The layout cannot be deleted. You cannot delete the default layout.");
            }

            dal.DeleteRecord(entity, Guid.Empty);
        }

        /// <summary>
        /// Get Table Number
        /// </summary>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public int GetTableNumber(Guid locationId)
        {
            var dal = new LocationDal();
            var entity = dal.SelectRecordById(locationId);
            if (entity == null)
            {
                throw new FaultException<RenrotecInvalidLocationException>(new RenrotecInvalidLocationException(CommonResource.faultreason_InvalidLocation));
            }

            if (entity.ExternalCode != null)
            {
                return (int)entity.ExternalCode;
            }

            return -1;
        }

        /// <summary>
        /// The lock is taken on the session; the location id is only checked for existence.
        /// </summary>
        public bool RequestLocationLock(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var bLocked = false;

            if (IsValidLocation(locationId))
            {
                bLocked = _sessionManager.LockSessionRequest(deviceId, sessionId);
            }

            return bLocked;
        }

        public bool ReleaseLocationLock(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var bReleased = false;

            if (IsValidLocation(locationId))
            {
                bReleased = _sessionManager.ReleaseLockSessionRequest(deviceId, sessionId);
            }

            return bReleased;
        }

        /// <summary>
        /// Takes the lock even when another device already holds it.
        /// </summary>
        public bool ForceLocationLock(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var bLocked = false;

            if (IsValidLocation(locationId))
            {
                bLocked = _sessionManager.LockSessionForce(deviceId, sessionId);
            }

            return bLocked;
        }
        #endregion public methods

        /// <summary>
        /// Get Location Details
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        public LocationDetails GetLocationDetails(Guid deviceId, Guid locationId)
        {
            return (from us in _sessionManager.GetAllSessions(false).Where(act => act.LocationId == locationId)
                    select new LocationDetails
                    {
                        UserSessionOwners = us.Owners,
                        LocationId = us.LocationId,
                        SessionId = us.SessionId,
                        NumberInParty = us.NumberInParty,
                        CheckBalance = us.Checks.Sum(c => c.GetExpectedCheckTotal())
                            - us.Checks.Sum(p => p.AppliedPayments.Where(ap => ap.PaymentStatus == AuthorizationStatus.Approved && ap.TransactionType == TransactionType.Payment).Sum(ap => ap.Amount)),
                        SessionHandling = (int)us.SessionHandling
                    }).FirstOrDefault();
        }

        /// <summary>
        /// Get Location List
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="layoutId"></param>
        /// <returns></returns>
        public List<LocationDetails> GetLocationList(Guid deviceId, Guid layoutId)
        {
            var locationLayoutDal = new LocationLayoutDal();
            IList<Location> locations = new List<Location>();

            if (layoutId != Guid.Empty)
            {
                var gl = (from p in locationLayoutDal.SelectRecordByLayoutId(layoutId)
                          select p.LocationId);

                var locationIds = gl.ToList<Guid>();

                locations =
                    (from l in CacheManager.Instance.Locations
                     where l.IsActive && locationIds.Contains(l.LocationId)
                     select l).ToList<Location>();
            }
            else
            {
                locations =
                    (from l in CacheManager.Instance.Locations
                     where l.IsActive
                     select l).ToList<Location>();
            }

            var locationDevicesListFromSessionManager = _sessionManager.GetLocationDeviceList();

            //Get tables with the associated devices placed on them.

            var locationsWithDevices =

                locations.GroupJoin(locationDevicesListFromSessionManager, l => l.LocationId, d => d.LocationId, (l, temp) => new { l, temp })
                .SelectMany(c => c.temp.DefaultIfEmpty(new LocationDevices { LocationId = c.l.LocationId }), (c, loc) => new { c.l.Name, c.l.AreaId, c.l.LocationId, c.l.TableNumber, DeviceCount = loc.Devices.Count, c.l.IsTraining })
                .Distinct()
                .OrderBy(tablesGroup => tablesGroup.TableNumber)
                .GroupBy(t => new { t.LocationId, t.TableNumber, t.AreaId, TableName = t.Name, t.IsTraining })

            // select the one that is a table group along with the count
                .Select(g => new
                {
                    g.Key.AreaId,
                    g.Key.LocationId,
                    g.Key.TableNumber,
                    g.Key.TableName,
                    g.Key.IsTraining,
                    TotalAttachedCount = g.Sum(x => x.DeviceCount)
                });

            var allLayoutAndLocationSessions =

                locationsWithDevices.GroupJoin(_sessionManager.GetUserSessions(false, false, true, true), l => l.LocationId, s => s.LocationId, (l, temp) => new { l, temp })
                .SelectMany(c => c.temp.DefaultIfEmpty(), (c, r) => new { c, r })
                .OrderBy(x => x.c.l.TableNumber)
                .Select(d => new LocationDetails
                {
                    UserSessionOwners = d.r == null ? null : d.r.Owners,
                    AreaId = d.c.l.AreaId,
                    LocationId = d.c.l.LocationId,
                    TableNumber = d.c.l.TableNumber,
                    TableName = d.c.l.TableName,
                    AttachedDevicesCount = d.c.l.TotalAttachedCount,
                    SessionId = d.r == null ? Guid.Empty : d.r.SessionId,
                    NumberInParty = d.r == null ? 0 : d.r.NumberInParty,
                    IsTraining = d.c.l.IsTraining,
                    CheckBalance = d.r == null ? 0 : d.r.Checks.Sum(e => e.GetExpectedCheckTotal())
                    - d.r.Checks.Sum(p => p.AppliedPayments.Where(ap => ap.PaymentStatus == AuthorizationStatus.Approved && ap.TransactionType == TransactionType.Payment).Sum(ap => ap.Amount)),
                    HasUnsentItemsOnSession = d.r == null ? false : (d.r.Order != null && d.r.Order.GetOrderItemCount() > 0 && d.r.Order.OrderItems.Any(coi => !coi.SentForPrepOn.HasValue))
                        || d.r.Checks.Any(l => l.OrderItemListCount > 0 && l.OrderItems.Any(coi => !coi.SentForPrepOn.HasValue))
                });

            return allLayoutAndLocationSessions.ToList();
        }

        /// <summary>
        /// Get Seated Locations
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locations"></param>
        /// <returns></returns>
        public List<LocationDetails> GetSeatedLocations(Guid deviceId, List<Location> locations)
        {
            // return the seated location list
            List<LocationDetails> seatableLocationList = null;

            var userSessionList = from us in _sessionManager.GetAllSessions(false)
                                  where us.NumberInParty > 0 && locations.Any(l => l.LocationId == us.LocationId)
                                  select new LocationDetails
                                  {
                                      UserSessionOwners = us.Owners,
                                      LocationId = us.LocationId,
                                      SessionId = us.SessionId,
                                      NumberInParty = us.NumberInParty,
                                      CheckBalance = us.Checks.Sum(c => c.GetExpectedCheckTotal())
                                        - us.Checks.Sum(p => p.AppliedPayments.Where(ap => ap.PaymentStatus == AuthorizationStatus.Approved && ap.TransactionType == TransactionType.Payment).Sum(ap => ap.Amount))
                                  };

            if (userSessionList != null)
            {
                seatableLocationList = userSessionList.ToList();
            }

            return seatableLocationList;
        }

        /// <summary>
        /// Get Unseated Locations
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="locations"></param>
        /// <returns></returns>
        public List<Location> GetUnseatedLocations(Guid deviceId, List<Location> locations)
        {
            // return a list of unseated locations
            var userSessionList = _sessionManager.GetAllSessions(false);

            var seatedLocationIds =
                (from us in userSessionList
                 where us.NumberInParty > 0
                 select us.LocationId).Distinct();

            var unseatedLocations = locations.Where(l => !seatedLocationIds.Contains(l.LocationId));

            return unseatedLocations.ToList();
        }

        /// <summary>
        /// Get Table Location Of Device
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public string GetTableLocationOfDevice(Guid deviceId)
        {
            var deviceLocation = string.Empty;

            var location = GetDeviceLocation(deviceId);
            if (location != null)
            {
                deviceLocation = location.TableNumber;
            }

            return deviceLocation;
        }

        /// <summary>
        /// Get Device Location
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public Location GetDeviceLocation(Guid deviceId)
        {
            Location location = null;

            var locationId = _sessionManager.GetLocationByDevice(deviceId);

            if (locationId != Guid.Empty)
            {
                location = CacheManager.Instance.Locations.FirstOrDefault(l => l.LocationId == locationId);
            }

            return location;
        }
        #region Table Management Dispatchers
        private static RenrotecMessage CreateAgeVerifiedMessage(Guid deviceId, int age)
        {
            var messageItemList = new List<MessageInfo>();

            var message = new MessageInfo
            {
                Name = "AgeVerified",
                Value = true.ToString()
            };

            var attrib = new MessageInfoAttrib
            {
                Name = "DeviceId",
                Value = deviceId.ToString()
            };

            message.MessageAttrbutes.Add(attrib);

            attrib = new MessageInfoAttrib { Name = "Age", Value = "Not Specified" };
            if (age > 0)
            {
                attrib.Value = age.ToString();
            }

            message.MessageAttrbutes.Add(attrib);

            messageItemList.Add(message);

            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.KitchenLoginEvents, RenrotecEvent.AgeVerified,
                MessagePriorityType.Information, messageItemList);

            return new RenrotecMessage(MessagePriorityType.DefaultSetting, payload)
            {
                Event = RenrotecEvent.AgeVerified,
                SourceId = deviceId
            };
        }

        /// <summary>
        /// Create Request Assistance Message
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        private static RenrotecMessage CreateRequestAssistanceMessage(Guid sessionId, Guid deviceId, Guid locationId)
        {

            var message = new MessageInfo { Name = "RequestAssistance", Value = string.Empty };
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "sessionId", Value = sessionId.ToString() });
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() });
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "LocationId", Value = locationId.ToString() });

            var messageItemList = new List<MessageInfo> { message };

            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.SendToSeatingManagement, RenrotecEvent.SeatingManagement,
                MessagePriorityType.Information, messageItemList);

            return new RenrotecMessage(MessagePriorityType.Information, payload)
            {
                Event = RenrotecEvent.SeatingManagement,
                SourceId = deviceId,
                LocationId = locationId
            };
        }

        private RenrotecMessage CreateRequestGiftCardPurchaseMessage(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var message = new MessageInfo { Name = "RequestGiftCardPurchase", Value = string.Empty };
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "sessionId", Value = sessionId.ToString() });
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() });
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "LocationId", Value = locationId.ToString() });

            var messageItemList = new List<MessageInfo> { message };

            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.SendToSeatingManagement, RenrotecEvent.SeatingManagement,
                MessagePriorityType.Information, messageItemList);

            return new RenrotecMessage(MessagePriorityType.Information, payload)
            {
                Event = RenrotecEvent.SeatingManagement,
                SourceId = deviceId,
                LocationId = locationId
            };
        }

        private static RenrotecMessage CreateRequestAgeVerificationMessage(Guid deviceId, Guid locationId)
        {
            var messageItemList = new List<MessageInfo>();

            var message = new MessageInfo { Name = "RequestAgeVerification", Value = string.Empty };
            var attrib = new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() };
            message.MessageAttrbutes.Add(attrib);
            attrib = new MessageInfoAttrib { Name = "LocationId", Value = locationId.ToString() };
            message.MessageAttrbutes.Add(attrib);

            messageItemList.Add(message);

            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.KitchenLoginEvents,
                RenrotecEvent.SeatingManagement, MessagePriorityType.Information, messageItemList);

            return new RenrotecMessage(MessagePriorityType.Information, payload)
            {
                Event = RenrotecEvent.SeatingManagement,
                SourceId = deviceId,
                LocationId = locationId
            };
        }

        /// <summary>
        /// Builds the SeatTable message. The LocationId attribute is left out when the location is
        /// Guid.Empty. When a session is given, a clone of it is attached, so later changes to the
        /// live session do not show up in the published message. Passing a null session gives a
        /// SessionId of Guid.Empty and no session data, which is what UnseatTable depends on.
        /// </summary>
        private static RenrotecMessage CreateSeatTableMessage(Guid deviceId, Guid locationId, int numberInParty, UserSession us)
        {
            var message = new MessageInfo { Name = "NumberInParty", Value = numberInParty.ToString(CultureInfo.InvariantCulture) };
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() });
            if (!(locationId.IsEmpty()))
            {
                message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "LocationId", Value = locationId.ToString() });
            }

            var messageItemList = new List<MessageInfo> { message };
            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.SeatingManagementCommands, RenrotecEvent.SeatTable, MessagePriorityType.Information, messageItemList);
            var renrotecMessage = new RenrotecMessage(MessagePriorityType.DefaultSetting, payload)
            {
                Event = RenrotecEvent.SeatTable,
                SourceId = deviceId,
                LocationId = locationId,
                SessionId = us == null ? Guid.Empty : us.SessionId
            };

            if (us != null)
            {
                renrotecMessage.UserSessionData = (UserSession)us.Clone();
            }

            return renrotecMessage;
        }

        /// <summary>
        /// Payload topic KitchenLoginEvents; the message itself is published on
        /// SeatingManagementCommands by TableClearInitiated.
        /// </summary>
        private static RenrotecMessage CreateTableClearInitiatedMessage(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var message = new MessageInfo { Name = "TableClearInitiated", Value = string.Empty };
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() });
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "SessionId", Value = sessionId.ToString() });
            if (!(locationId.IsEmpty()))
            {
                message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "LocationId", Value = locationId.ToString() });
            }

            var list = new List<MessageInfo>();
            list.Add(message);

            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.KitchenLoginEvents, RenrotecEvent.TableClearInitiated, MessagePriorityType.Information, list);

            return new RenrotecMessage(MessagePriorityType.DefaultSetting, payload)
            {
                Event = RenrotecEvent.TableClearInitiated,
                SourceId = deviceId,
                LocationId = locationId,
                SessionId = sessionId
            };
        }

        private static RenrotecMessage CreateTableClearedMessage(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var message = new MessageInfo { Name = "TableCleared", Value = string.Empty };
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() });
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "SessionId", Value = sessionId.ToString() });
            if (!(locationId.IsEmpty()))
            {
                message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "LocationId", Value = locationId.ToString() });
            }

            var messageItemList = new List<MessageInfo>();
            messageItemList.Add(message);

            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.KitchenLoginEvents, RenrotecEvent.TableCleared, MessagePriorityType.Information, messageItemList);

            return new RenrotecMessage(MessagePriorityType.DefaultSetting, payload)
            {
                Event = RenrotecEvent.TableCleared,
                SourceId = deviceId,
                LocationId = locationId,
                SessionId = sessionId
            };
        }

        private static RenrotecMessage CreateMoveTableCompleteMessage(Guid deviceId, Guid locationId)
        {
            var message = new MessageInfo { Name = "TableMoved", Value = string.Empty };
            message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() });
            if (!(locationId.IsEmpty()))
            {
                message.MessageAttrbutes.Add(new MessageInfoAttrib { Name = "LocationId", Value = locationId.ToString() });
            }

            var messageItemList = new List<MessageInfo> { message };
            var payload = RenrotecMessage.PrepareRenrotecMessage(RenrotecTopic.DeviceManagementEvents, RenrotecEvent.DeviceProperties, MessagePriorityType.Information, messageItemList);

            return new RenrotecMessage(MessagePriorityType.DefaultSetting, payload)
            {
                Event = RenrotecEvent.DeviceProperties,
                SourceId = deviceId,
                LocationId = locationId
            };
        }

        private static RenrotecMessage CreateUserSessionPropertyChangedMessage(Guid sessionId, Guid deviceId, UserSession us)
        {
            var o = new MessageInfo
            {
                Name = "Source",
                Value = string.Empty,
                MessageAttrbutes = new List<MessageInfoAttrib> { new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() } },
                Containers = new List<MessageContainer>
                                 {
                                     new MessageContainer
                                         {
                                             Name = "UpdatedProperties",
                                             Children =
                                                 new List<MessageInfo>
                                                     {
                                                         new MessageInfo
                                                             {
                                                                 Name = "ActiveOrderType",
                                                                 Value =
                                                                     us.ActiveOrderType.ToString(
                                                                         CultureInfo
                                                                             .InvariantCulture)
                                                             },
                                                         new MessageInfo
                                                             {
                                                                 Name = "ActiveDestinationType",
                                                                 Value =
                                                                     us.ActiveDestinationType
                                                                     .ToString(
                                                                         CultureInfo
                                                                             .InvariantCulture)
                                                             },
                                                         new MessageInfo
                                                             {
                                                                 Name = "PartyState",
                                                                 Value =
                                                                     us.PartyState.ToString(
                                                                         CultureInfo
                                                                             .InvariantCulture)
                                                             }
                                                     }
                                         }
                                 }
            };
            
            var payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.DeviceManagementEvents, RenrotecEvent.DeviceProperties, MessagePriorityType.DefaultSetting,
                o,
                true);

            return new RenrotecMessage
            {
                SourceId = deviceId,
                SessionId = sessionId,
                Event = RenrotecEvent.DeviceProperties,
                Priority = MessagePriorityType.DefaultSetting,
                Payload = payload
            };
        }

        /// <summary>
        /// Create Session Reset Message
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <returns></returns>
        private static RenrotecMessage CreateSessionResetMessage(Guid sessionId, Guid deviceId, Guid locationId)
        {
            var msg = new RenrotecMessage
            {
                LocationId = locationId,
                SourceId = deviceId,
                Event = RenrotecEvent.DeviceProperties,
                Priority = MessagePriorityType.DefaultSetting
            };

            var message = new MessageInfo { Name = "Source", Value = string.Empty };
            var attrib = new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() };
            message.MessageAttrbutes.Add(attrib);

            var container = new MessageContainer { Name = "SessionReset" };

            var childMessage = new MessageInfo { Name = "Session", Value = sessionId.ToString() };
            var childAttrib = new MessageInfoAttrib { Name = "Id", Value = sessionId.ToString() };
            childMessage.MessageAttrbutes.Add(childAttrib);

            container.Children.Add(childMessage);
            message.Containers.Add(container);

            msg.Payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.DeviceManagementEvents, RenrotecEvent.DeviceProperties, MessagePriorityType.DefaultSetting,
                message, true);

            return msg;
        }

        /// <summary>
        /// Builds a list of each location's table number and assigned users, addressed to all
        /// devices. Each location id must exist in the database.
        /// </summary>
        private static RenrotecMessage CreateLocationUserAssignmentList(Guid deviceId, IEnumerable<Guid> locations)
        {
            var message = new MessageInfo { Name = "Source", Value = string.Empty };
            var attrib = new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() };
            message.MessageAttrbutes.Add(attrib);

            var container = new MessageContainer { Name = "Locations" };
            var locationDAL = new LocationDal();

            foreach (var locationId in locations)
            {
                var entity = locationDAL.SelectRecordById(locationId);

                var childMessage = new MessageInfo { Name = "Location" };
                var childAttrib = new MessageInfoAttrib { Name = "LocationId", Value = entity.LocationId.ToString() };
                childMessage.MessageAttrbutes.Add(childAttrib);
                attrib = new MessageInfoAttrib { Name = "TableNumber", Value = entity.TableNumber };
                childMessage.MessageAttrbutes.Add(attrib);
                if (entity.LocationUsers != null && entity.LocationUsers.Count > 0)
                {
                    Log.DebugFormat("entity.LocationUsers count = {0}", entity.LocationUsers.Count);
                    var users = new MessageContainer { Name = "Users" };
                    foreach (var user in entity.LocationUsers)
                    {
                        var subChildMessage = new MessageInfo { Name = "AssignedUser" };
                        var subChildAttrib = new MessageInfoAttrib { Name = "UserId", Value = user.UserId.ToString() };
                        subChildMessage.MessageAttrbutes.Add(subChildAttrib);
                        subChildAttrib = new MessageInfoAttrib { Name = "UserName", Value = user.User.UserName };
                        subChildMessage.MessageAttrbutes.Add(subChildAttrib);
                        users.Children.Add(subChildMessage);
                    }

                    childMessage.Containers.Add(users);
                }

                container.Children.Add(childMessage);
            }

            message.Containers.Add(container);

            var payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.KitchenLoginEvents, RenrotecEvent.LocationUserAssignmentList,
                MessagePriorityType.DefaultSetting, message, true);

            return new RenrotecMessage
            {
                MessageScope = MessageScopeType.All,
                SourceId = deviceId,
                LocationId = Guid.Empty,
                Event = RenrotecEvent.LocationUserAssignmentList,
                Priority = MessagePriorityType.DefaultSetting,
                Payload = payload
            };
        }

        /// <summary>
        /// Values are written with the invariant culture so that decimal separators are the same on
        /// every device.
        /// </summary>
        private static RenrotecMessage CreateLocationLayoutUpdatedMessage(Guid deviceId, IEnumerable<LocationLayout> list)
        {
            var message = new MessageInfo { Name = "Source", Value = string.Empty };
            var attrib = new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() };
            message.MessageAttrbutes.Add(attrib);

            var container = new MessageContainer { Name = "Locations" };

            foreach (var location in list)
            {
                var childMessage = new MessageInfo { Name = "Location" };
                var childAttrib = new MessageInfoAttrib { Name = "LocationId", Value = location.LocationId.ToString() };
                childMessage.MessageAttrbutes.Add(childAttrib);
                childAttrib = new MessageInfoAttrib { Name = "LocationType", Value = location.LocationType.ToString(CultureInfo.InvariantCulture) };
                childMessage.MessageAttrbutes.Add(childAttrib);
                childAttrib = new MessageInfoAttrib { Name = "XPosition", Value = location.XPosition.ToString(CultureInfo.InvariantCulture) };
                childMessage.MessageAttrbutes.Add(childAttrib);
                childAttrib = new MessageInfoAttrib { Name = "YPosition", Value = location.YPosition.ToString(CultureInfo.InvariantCulture) };
                childMessage.MessageAttrbutes.Add(childAttrib);
                childAttrib = new MessageInfoAttrib { Name = "Rotation", Value = location.Rotation.ToString(CultureInfo.InvariantCulture) };
                childMessage.MessageAttrbutes.Add(childAttrib);
                childAttrib = new MessageInfoAttrib { Name = "Scale", Value = location.Scale.ToString(CultureInfo.InvariantCulture) };
                childMessage.MessageAttrbutes.Add(childAttrib);
                childAttrib = new MessageInfoAttrib { Name = "IsDisplayedGraphically", Value = location.IsDisplayedGraphically.ToString(CultureInfo.InvariantCulture) };
                childMessage.MessageAttrbutes.Add(childAttrib);

                container.Children.Add(childMessage);
            }

            message.Containers.Add(container);

            var payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.DatabaseEvents, RenrotecEvent.LocationLayoutUpdated,
                MessagePriorityType.DefaultSetting, message, true);

            return new RenrotecMessage
            {
                MessageScope = MessageScopeType.All,
                SourceId = deviceId,
                LocationId = Guid.Empty,
                Event = RenrotecEvent.LocationLayoutUpdated,
                Priority = MessagePriorityType.DefaultSetting,
                Payload = payload
            };
        }

        #endregion Table Management Dispatchers

        #region Reset Table

        /// <summary>
        /// Finalizes the session and opens a new one on the same table. The device and the devices
        /// that were listening to the old session are attached to the new session. A parked session
        /// is also accepted when no live session has this id. A session that has a deposit on a
        /// check, or any deposit total that is not zero, is refused before anything is finalized.
        /// The OrderComplete alert is tried even when finalizing returns false. Returns Guid.Empty
        /// when no new session was created.
        /// </summary>
        public Guid ResetTable(Guid sessionId, Guid deviceId, Guid userId, bool finalizeWithBalanceDue)
        {
            var resetSessionId = Guid.Empty;

            // The listener list is captured before the session is closed, because closing it would
            // leave nothing to reattach afterwards.
            var oldListeners = _sessionManager.GetListeners(sessionId);
            var session = _sessionManager.GetUserSession(sessionId);
            if (session == null)
            {
                session = _sessionManager.GetParkedUserSession(sessionId);
            }

            if (session == null)
            {
                throw new Exception("Session does not exist");
            }

            if (session.HasDepositOnCheck)
            {
                throw new Exception("Cannot finalize with deposit on check RESCHEDULE the order, load the order and try again.");
            }

            if (session.DepositPaymentTotal != 0)
            {
                throw new Exception("Cannot finalize with available deposit. Refund the deposit, RESCHEDULE the order, load the order and try again.");
            }

            if (CloseSessionForDeviceBySessionId(deviceId, sessionId, true, finalizeWithBalanceDue))
            {
                var locationId = _sessionManager.GetLocationByDevice(deviceId);
                // The device may no longer be tied to a location once the session is closed. The
                // first old listener's location is then used, but only when more than one listener
                // was recorded.
                if (locationId == Guid.Empty && oldListeners != null && oldListeners.Count > 1)
                {
                    locationId = _sessionManager.GetLocationByDevice(oldListeners.First());
                }

                if (locationId != Guid.Empty)
                {
                    // With no location found, no new session is created, the reattach step is
                    // skipped, and the reset message carries Guid.Empty for both the session and
                    // the location.
                    resetSessionId = AttachToLocation(deviceId, locationId, userId, true);
                }

                // A failure to tell seating management that the table is cleared is only logged,
                // so the reset still goes ahead.
                try
                {
                    NotifyTableManagement(deviceId, new TableManagementSystemMessage
                    {
                        EventSource = locationId,
                        Event = TableEvent.TableCleared
                    });
                }
                catch (Exception ex)
                {
                    Log.WarnFormat("Unable to send TableCleared to seating management. {0}", ex);
                }

                if (resetSessionId != Guid.Empty)
                {
                    try
                    {
                        // Each old listener is detached from the closed session and then attached
                        // to the new one at the same location. An exception stops the loop, so
                        // listeners after the failing one stay detached. This failure is logged
                        // and not thrown.
                        foreach (var listener in oldListeners)
                        {
                            _sessionManager.DetachDevice(listener);
                            AttachToLocation(listener, locationId, userId, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.WarnFormat("Unable to reattach all listeners. {0}", ex);
                    }
                }

                // Published even if reattaching the listeners failed, so devices receive the new
                // session id.
                TableReset(resetSessionId, deviceId, locationId);
            }

            // Runs on every path that gets past the deposit checks, whether or not finalizing
            // succeeded.
            _alertManager.TryAlert(sessionId, AlertEventType.OrderComplete);

            return resetSessionId;
        }

        /// <summary>
        /// Close session and save.
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="sessionId"></param>
        /// <param name="clearExistingOrder"></param>
        /// <param name="finalizeWithBalanceDue"></param>
        /// <returns></returns>
        public bool CloseSessionForDeviceBySessionId(Guid deviceId, Guid sessionId, bool clearExistingOrder, bool finalizeWithBalanceDue)
        {
            var result = false;

            try
            {
                result = _orderManager.FinalizeActiveSessionBySessionIdAsync(sessionId, deviceId, Guid.Empty, clearExistingOrder, finalizeWithBalanceDue);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }

        /// <summary>
        /// Moves the device's stored location before attaching it. An invalid location throws from
        /// IsValidLocation.
        /// </summary>
        private Guid AttachToLocation(Guid deviceId, Guid locationId, Guid userId, bool createSessionIfNull)
        {
            var sessionId = Guid.Empty;

            try
            {
                if (IsValidLocation(locationId))
                {
                    UpdateDeviceLocation(deviceId, locationId);
                    sessionId = AttachDeviceToLocation(deviceId, locationId, userId, createSessionIfNull);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return sessionId;
        }

        #endregion

        /// <summary>
        /// Validates the device and the message before passing a table event to Manager. An opened
        /// event needs a guest count, and a paid event needs a check number. The table number is
        /// looked up only after these checks. Any other event type throws NotSupportedException.
        /// </summary>
        public void NotifyTableManagement(Guid deviceId, TableManagementSystemMessage message)
        {
            if (_sessionManager.IsValidDevice(deviceId) == false)
            {
                throw new FaultException<RenrotecInvalidDeviceException>(new RenrotecInvalidDeviceException(string.Format(CommonResource.session_invalid_device, deviceId)),
                    CommonResource.faultreason_InvalidDevice);
            }

            if (message == null)
            {
                throw new ArgumentNullException("message");
            }

            if (message.EventSource == Guid.Empty)
            {
                throw new ArgumentNullException("EventSource");
            }

            if (message.Event == TableEvent.TableOpened && null == message.GuestCount)
            {
                throw new ArgumentNullException("GuestCount");
            }

            if (message.Event == TableEvent.TablePaid && null == message.CheckNumber)
            {
                throw new ArgumentNullException("CheckNumber");
            }

            var tableNumber = GetTableNumber(message.EventSource);

            switch (message.Event)
            {
                case TableEvent.TableOpened:
                    Manager.SetTableOpened(tableNumber, message.GuestCount ?? 0);
                    break;

                case TableEvent.TablePaid:
                    Manager.SetTableCheckPaid(tableNumber, message.CheckNumber ?? 0);
                    break;

                case TableEvent.TableDirty:
                    Manager.SetTableDirtied(tableNumber);
                    break;

                case TableEvent.TableCleared:
                    Manager.SetTableCleared(tableNumber);
                    break;

                default:
                    throw new NotSupportedException(message.Event.ToString());
            }
        }

        /// <summary>
        /// Seat request read from the message XML. The LocationId attribute is optional and stays
        /// Guid.Empty when absent. The NumberInParty element is required: a missing or non-numeric
        /// value throws.
        /// </summary>
        private struct SeatTableParam
        {
            public Guid TableId;
            public int GuestCount;

            public static SeatTableParam LoadFromMessage(string xml)
            {
                // The message root must contain a Payload element, or the next access throws a
                // null reference.
                var xElem = XElement.Parse(xml).Element("Payload");
                var param = new SeatTableParam();

                var tableId = xElem.Attribute("LocationId");
                if (null != tableId)
                {
                    param.TableId = Guid.Parse(tableId.Value);
                }

                var guestCount = xElem.Element("NumberInParty");
                param.GuestCount = int.Parse(guestCount.Value);

                return param;
            }
        }
    }
}
