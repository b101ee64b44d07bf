/*
 * Moves a parked or vaulted advance-order session onto the location of the calling device.
 * RetrieveAdvanceOrderBySessionIdShared first checks that the device's current session is empty.
 * It then looks for the requested session among the parked advance sessions, falling back to the
 * vaulted ones, and attaches the device. It then unparks the session either through
 * UnparkAdvanceOrderSession, which also checks and reduces stock, or through UnparkSession.
 * UnparkAdvanceOrderSession closes any session already open on the target location before
 * unparking, so only one session ends up there.
 */
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.DAL;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.MemberManagement;
using Renrotec.MoneyManagement;
using Renrotec.OrderManagement;
using Renrotec.OrderManagement.Handlers.WebOrdering;
using Renrotec.OrderManagement.Handlers.WebOrdering.Checks;
using Renrotec.OrderManagement.Handlers.WebOrdering.Sites;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.ScheduleManagement;
using Renrotec.ServiceAgent.TorveTec;
using Renrotec.SessionManagement;
using Renrotec.TableManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using NodaTime;
using CyvoFen.Framework.Core;
using CyvoFen.Framework.Core.Serialization;
using CyvoFen.Framework.Core.Serialization.Contracts;
using System;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Threading.Tasks;

namespace Renrotec.WebServices
{
    public partial class OrderService : IOrderService
    {
        #region Retrieve Operations

        /// <summary>
        /// LocationId in the response is filled only when the unpark reports a non-empty session
        /// id. ItemsWithInsufficientStocks is filled only on the stock-checking path, so the other
        /// path leaves it at its default.
        /// </summary>
        public async Task<RetrieveAdvanceOrderBySessionIdResponse> RetrieveAdvanceOrderBySessionIdShared(Guid deviceId, Guid sessionId, bool returnItemsWithUnavailableStocksList)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            var userSession = _sessionManager.GetUserSessionByDeviceId(deviceId);
            // A device with no session has no location to unpark onto, so this is reported as an
            // invalid-session fault rather than a plain exception.
            if (userSession == null)
                throw new FaultException<RenrotecDeviceNotAttachedException>(new RenrotecDeviceNotAttachedException(string.Format(CommonResource.session_invalid_device_location, deviceId)), CommonResource.faultreason_InvalidSession);
            OrderEntryInstanceContext.ValidateUserCanActOnSession(userSession);
            // Retrieval only goes ahead when the current session is empty: a deposit or any order
            // item blocks it. A null OrderItems collection counts as empty.
            if (userSession.HasDeposit) throw new Exception(CommonResource.faultreason_session_has_deposit);
            if (userSession.Order.OrderItems != null && userSession.Order.OrderItems.Any()) throw new Exception(CommonResource.faultreason_session_has_order);
            // The current session's location becomes the target location for the retrieved
            // session.
            var locationId = userSession.LocationId;

            var searchManager = new SearchManager();
            // Only sessions parked with Advance handling and matching the user's training state
            // are searched, so a regular parked session with the same id is not found here.
            var session = searchManager.GetParkedUserSessionsBySessionHandling(UserSessionHandling.Advance, OrderEntryInstanceContext.UserIsEnlistedInTraining)
                .FirstOrDefault(s => s.SessionId == sessionId);

            if (session == null)
            {
                // Sessions missing from the parked list are looked up in the vault for the current
                // site.
                session = _orderManager.RetrieveVaultedSession(_cacheManager.CurrentSite.SiteId, deviceId, sessionId);
            }

            if (session == null)
            {
                throw new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(string.Format(CommonResource.session_invalid_session, sessionId)), CommonResource.faultreason_InvalidSession);
            }
            else
            {
                // The device is attached to the location before unparking, and this is not undone
                // if the unpark later throws.
                RenrotecServices.SessionMgr.AttachDevice(deviceId, locationId, false);
            }

            RetrieveAdvanceOrderBySessionIdResponse retrieveAdvancedOrderBySessionIdResponse = new RetrieveAdvanceOrderBySessionIdResponse();
            UnparkSessionResponse unparkSessionResponse = new UnparkSessionResponse();

            try
            {
                if (returnItemsWithUnavailableStocksList)
                {
                    // The stock-checking path reports shortages back to the caller and also
                    // decreases stock levels.
                    unparkSessionResponse = await UnparkAdvanceOrderSession(session.SessionId, deviceId, locationId, OrderEntryInstanceContext.UserId);
                    retrieveAdvancedOrderBySessionIdResponse.ItemsWithInsufficientStocks = unparkSessionResponse.ItemsWithInsufficientStocks;
                    // UnparkAdvanceOrderSession returns the validated non-empty id it was given,
                    // so a normal return here always sets LocationId.
                    if (unparkSessionResponse != null && unparkSessionResponse.SessionId != null && unparkSessionResponse.SessionId != Guid.Empty)
                        retrieveAdvancedOrderBySessionIdResponse.LocationId = locationId;
                }
                else
                {
                    Guid unparkedSessionId = await UnparkSession(session.SessionId, deviceId, locationId, OrderEntryInstanceContext.UserId);

                    // Guid.Empty from UnparkSession means the unpark did not produce a session, so
                    // no location is reported.
                    if (unparkedSessionId != Guid.Empty)
                        retrieveAdvancedOrderBySessionIdResponse.LocationId = locationId;
                }
                
            }
            catch (Exception exception)
            {
                // Errors are logged here and rethrown unchanged, so callers still see the original
                // fault type.
                Log.Error(exception);
                throw; //don't swallow exceptions - they should be handlable when working with retrieveAdvanceOrderBySessionId method
            }

