/*
 * Checks requested order items against cached stock levels, builds and publishes customer-display
 * messages, and handles orders and payments that arrive online for an existing user session. The
 * online entry points mostly confirm the session exists and then hand off to the object store or
 * to the device-based methods below them. Those device-based methods let the store change anything
 * only when IsValidEditableSession passes for the device and session. Customer-display publishing
 * finds the display devices linked to the sending device and sends one message per device on the
 * CDEngine topic. Errors are logged and then rethrown with their original stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utilities;
using Renrotec.CacheManagement;
using Renrotec.Common.Utils;
using UserSession = Renrotec.Common.Session.UserSession;
using log4net;
using Newtonsoft.Json;
using CALSAVO = MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO;

namespace Renrotec.SessionManagement
{
    public partial class SessionManager : ISessionManager
    {
        /// <summary>
        /// Returns only the shortfalls, not the full stock picture. Items are grouped by
        /// MenuItemId, and each group's total quantity is compared with the cached menu-item stock
        /// whose StockLevelId equals that id. For example, two lines of quantity 2 and 3 give 5;
        /// with a stock count of 3, the recorded shortfall is 2. An item with no cached stock entry
        /// is not checked at all.
        /// </summary>
        public ItemsWithInsufficientStocks GetItemsWithInsufficientStocks(List<OrderItem> addItems)
        {
            var itemsList = new ItemsWithInsufficientStocks();
            var stockLvlCache = _cacheManager.StockLevels;
            foreach (var grp in addItems.GroupBy(i => i.MenuItemId).Select(grp => grp.ToList()).ToList())
            {
                var stockLvl = stockLvlCache?.CacheData?.MenuItems?.Where(mi => mi.StockLevelId == grp.FirstOrDefault()?.MenuItemId)?.FirstOrDefault();
                if (stockLvl != null && stockLvl.StockCount < (double)grp.Sum(i => i.Quantity))
                {
                    itemsList.MenuItems.Add(new StockLevel
                    {
                        StockLevelId = stockLvl.StockLevelId,
                        StockCount = (double)(grp.Sum(i => i.Quantity)) - stockLvl.StockCount
                    });
                }

                // Components are taken only from the first item in the group, so every line of a
                // menu item is assumed to have the same components. A component id listed twice
                // needs twice the group quantity: with two occurrences, a quantity of 5 and a
                // stock count of 4, the required amount is 10 and the shortfall is 6.
                foreach (var cGroup in grp.FirstOrDefault()?.Components.GroupBy(c => c.ComponentId).Select(cg => cg.ToList()).ToList())
                {
                    stockLvl = stockLvlCache?.CacheData?.Components?.Where(mi => mi.StockLevelId == cGroup.FirstOrDefault()?.ComponentId)?.FirstOrDefault();
                    
                    if (stockLvl != null)
                    {
                        if (stockLvl.StockCount < ((cGroup.Count() * (double)grp.Sum(i => i.Quantity))))
                        {
                            itemsList.Components.Add(new StockLevel
                            {
                                StockLevelId = stockLvl.StockLevelId,
                                StockCount = (cGroup.Count() * (double)grp.Sum(i => i.Quantity)) - stockLvl.StockCount
                            });
                        }
                    }
                }
            }
            return itemsList;
        }

        /// <summary>
        /// Does nothing if the session is not found or the device id is empty. A null
        /// SessionModifiedCount stays null rather than starting at 1, so only counts that are
        /// already set get incremented.
        /// </summary>
        private void UpdateSessionModifiedTimestamp(Guid sessionId, Guid deviceId)
        {
            var session = this.GetUserSession(sessionId);
            if (session != null && !ObjUtils.IsEmpty(deviceId))
            {
                session.ModifiedBy = deviceId;
                session.ModifiedDate = DateTime.Now;
                session.SessionModifiedCount = ( session.SessionModifiedCount == null ? (int?) null : (session.SessionModifiedCount + 1));
            }
        }

        /// <summary>
        /// Returns an empty list, never null, when the device id is empty or the device is missing
        /// from the cached configuration. Otherwise it returns the device ids of enabled customer
        /// displays that share the device's CustomerDisplayId and have a non-empty device id.
        /// </summary>
        public List<Guid> GetCustomerDisplayDeviceIds(Guid deviceId)
        {
            var customerDisplayIds = new List<Guid>();
            if (deviceId != Guid.Empty)
            {
                var device = _cacheManager.CALSAVOJson?.CacheData?.Devices.FirstOrDefault(d => d.DeviceId == deviceId);
                if (device != null)
                {
                    customerDisplayIds = _cacheManager.CALSAVOJson.CacheData.CustomerDisplays.Where(cd => ((cd.CustomerDisplayId == device.CustomerDisplayId) && (cd.DeviceId != null) && (cd.DeviceId != Guid.Empty) && (!cd.Disabled)))
                        .Select(cd => cd.DeviceId.Value)
                        .ToList();
                }
            }

            return customerDisplayIds;
        }

        /// <summary>
        /// The outer message always carries SessionUpdated as its event, while the payload tree is
        /// built for the event passed in. The MessageBoxUpdated case is the only one in which the
        /// container takes the caller's eventName instead of the enum name.
        /// </summary>
        public RenrotecMessage CreateSessionUpdatedMessageForCustomerDisplay(Guid deviceId, Guid locationId, Guid sessionId, RenrotecEvent renrotecEvent, string eventName = "", decimal paymentAmount = 0, decimal tipAmount = 0)
        {
            var message = new RenrotecMessage
            {
                SourceId = deviceId,
                LocationId = locationId,
                Event = RenrotecEvent.SessionUpdated,
                Priority = MessagePriorityType.Normal,
                MessageScope = MessageScopeType.GlobalScope
            };

            var info = new MessageInfo { Name = "Source", Value = string.Empty };
            var attrib = new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() };

            info.MessageAttrbutes.Add(attrib);

            // For AllAreaCoursesCompleted no session is looked up, and the UserSession attribute
            // is sent as an empty string. The same happens when the session is not found. In other
            // cases a clone is serialized rather than the live session object.
            var session = renrotecEvent == RenrotecEvent.AllAreaCoursesCompleted
                ? null
                : GetUserSession(sessionId)?.Clone();

            attrib = new MessageInfoAttrib { Name = "UserSession", Value = session == null ? "" : JsonConvert.SerializeObject(session) };
            info.MessageAttrbutes.Add(attrib);

            // The amounts use decimal.ToString() with the current culture, so the decimal
            // separator follows the server's culture settings.
            attrib = new MessageInfoAttrib { Name = "PaymentAmount", Value = paymentAmount.ToString() };
            info.MessageAttrbutes.Add(attrib);

            attrib = new MessageInfoAttrib { Name = "TipAmount", Value = tipAmount.ToString() };
            info.MessageAttrbutes.Add(attrib);

            var container = new MessageContainer { Name = renrotecEvent == RenrotecEvent.MessageBoxUpdated ? eventName : renrotecEvent.ToString() };
            info.Containers.Add(container);

            var payloadMessage = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.CDEngine, renrotecEvent, MessagePriorityType.Normal, info, true);

            message.Payload = payloadMessage;
            return message;
        }

        /// <summary>
        /// A leaner variant of the session-updated message. It has no location, session or amounts,
        /// it uses the passed event on the outer message as well, and it sets the payload format to
        /// Xml explicitly.
        /// </summary>
        public RenrotecMessage CreateEmptyMessagePayloadForCustomerDisplay(Guid deviceId, RenrotecEvent renrotecEvent)
        {
            var message = new RenrotecMessage
            {
                SourceId = deviceId,
                Event = renrotecEvent,
                Priority = MessagePriorityType.Normal,
                PayloadFormat = MessagePayloadFormat.Xml,
                MessageScope = MessageScopeType.GlobalScope
            };

            var info = new MessageInfo { Name = "Source", Value = string.Empty };
            var attrib = new MessageInfoAttrib { Name = "DeviceId", Value = deviceId.ToString() };

            info.MessageAttrbutes.Add(attrib);

            var container = new MessageContainer { Name = renrotecEvent.ToString() };
            info.Containers.Add(container);

            var payloadMessage = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.CDEngine, renrotecEvent, MessagePriorityType.Normal, info, true);

            message.Payload = payloadMessage;
            return message;
        }

        /// <summary>
        /// The first message is sourced from the calling device itself and uses the default zero
        /// amounts. Each linked display device then gets its own message that carries the payment
        /// and tip amounts. When no displays are linked, only the first message is sent. The method
        /// returns true whenever it completes without an exception.
        /// </summary>
        public bool PublishMessageForCustomerDisplay(Guid deviceId, string eventName, decimal paymentAmount = 0, decimal tipAmount = 0)
        {
            var cdIds = _sessionManager.GetCustomerDisplayDeviceIds(deviceId);


            var message = _sessionManager.CreateSessionUpdatedMessageForCustomerDisplay(deviceId, Guid.Empty, Guid.Empty, RenrotecEvent.MessageBoxUpdated, eventName);
            _sessionManager.PublishMessage(RenrotecTopic.CDEngine, message);

            foreach (var cdId in cdIds)
            {
                message = _sessionManager.CreateSessionUpdatedMessageForCustomerDisplay(cdId, Guid.Empty, Guid.Empty, RenrotecEvent.MessageBoxUpdated, eventName, paymentAmount, tipAmount);
                _sessionManager.PublishMessage(RenrotecTopic.CDEngine, message);
            }

            return true;
        }



        /// <summary>
        /// Returns false without touching the store when the session is not found. Otherwise the
        /// result comes from the store's online cancel.
        /// </summary>
        public bool CancelOrder_Online(Guid sessionId)
        {
            var bresult = false;
            if (this.GetUserSession(sessionId) != null)
            {
                bresult = ObjectStore.CancelSessionOrderItems_Online(sessionId);
            }
            return bresult;
        }

        /// <summary>
        /// The result is true only when UpdateOrder returns a non-empty list, so a null result and
        /// an empty result both count as failure.
        /// </summary>
        public bool UpdateOrder_Online(Guid sessionId, Guid deviceId, List<OrderItem> updatedItems)
        {
            var updatedItems2 = UpdateOrder(sessionId, deviceId, updatedItems, false);

            if (updatedItems2 != null && updatedItems2.Any())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Unlike AddOrderItems, this method does no device-based editability check, because the
        /// online store call takes no device id. Success means the store returned at least one
        /// item.
        /// </summary>
        public bool AddOrderItems_Online(Guid sessionId, List<OrderItem> additionalItems)
        {
            bool bresult = false;

            try
            {
                List<OrderItem> returnItems = ObjectStore.AddSessionOrderItems_Online(sessionId, additionalItems);
                bresult = returnItems.Count > 0;
                Log.DebugFormat("Added {0} order items to session supsense list {1} = {2}", returnItems.Count, sessionId, bresult);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return bresult;
        }

        public bool RemoveOrderItems_Online(Guid sessionId, List<Guid> deletedItems)
        {
            //-- NOTE: SailStoreService does not pass the device id,
            //-- so use the local id
            var deviceDAL = new DeviceDal();
            // The device registered for the server's own site stands in as the editing device.
            // RemoveOrderItems therefore applies its editable-session check against that local
            // device.
            var localDevice = deviceDAL.GetDeviceBySiteId(ApplicationSettings.ServerSite.SiteId);
            return RemoveOrderItems(sessionId, localDevice.DeviceId, deletedItems);
        }

        /// <summary>
        /// The payment is added as pending first, and only then validated. A missing session raises
        /// a fault before anything is changed.
        /// </summary>
        public bool AddPayment_Online(Guid sessionId, Payment paymentItem)
        {
            bool bresult = false;

            try
            {
                var userSession = GetUserSession(sessionId);
                if (userSession == null)
                {
                    var reason = CommonResource.faultreason_InvalidSession;
                    var message = string.Format(CommonResource.session_invalid_session, sessionId);
                    var exception = new RenrotecInvalidSessionException(message);
                    var fault = new FaultException<RenrotecInvalidSessionException>(exception, reason);
                    throw fault;
                }

                bresult = userSession.AddUpdatePendingPayment(paymentItem);

                if (bresult)
                {
                    try
                    {
                        // When the check has no number and the session has a single check, the
                        // check is treated as the master and takes the master check's number, or
                        // -1 if the master has none.
                        var checkItem = userSession.GetCheckById(paymentItem.CheckId);
                        // in this case check is master, just assign from master.
                        if ((checkItem.CheckNumber ?? -1) == -1 && userSession.CheckCount == 1)
                        {
                            checkItem.CheckNumber = userSession.MasterCheck.CheckNumber ?? -1;
                        }


                        //Cash, alternate and gratuity payment types are not supported when paying online
                        if ((paymentItem.PaymentType == PaymentType.Cash) || (paymentItem.PaymentType == PaymentType.AlternatePayment) || (paymentItem.PaymentType == PaymentType.Gratuity))
                        {
                            Log.WarnFormat("Cash and alternate payments not supported when paying online.");
                            var reason = CommonResource.faultreason_InvalidPaymentType;
                            var message = CommonResource.faultReason_DuplicatePayment;
                            var exception = new RenrotecInvalidPaymentException(reason);

                            var fault = new FaultException<RenrotecInvalidPaymentException>(exception, message);
                            userSession.RemovePayment(paymentItem);
                            throw fault;
                        }
                    }
                    catch (Exception exinneronlinepayment) when (!(exinneronlinepayment is FaultException))
                    {
                        Log.WarnFormat("Online payment exception for = {0}, ex = {1}", paymentItem.PaymentId, exinneronlinepayment);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return bresult;
        }
        /// <summary>
        /// Looks up the session and delegates to the overload below. A false result is logged as a
        /// missing session, although the overload returns false only for a null session.
        /// </summary>
        public bool SetUserSessionHandling(Guid sessionId, UserSessionHandling sessionHandling)
        {
            Log.DebugFormat("SetUserSessionHandling Called. SessionId={0}, sessionHandling={1}", sessionId, sessionHandling);
            var success = SetUserSessionHandling(GetUserSession(sessionId), sessionHandling);
            if (!success)
                Log.DebugFormat("Session Not Found:  {0}", sessionId);
            return success;
        }

        public bool SetUserSessionHandling(UserSession session, UserSessionHandling sessionHandling)
        {
            if (session != null)
            {
                session.SessionHandling = sessionHandling;
            }
            else
            {
                Log.DebugFormat("SetUserSessionHandling = {0} failed. Null session", sessionHandling);
            }
            // Success is read back from the session rather than assumed, and a null session always
            // yields false.
            return session != null && session.SessionHandling == sessionHandling;
        }

        /// <summary>
        /// The new transaction type is written to the session's order before the change message is
        /// built, so the message reflects the updated value. The message is published on the
        /// BdEngine topic. A missing session is only logged; nothing is thrown.
        /// </summary>
        public void SetOrderTransactionType(Guid sessionId, Guid deviceId, OrderTransactionType type)
        {
            Log.DebugFormat("SetOrderTransactionType Called. SessionId={0}, DeviceId={1}, Type = {2}", sessionId.ToString(), deviceId.ToString(), type.ToString());
            var session = GetUserSession(sessionId);

            if (session != null)
            {
                session.Order.TransactionType = type;

                var stationInfo = CreateOrderTransactionTypeChanged(session.SessionId, deviceId, session.Order.TransactionType, session);
                PublishMessage(RenrotecTopic.BdEngine, stationInfo);
            }
            else
            {
                Log.ErrorFormat("Session Not Found:  {0}", sessionId);
            }


        }

        /// <summary>
        /// Returns null, not an empty sequence, when the session is not editable by this device.
        /// Callers must therefore handle null separately from a store result that has no items.
        /// </summary>
        public IEnumerable<OrderItem> AddSuspenseListItem(Guid sessionId, Guid deviceId, IEnumerable<OrderItem> additionalItems, bool bLockItems)
        {
            IEnumerable<OrderItem> returnItems = null;
            try
            {
                if (IsValidEditableSession(deviceId, sessionId))
                {
                    returnItems = ObjectStore.AddSessionOrderItems(deviceId, sessionId, additionalItems, bLockItems);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return returnItems;
        }

        /// <summary>
        /// Adds the order items in the input parameter to the user session.
        /// </summary>
        public bool AddOrderItems(Guid sessionId, Guid deviceId, IEnumerable<OrderItem> additionalItems)
        {
            // Delegates with item locking turned off.
            return AddOrderItems(sessionId, deviceId, additionalItems, false);
        }

        /// <summary>
        /// Adds the order items in the input parameter to the user session.
        /// </summary>
        public bool AddOrderItems(Guid sessionId, Guid deviceId, IEnumerable<OrderItem> additionalItems, bool bLockItems)
        {
            bool bresult = false;

            try
            {
                // When the session is not editable by the device, nothing is added and false is
                // returned. This case is still written to the debug log.
                if (IsValidEditableSession(deviceId, sessionId))
                {
                    var returnItems = ObjectStore.AddSessionOrderItems(deviceId, sessionId, additionalItems, bLockItems);

                    bresult = returnItems.Count > 0;
                }

                Log.DebugFormat("Added Order Items to Session Id {0} for Device Id {1} where Locked is {2} = {3}", sessionId, deviceId, bLockItems, bresult);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return bresult;
        }

        /// <summary>
        /// Returns true only when the session is editable by the device and the store reports at
        /// least one removed item. An empty or unmatched id list yields false.
        /// </summary>
        public bool RemoveOrderItems(Guid sessionId, Guid deviceId, List<Guid> deletedItems)
        {
            bool bresult = false;

            try
            {
                if (IsValidEditableSession(deviceId, sessionId))
                {
                    List<OrderItem> returnItems = ObjectStore.RemoveSessionOrderItems(deviceId, sessionId, deletedItems);

                    if (returnItems.Count > 0)
                        bresult = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return bresult;
        }
    }
}
