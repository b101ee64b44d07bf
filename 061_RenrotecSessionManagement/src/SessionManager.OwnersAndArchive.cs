/*
 * Validates and applies team and owner changes to sessions, prepares sessions for archiving,
 * disposes the manager, picks locations by order type and checks requested quantities against
 * cached stock levels. Team and owner changes look up a live session, change it and publish a
 * SessionChanged message; the parked-session variant changes owners without publishing. Archive
 * preparation runs through every check of a session before stamping the session's business date
 * and end time. When the archive is triggered by end of day, it also queues an audit record for
 * each check. The stock check throws on the first shortfall, so callers get either no error or one
 * message naming the item or component.
 */
using StockLevels = Renrotec.DAL.DTO.UnavailableItems.StockLevels;
using Resources = Renrotec.Common.Exceptions.Resources;
using OrderType = Renrotec.DAL.DTO.OrderType;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.Common.Utilities;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.FileUpdateQueue;
using CyvoFen.OrderEntry.CalculationEngine;

namespace Renrotec.SessionManagement
{
    public partial class SessionManager : ISessionManager, IDisposable, ISerializable
    {
        ///Description : Used to set the team number for multiple sessions
        public void SetSessionsTeam(Guid deviceId, Guid userId, IEnumerable<Guid> sessionIds, int teamNumber)
        {
            try
            {
                // FirstOrDefault yields null when no team has this number, which leads to the
                // invalid-team fault below; with duplicate numbers the first cached team wins.
                var team = _cacheManager.Teams.CacheData.AllTeams.FirstOrDefault(t => t.Number == teamNumber);

                if(team != null)
                {
                    // Every session is checked before any is changed, so one owner outside the
                    // team leaves all sessions untouched. An empty owner or the system user passes
                    // without a membership check.
                    foreach (var sessionId in sessionIds)
                    {
                        var s = GetUserSession(sessionId);
                        if (s.OwnerId != Guid.Empty && s.OwnerId != SystemSettings.RenrotecSystemUserId && team.TeamUsers.All(tu => tu.UserId != s.OwnerId))
                        {
                            var faultException = new RenrotecInvalidSessionException(string.Format(Resources.CommonResource.session_owner_not_part_of_team, s.OwnerId, teamNumber));
                            throw new FaultException<RenrotecInvalidSessionException>(faultException, Resources.CommonResource.faultreason_InvalidSessionOwner);
                        }
                    }
                    
                    // Second pass over the same ids: each session gets the team number and its own
                    // SessionChanged message.
                    foreach (var sessionId in sessionIds)
                    {
                        var s = GetUserSession(sessionId);
                        s.TeamNumber = teamNumber;
                        var returnMessage = CreateSessionTeamNumberChangedMessage(deviceId, s.LocationId, s.SessionId, teamNumber);
                        PublishMessage(RenrotecTopic.SessionChanged, returnMessage);
                    }
                }
                else
                {
                    // An unknown team number is logged and turned into a typed invalid-team fault.
                    Log.WarnFormat("Team ({0}) does not exists.", teamNumber);
                    var faultException = new RenrotecInvalidSessionException(string.Format(Resources.CommonResource.team_invalid_or_not_exists, teamNumber));
                    throw new FaultException<RenrotecInvalidSessionException>(faultException, Resources.CommonResource.faultreason_InvalidTeam);
                }
            }
            catch (Exception exception) when (!(exception is FaultException))
            {
                // The typed faults thrown above reach the caller as they are; any other failure
                // is rethrown as a plain Exception carrying only the message.
                Log.WarnFormat("SetSessionsTeam error = {0}", exception.Message);
                throw new Exception("SetSessionsTeam error = " + exception.Message);
            }
        }

        public bool UpdateSessionOwners(Guid sessionId, Guid deviceId, IList<Guid> users)
        {
            // Returns false only when no live session has this id; otherwise it sets owners and
            // publishes the change.
            bool returnValue = false;
            var session = GetUserSession(sessionId);
            if (session != null)
            {
                session.SetOwners(users);

                var returnMessage = CreateSessionOwnerChangedMessage(deviceId, session.LocationId, session.SessionId, users);
                PublishMessage(RenrotecTopic.SessionChanged, returnMessage);
                returnValue = true;
            }             

            return returnValue;
        }

        public bool UpdateSessionOwnersOnParkedSession(Guid sessionId, Guid deviceId, IList<Guid> users)
        {
            // Parked sessions get their owners set without a SessionChanged message, and deviceId
            // plays no part here.
            var session = GetParkedUserSession(sessionId);
            if (session == null)
            {
                return false;
            }
            else
            {
                session.SetOwners(users);
                return true;
            }
        }