            return retrieveAdvancedOrderBySessionIdResponse;
        }

        /// <summary>
        /// The checks run in this order: empty location id, then empty session id, then device
        /// validation. The first failure stops the method before any session is closed or unparked.
        /// </summary>
        public async Task<UnparkSessionResponse> UnparkAdvanceOrderSession(Guid sessionId, Guid deviceId, Guid locationId, Guid ownerId)
        {
            // An empty location is logged as a warning, but an empty session id is logged as an
            // error, even though both throw.
            if (locationId == Guid.Empty)
            {
                var faultException = new FaultException<RenrotecInvalidLocationException>(new RenrotecInvalidLocationException(CommonResource.faultreason_location_not_attached), CommonResource.faultreason_location_not_attached);
                Log.Warn(faultException);
                throw faultException;
            }
            if (sessionId == Guid.Empty)
            {
                var faultException = new FaultException<RenrotecInvalidSessionException>(new RenrotecInvalidSessionException(CommonResource.faultreason_sessionId_empty), CommonResource.faultreason_sessionId_empty);
                Log.Error(faultException);
                throw faultException;
            }
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            Log.DebugFormat("Check for validat location locationId : {0}", locationId);
            _tableManager.IsValidLocation(locationId);
            Log.DebugFormat("Getting user session by locationId :{0}", locationId);
            // Any session already open on the target location must be closed first. If the close
            // fails, the method throws and nothing is unparked.
            var session = _sessionManager.GetUserSessionByLocationId(locationId);
            if (session != null)
            {
                Log.DebugFormat("Existing user session found, calling CloseSessionForDeviceBySessionId on locationId : {0} ExistingSessionId {1}", locationId, session.SessionId);
                bool sessionClosed = await _locationService.CloseSessionForDeviceBySessionId(deviceId, session.SessionId, false, false);
                if (!sessionClosed)
                {
                    Log.ErrorFormat("Failed to close user session, cannot unpark onto this location for locatioinId : {0} sessionId : {1} ", locationId, sessionId);
                    throw new Exception("Cannot open check(s), this location already has open checks.");
                }
            }
            Log.DebugFormat("Calling UnParkSession sessionId:{0}, locatoinId:{1}, deviceId:{2}, ownerId:{3}", sessionId, locationId, deviceId, ownerId);
            // A false result becomes a plain Exception, which the shared retrieve method logs and
            // rethrows.
            var unparkSuccessful = _orderManager.UnparkSession(sessionId, deviceId, locationId, ownerId);
            if (!unparkSuccessful)
            {
                Log.ErrorFormat("UnparkSession was not successful sessionId:{0}, locatoinId:{1}, deviceId:{2}, ownerId:{3}", sessionId, locationId, deviceId, ownerId);
                throw new Exception("Unpark session failed");
            }
            UnparkSessionResponse unparkSessionResponse = new UnparkSessionResponse();
            unparkSessionResponse.SessionId = sessionId;
            // The session is re-read after unparking so that its order items reflect the unparked
            // order.
            var unparkedSession = _sessionManager.GetUserSession(sessionId);
            // The null-conditional chain treats a missing session, order or item list as having no
            // items. In that case the response carries only the SessionId.
            if (unparkedSession?.Order?.OrderItems?.Any() ?? false)
            {
                //Calculate available stock with available reduction
                var itemsEligibleForAvailableStockReduction = unparkedSession.Order.OrderItems.GetItemsEligibleForStockLevelmaintenance();
                if (itemsEligibleForAvailableStockReduction.Any())
                {
                    // Shortages are computed before stock is decreased, so they are judged against
                    // the levels before this order. The decrease still runs even when shortages
                    // are found. For example, an available stock of 2 and a quantity of 5 end up
                    // at -3 by the existing formula.
                    var itemsWithInsufficientStocks = _sessionManager.GetItemsWithInsufficientStocks(itemsEligibleForAvailableStockReduction);

                    unparkSessionResponse.SessionId = sessionId;
                    unparkSessionResponse.ItemsWithInsufficientStocks = itemsWithInsufficientStocks;

                    _sessionManager.DecreaseStockLevels(itemsEligibleForAvailableStockReduction); //reduce  "AvailableStock= AvailableStock- QTY"
                }
            }
            // SessionId is always the input id here, because every failure before this point
            // throws.
            return unparkSessionResponse;
        }
        #endregion
    }
}