        public bool UpdateSessionOwnersByCheckId(Guid checkId, Guid deviceId, Guid userId)
        {
            bool returnValue = false;
            // The session is found through one of its checks, and the owner list becomes just the
            // given user.
            var session = GetUserSessionByCheckId(checkId);
            if (session != null)
            {
                session.SetOwners(new List<Guid>() { userId });

                var returnMessage = CreateSessionOwnerChangedMessage(deviceId, session.LocationId, session.SessionId, new List<Guid>() { userId });
                PublishMessage(RenrotecTopic.SessionChanged, returnMessage);
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Makes every check of a session ready to be archived: drops reference-only checks,
        /// resolves unknown order types and sets close times. It then fills a missing business date
        /// and stamps the session end time. isEODTriggered picks an end-of-business-day close time
        /// and adds an audit entry for each check.
        /// </summary>
        private static void PrepUserSessionForArchive(UserSession session, bool isEODTriggered = false)
        {

            // The loop walks a read-only list while RemoveCheck changes the session, so a removed
            // reference-only check still goes through the order-type and close-time steps below.
            var checkList = session.GetReadOnlyCheckList();
            foreach (var check in checkList)
            {
                if (check.ForReferenceOnly)
                {
                    Log.DebugFormat("Removing external check ({0}) from User Session ({1})",
                                    check.CheckId, session.SessionId);
                    session.RemoveCheck(check);
                }

                if (check.OrderType == OrderType.UNKNOWN)
                {
                    // An unknown order type becomes the session's active destination type, or DineIn
                    // when that type is negative or undefined in OrderType.
                    if (session.ActiveDestinationType < 0 || !Enum.IsDefined(typeof(OrderType), session.ActiveDestinationType))
                        check.OrderType = OrderType.DineIn;
                    else
                        check.OrderType = (OrderType)session.ActiveDestinationType;
                    Log.DebugFormat("Check {0} OrderType changed from UNKNOWN to {1}", check.CheckId, check.OrderType);
                }

                if (isEODTriggered)
                {
                    // Setting the close time to the end of the business date
                    check.CloseDateTime = ApplicationSettings.GetCurrentBusinessDateStartTime().ToDateTimeOffset().DateTime.AddDays(1).AddSeconds(-1);
                    // Audit entries are queued only for end-of-day closes; a normal archive just
                    // stamps the current time.
                    CheckCloseAuditLog(session, check);
                }
                else
                {
                    check.CloseDateTime = DateTime.Now;
                }
            }

            // A business date already on the master check is kept; only a null one is filled from
            // the current business date.
            if ((session.MasterCheck.BusinessDate == null))
            {
                session.MasterCheck.BusinessDate =
                    ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            }

            // EndTime is set after all checks are processed, so it is never earlier than their
            // close times.
            session.EndTime = DateTime.Now;
        }       
       
        /// <summary>
        /// Builds one audit header for the check with a single system detail recording the balance
        /// due, and queues it under a fresh event id.
        /// </summary>
        private static void CheckCloseAuditLog(UserSession session, Renrotec.DAL.DTO.Payments.Check check)
        {
            var auditLogSessionHeaders = new List<DAL.DTO.Audit.AuditLogSessionHeader>();
            var header = new DAL.DTO.Audit.AuditLogSessionHeader()
            {
                AuditLogSessionDetails = new List<DAL.DTO.Audit.AuditLogSessionDetail>(),
            };

            var eventId = Guid.NewGuid();

            header.SiteId = session.SiteId;
            header.SessionId = session.SessionId;
            header.CheckId = check.CheckId;
            // A null check number stays null in the header; any other value is cast to long.
            header.CheckNumber = check.CheckNumber == null ? (long?)null : (long)check.CheckNumber;

            // business date
            if (session.MasterCheck.BusinessDate == null)
            {
                header.BusinessDate = ApplicationSettings
                    .GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            }
            else
            {
                DateTime businessDate;

                // The business date is parsed from its string form; if parsing fails, TryParse
                // leaves businessDate at DateTime.MinValue, and that value is written.
                DateTime.TryParse(session.MasterCheck.BusinessDate + "", out businessDate);
                header.BusinessDate = businessDate;
            }

            header.AuditLogSessionDetails.Add(new DAL.DTO.Audit.AuditLogSessionDetail()
            {
                UserId = ApplicationSettings.SystemId,
                UserName = "System",
                Action = "EOD Check Closed",
                DateTimeStamp = DateTime.Now.ToString("o"),
                Information = "Balance Due",
                Amount = check.BalanceDue()
            });

            auditLogSessionHeaders.Add(header);

            // The same event id is the queue key and the EventId of the queued record.
            AuditLogSessionQueue.Instance.AddItem(eventId, new DAL.DTO.Audit.AuditLogSession()
            {
                EventId = eventId,
                AuditLogSessionHeaders = auditLogSessionHeaders
            });
        }

        /// <summary>
        /// Never returns false: an empty session id or a session this device cannot edit throws a
        /// typed fault, so callers only see true or an exception.
        /// </summary>
        private bool IsValidEditableSession(Guid deviceId, Guid sessionId)
        {
            if (ObjUtils.IsEmpty(sessionId))
            {
                var faultException = new RenrotecDeviceNotAttachedException(string.Format(Resources.CommonResource.session_invalid_device, deviceId));
                throw new FaultException<RenrotecDeviceNotAttachedException>(faultException, Resources.CommonResource.faultreason_InvalidSession);
            }                       

            if (!IsSessionEditable(deviceId, sessionId))
            {
                var faultException = new RenrotecSessionLockedException(string.Format(Resources.CommonResource.session_invalid_device_permissions, deviceId));
                throw new FaultException<RenrotecSessionLockedException>(faultException, Resources.CommonResource.faultreason_SessionLocked);
            }

            return true;
        }

        public void LogSessionStoreStatistics(String message)
        {
            ObjectStore.LogStatistics(message);
        }

        public void Dispose()
        {
            Log.Info("Session Manager:  Dispose called");
            Dispose(true);
        }

        /// <summary>
        /// _blnDisposed makes repeat calls do nothing. The subscription is disposed and Shutdown
        /// runs only when called with true, as Dispose() does.
        /// </summary>
        protected virtual void Dispose(bool blnDisposing)
        {
            if (!_blnDisposed)
            {
                if (blnDisposing)
                {
                    _configurationSubscription.Dispose();

                    Shutdown();
                }
                _blnDisposed = true;
            }
        }      

        /// <summary>
        /// Returns cached locations whose AllowedOrderTypes contains the order type. Locations with
        /// a null list are logged and left out, and the result is materialized with ToList.
        /// </summary>
        private IEnumerable<Location> GetLocationsByOrderType(OrderType orderType)
        {
            var locations = _cacheManager.Locations;

            {
                foreach (var location in locations.Where(l => l.AllowedOrderTypes == null))
                {
                    try
                    {
                        // Any exception raised while writing this log line is swallowed, so
                        // logging never stops the lookup.
                        Log.InfoFormat("Location {0} {1} has no order types assigned.", location.Name,
                            location.LocationId);
                    }
                    catch (Exception) { }
                }

                return
                    locations.Where(
                        l => l.AllowedOrderTypes != null && l.AllowedOrderTypes.Contains(orderType)).ToList();
            }
        }

        public Location GetUnassignedLocationByOrderType(OrderType orderType)
        {
            // Only active locations are candidates; sessions come from GetAllSessions(false).
            var possibleLocations = GetLocationsByOrderType(orderType).Where(l => l.IsActive);
            var sessions = GetAllSessions(false);

            if (sessions != null && sessions.Count > 0)
            {
                // Returns the first active location that no session points to, or null when every
                // candidate already has a session.
                return possibleLocations.Where(l => !sessions.Exists(us => us.LocationId == l.LocationId)).FirstOrDefault();
            }

            // With no sessions, or a null list, the first active matching location is returned, or
            // null if there is none.
            return possibleLocations.FirstOrDefault();
        }

        /// <summary>
        /// Throws an Exception naming the first menu item or component whose cached stock count is
        /// below the total requested in addItems.
        /// </summary>
        public void CheckStockLevel(List<OrderItem> addItems)
        {
            IUpdatableCacheEntry<StockLevels> itemStock = _cacheManager.StockLevels;

            // Lines with the same MenuItemId are checked together, so their quantities add up
            // against one stock count.
            foreach (var group in addItems.GroupBy(i => i.MenuItemId).Select(grp => grp.ToList()).ToList())
            {
                // A stock entry is matched when its StockLevelId equals the MenuItemId. Items
                // without an entry, or a missing cache, skip the check, and so do their
                // components.
                StockLevel item = itemStock?.CacheData?.MenuItems?.Where(mi => (group.FirstOrDefault()?.MenuItemId) == mi.StockLevelId).FirstOrDefault();
                if (item != null)
                {
                    // For example, stock 5 against lines of quantity 2 and 4 needs 6, so this
                    // throws.
                    if (item.StockCount < (double)group.Sum(i => i.Quantity))
                    {
                        string error = string.Format("{0} stock is insufficient", group.FirstOrDefault()?.DisplayName);
                        Log.Error(error);
                        throw new Exception(error);
                    }
                    // Components of every line in the group are flattened and grouped by
                    // ComponentId, so each distinct component is checked once.
                    foreach (var cGroup in (from OrderItem orderItem in @group from c in orderItem.Components select c).GroupBy(c => c.ComponentId).Select(grp => grp.ToList()).ToList())
                    {
                        StockLevel stock = itemStock?.CacheData?.Components?.Where(mi => (cGroup.FirstOrDefault()?.ComponentId) == mi.StockLevelId).FirstOrDefault();
                        if (stock != null)
                        {
                            // Each distinct component's stock must cover each line's quantity once
                            // for every time the component is on that line. For example, the
                            // component once on lines of quantity 1 and 2 needs 1 + 2 = 3 units,
                            // and twice on one line of quantity 2 needs 4.
                            if (stock.StockCount < (double)group.Sum(i => i.Quantity * i.Components.Count(c => c.ComponentId == cGroup.FirstOrDefault().ComponentId)))
                            {
                                // ComponentDal is opened only to look up the component name for
                                // the error message; a missing record leaves the name empty.
                                using (ComponentDal comdal = new ComponentDal())
                                {
                                    string error = string.Format("{0} stock is insufficient", comdal.SelectRecordById(cGroup.FirstOrDefault().ComponentId)?.Name);
                                    Log.Error(error);
                                    throw new Exception(error);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
