using OrderType = Renrotec.DAL.DTO.OrderType;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Reactive.Linq;

using log4net;

using NodaTime;

using Renrotec.CacheManagement;
using Renrotec.Common.Events;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.TaxEngine.Management;
using Renrotec.TransactionManagement;
using CyvoFen.OrderEntry.CalculationEngine;


namespace Renrotec.SessionManagement
{
    /// <summary>
    ///  Manages Order Object
    /// </summary>
    public partial class SessionManager : ISessionManager
    {
        #region Payment
        /// <summary>
        /// Removes a gratuity from a check
        /// </summary>
        /// <param name="session">The current session</param>
        /// <param name="check">The check</param>
        /// <param name="deviceId">The id of the device</param>
        /// <param name="checkGratuityId">The check gratuity id to be removed</param>
        /// <param name="supressSocket">when true, does not send socket message</param>
        public void RemoveGratuityFromCheck(UserSession session, Check check, Guid deviceId, Guid checkGratuityId, bool supressSocket = false)
        {
            Log.DebugFormat("RemoveGratuityFromCheck called session={0}, check={1}, device={2}, checkGratuityId={3}",
                session.SessionId, check.CheckId, deviceId, checkGratuityId);
            // The gratuity may sit on either this check or the session's master check, so both
            // lists are searched; if it is in neither, nothing changes and no event is raised.
            CheckGratuity checkGratuity = check.CheckGratuities.Union(session.MasterCheck.CheckGratuities).FirstOrDefault(g => g.CheckGratuityId == checkGratuityId);
            if (checkGratuity != null)
            {
                // Removed from both lists so the check and the master check cannot disagree about
                // the gratuity; removing from a list that does not hold it is harmless.
                check.CheckGratuities.RemoveAll(cg => cg.CheckGratuityId == checkGratuityId);
                session.MasterCheck.CheckGratuities.RemoveAll(cg => cg.CheckGratuityId == checkGratuityId);
                // The subtotal is recomputed only after both removals, so it reflects the gratuity
                // being gone.
                check.UpdateSubtotal();

                var args = new CheckChangedEventArgs(session, deviceId, CheckChangedEventType.GratuityRemoved) { CheckId = check.CheckId };
                // The removed gratuity travels with the event so listeners can tell what was taken
                // off, since it no longer exists on either check.
                args.Gratuities = new List<DAL.DTO.Payments.CheckGratuity> { checkGratuity };

                // Suppressing the socket message skips only the notification; the gratuity has
                // already been removed and the subtotal updated either way.
                if (!supressSocket)
                    OnCheckChanged(null, args);
            }
        }

        #endregion Payment

        #region Check
        /// <summary>
        /// Adds the course to check.
        /// </summary>
        /// <param name="sessionId">Id of the session.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <param name="mealCourse">Meal Course to be added to the check.</param>
        /// <returns>Returns a boolean value indicating whether the check was added successfully or not.</returns>
        public bool AddCourseToCheck(Guid sessionId, Guid deviceId, Guid checkId, MealCourse mealCourse)
        {
            // Stays false only when the session cannot be found; a locked session throws rather
            // than returning false.
            var status = false;
            var userSession = GetUserSession(sessionId);

            if (userSession != null)
            {
                // Editability is checked before any change, so a device that lacks permission
                // leaves the check untouched.
                if (!IsSessionEditable(deviceId, userSession.SessionId))
                    throw new FaultException<RenrotecSessionLockedException>(
                        new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)),
                        CommonResource.faultreason_SessionLocked);
                userSession.AddCourseToCheck(checkId, mealCourse);
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Adds the items to check.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <param name="items">Items.</param>
        /// <returns>True if the Add is done, False otherwise.</returns>
        public bool AddItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<OrderItem> items)
        {
            var status = false;
            var userSession = GetUserSession(sessionId);

            if (userSession != null)
            {
                if (!IsSessionEditable(deviceId, userSession.SessionId))
                    throw new FaultException<RenrotecSessionLockedException>(
                        new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)),
                        CommonResource.faultreason_SessionLocked);
                // New items are collected first and added afterwards, so the master check is not
                // modified while the incoming list is being checked against it.
                var itemsNotExistingInMasterList = new List<OrderItem>();
                foreach (var item in items)
                {
                    if (!userSession.MasterCheck.Contains(item))
                    {
                        itemsNotExistingInMasterList.Add(item);
                    }
                }

                // Every item placed on a check must also exist on the master check; items already
                // there are skipped so they are not added twice.
                foreach (var orderItem in itemsNotExistingInMasterList)
                {
                    userSession.MasterCheck.Add(orderItem);
                }

                // The full list goes to the check, including items that were already on the master
                // check.
                userSession.AddItemsToCheck(checkId, items);

                // The event is raised even when the list is empty, because this method does not
                // check for that.
                var args = new CheckChangedEventArgs(userSession, deviceId, CheckChangedEventType.ItemAdded, items) { CheckId = checkId };
                OnCheckChanged(null, args);

                status = true;
            }
            return status;
        }

        /// <summary>
        /// Moves items from one check to another check.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="checkId">The check identifier.</param>
        /// <param name="purchasedItemIds">The purchased item ids.</param>
        /// <returns>Returns a list of Order Items.</returns>
        public IList<OrderItem> MoveItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> purchasedItemIds)
        {
            var items = new List<OrderItem>();
            var userSession = GetUserSession(sessionId);

            if (userSession != null)
            {
                if (!IsSessionEditable(deviceId, userSession.SessionId))
                    throw new FaultException<RenrotecSessionLockedException>(
                        new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)),
                        CommonResource.faultreason_SessionLocked);
                // The returned list may be null; callers get whatever the session returns, and the
                // initial empty list is used only when the session is missing.
                items = userSession.MoveItemsToCheck(checkId, purchasedItemIds);

                // The check-changed event is raised only when something was actually moved.
                if (items != null && items.Count > 0)
                {
                    var args = new CheckChangedEventArgs(userSession, deviceId, CheckChangedEventType.ItemAdded, items) { CheckId = checkId };
                    OnCheckChanged(null, args);
                }
            }

            return items;
        }

        /// <summary>
        /// Moves Order Items from one Check to another Check.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="checkId">The check identifier to which purchased items should be added.</param>
        /// <param name="purchasedItemIds">The IDs of the order items that need to be moved.</param>
        /// <returns>Returns a list of Order Items after the move.</returns>
        public IEnumerable<OrderItem> MoveOrderItemsToCheck(Guid sessionId, Guid deviceId, Guid checkId, List<Guid> purchasedItemIds)
        {
            var items = new List<OrderItem>();
            var userSession = GetUserSession(sessionId);

            if (userSession != null)
            {
                if (!IsSessionEditable(deviceId, userSession.SessionId))
                    throw new FaultException<RenrotecSessionLockedException>(
                        new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)),
                        CommonResource.faultreason_SessionLocked);
                // Behaves like MoveItemsToCheck, but also raises an order update whenever the
                // session exists, even if no items moved.
                items = userSession.MoveItemsToCheck(checkId, purchasedItemIds);
                if (items != null && items.Count > 0)
                {
                    var checkChangedEventargs = new CheckChangedEventArgs(userSession, deviceId, CheckChangedEventType.ItemAdded, items) { CheckId = checkId };
                    OnCheckChanged(null, checkChangedEventargs);
                }

                // Sent unconditionally so that order listeners refresh even after an empty move.
                var orderChangedEventArgs = new OrderChangedEventArgs(userSession.SessionId, deviceId, userSession.LocationId, OrderChangedEventType.Updated);
                OnOrderChanged(null, orderChangedEventArgs);
            }
            return items;

        }

        #endregion


        #region IOrder implementations
        /// <summary>
        /// Moves the suspense items from the "Sell Items" session to the target session.
        /// </summary>
        /// <param name="sessionId">the id of the session containing the suspense order items</param>
        /// <param name="destinationSessionId">the target session</param>
        /// <param name="deviceId">the id of the device attempting to move the suspense items</param>
        /// <returns>true if the suspense items were successfully moved, false otherwise</returns>
        public bool MoveSuspenseItems(Guid sessionId, Guid destinationSessionId, Guid deviceId)
        {
            Log.DebugFormat("MoveSuspenseItems called. sessionId={0}, destinationSessionId={1}, deviceId={2}", sessionId, destinationSessionId, deviceId);
            bool status = false;
            UserSession userSession = GetUserSession(sessionId);
            UserSession destSession = GetUserSession(destinationSessionId);

            if (userSession != null && destSession != null)
            {
                if (!IsSessionEditable(deviceId, userSession.SessionId))
                    throw new FaultException<RenrotecSessionLockedException>(
                        new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)),
                        CommonResource.faultreason_SessionLocked);


                // Items are added to the destination before they are removed from the source, so a
                // failure partway through leaves duplicates rather than lost items.
                AddOrderItems(destinationSessionId, deviceId, userSession.Order.GetOrderItemList());
              
                // Ids are read from the source order after the add, so the destination add must
                // not take the items out of the source.
                IEnumerable<Guid> orderItemIds = userSession.Order.GetOrderItemList().Select(oi => oi.OrderItemId);

                // Select never returns null, so this test always passes; the removal runs even
                // when there are no ids.
                if (orderItemIds != null)
                {
                    // Goes through the session-level removal with the source session id, so the
                    // usual removal handling applies to the suspense session.
                    RemoveOrderItems(sessionId, deviceId, orderItemIds.ToList());
                }

                status = true;
            }
            return status;
        }


        /// <summary>
        /// Moves deposit checks from one session to another. A missing source session skips the
        /// lock check and the move is still passed to the object store, whose result is returned.
        /// </summary>
        public bool MoveDepositChecks(Guid sourceSessionId, Guid destinationSessionId, Guid deviceId)
        {
            Log.DebugFormat(
                "MoveDepositChecks called. sourceSessionId={0}, destinationSessionId={1}, deviceId={2}",
                sourceSessionId,
                destinationSessionId,
                deviceId);

            var sourceSession = GetUserSession(sourceSessionId);
            // The lock is checked only on the source session; the destination's editability is not
            // checked here.
            if (sourceSession != null && !IsSessionEditable(deviceId, sourceSession.SessionId))
                throw new FaultException<RenrotecSessionLockedException>(
                    new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)),
                    CommonResource.faultreason_SessionLocked);

            return ObjectStore.MoveDepositChecks(sourceSessionId, destinationSessionId);
        }

        /// <summary>
        /// Moves the card on file from one session to another session.
        /// </summary>
        /// <param name="sourceId">The source session identifier.</param>
        /// <param name="targetId">The target session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>True if the card on file was moved, False otherwise.</returns>
        public bool MoveCardOnFile(Guid sourceId, Guid targetId, Guid deviceId)
        {
            Log.DebugFormat("MoveCardOnFile called. sessionId = {0}, destinationSessionId = {1}, deviceId = {2}", sourceId, targetId, deviceId);
            var status = false;
            var sourceSession = GetUserSession(sourceId);
            var targetSession = GetUserSession(targetId);

            if (sourceSession != null && targetSession != null)
            {
                if (!IsSessionEditable(deviceId, sourceSession.SessionId))
                    throw new FaultException<RenrotecSessionLockedException>(
                        new RenrotecSessionLockedException(String.Format(CommonResource.session_invalid_device_permissions, deviceId)),
                        CommonResource.faultreason_SessionLocked);
                // The card is saved on the target before it is removed from the source, so it is
                // never absent from both sessions.
                targetSession.SaveCardOnFile(sourceSession.CardOnFile);
                sourceSession.RemoveCardOnFile();
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Update tax service.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>True if tax updated successfully, False otherwise.</returns>
        public bool UpdateTaxForSession(Guid sessionId, Guid deviceId)
        {
            // By default, tax messages are broadcast locally.
            return UpdateTaxForSession(sessionId, deviceId, true);
        }

        /// <summary>
        /// Returns the session's site, or the server's site id when the session has none yet.
        /// </summary>
        private Guid GetSiteId(UserSession us)
        {
            var siteId = us.SiteId;

            if (us.SiteId == Guid.Empty)
            {
                // if for some reason updating the tax is triggered or synch's before the location is updated when associating a patron, use the server site id.
                siteId = ApplicationSettings.SiteServerId;
            }

            return siteId;
        }

        /// <summary>
        /// Update tax service.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="broadcastLocalMessages">true if order items updated should be broadcasted to current session only, false otherwise.</param>
        /// <returns>True if tax updated successfully, False otherwise.</returns>
        public bool UpdateTaxForSession(Guid sessionId, Guid deviceId, bool broadcastLocalMessages)
        {
            // Any exception during recalculation is logged and turned into false, so callers never
            // see a fault from this method.
            var status = false;

            try
            {
                // A missing session causes a null reference when the site is read, which the catch
                // below reports as false.
                UserSession userSession = this.GetUserSession(sessionId);
                Guid siteId = this.GetSiteId(userSession);

                // A temporary check with an empty id is built from every order item so that tax
                // can be computed for the order as a whole without touching any real check.
                var masterCheck = new Check
                {
                    CheckId = Guid.Empty,
                    OrderItems = new List<OrderItem>(userSession.Order.GetOrderItemList()),
                    ParentUserSessionId = userSession.SessionId
                };

                // With no order items, the order-level tax fields keep their previous values
                // instead of being cleared.
                if (masterCheck.OrderItemListCount > 0)
                {
                    // The subtotal must be current before the tax engine runs, because tax is
                    // calculated from it.
                    masterCheck.UpdateSubtotal();
                    TaxEngineManager.RecalculateTaxAmount(masterCheck, deviceId, siteId, userSession.SessionId, broadcastLocalMessages);

                    userSession.Order.TaxOwed = masterCheck.TaxOwed;
                    userSession.Order.TaxForgiven = masterCheck.TaxForgiven;
                    userSession.Order.Tax = masterCheck.Tax;
                    // The list is cleared before it is refilled so that tax lines from an earlier
                    // calculation do not build up.
                    userSession.Order.Taxes.Clear();
                    userSession.Order.Taxes.AddRange(masterCheck.Taxes);
                }

                //update each tax for each check
                var associatedChecks = GetChecksBySessionId(sessionId).ToList();

                // Each real check is also retaxed, separately from the order-level totals above.
                if (associatedChecks.Any())
                {
                    var taxCheckCandidates = false;

                    //find candidates for tax calc (any checks that are not credit checks)
                    foreach (var c in associatedChecks)
                    {
                        // Every check's subtotal is refreshed, including credit checks, even when
                        // no tax recalculation follows.
                        c.UpdateSubtotal();
                        if (c.TransactionType != CheckTransactionType.Credit)
                        {
                            taxCheckCandidates = true;
                        }
                    }

                    // Tax is recalculated only if at least one check is not a credit check, and
                    // then only for the checks that are not credit checks.
                    if (taxCheckCandidates)
                    {
                        //the rest, normal checks
                        foreach (var check in associatedChecks)
                        {
                            if (check.TransactionType != CheckTransactionType.Credit)
                                TaxEngineManager.RecalculateTaxAmount(check, deviceId, siteId, sessionId, broadcastLocalMessages);
                        }
                    }
                }

                status = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                status = false;
            }

            return status;
        }


        /// <summary>
        /// Builds a tax-updated message that lists every order item on the given checks with a tax
        /// of zero. With no checks, the payload has no entries.
        /// </summary>
        private RenrotecMessage CreateTaxMessage(Guid deviceId, IList<Check> checks)
        {
            var renrotecMessage = new RenrotecMessage(RenrotecTopic.Session, RenrotecEvent.OrderItemTaxUpdated, deviceId, MessagePriorityType.Normal);
            renrotecMessage.SourceId = deviceId;

            var payload = new PayloadData<TaxCalculationEventData>("OrderItemsUpdated", "OrderItem");
            payload.Device = deviceId;

            if (checks.Any())
            {
                foreach (var check in checks)
                {
                    foreach (var orderItem in check.GetOrderItemList())
                    {
                        TaxCalculationEventData data = new TaxCalculationEventData();
                        data.OrderItemId = orderItem.OrderItemId;
                        data.Tax = 0.0M;
                        payload.DataList.Add(data);
                    }
                }
            }

            string payloadXml = renrotecMessage.ToXmlString(payload.ToXmlElement());
            renrotecMessage.Payload = payloadXml;
            return renrotecMessage;
        }

        /// <summary>
        /// Builds the order-submitted message. The session is cloned so the message holds a
        /// snapshot, not the live session object.
        /// </summary>
        private RenrotecMessage CreateOrderSubmittedMessage(Guid sessionId, Guid deviceId, OrderType orderType, UserSession us)
        {
            var message = new RenrotecMessage();
            message.SourceId = deviceId;
            message.SessionId = sessionId;
            message.UserSessionData = (UserSession)us.Clone();
            message.Event = RenrotecEvent.OrderSubmitted;
            message.Priority = MessagePriorityType.Normal;
            // BUILD Payload

            MessageInfo messageInfo = new MessageInfo();
            messageInfo.Name = "OrderSubmitted";
            messageInfo.Value = string.Empty;
            // attributes

            MessageInfoAttrib sessionIdAttrib = new MessageInfoAttrib();
            sessionIdAttrib.Name = "SessionId";
            sessionIdAttrib.Value = sessionId.ToString();

            MessageInfoAttrib deviceIdAttrib = new MessageInfoAttrib();
            deviceIdAttrib.Name = "DeviceId";
            deviceIdAttrib.Value = deviceId.ToString();

            MessageInfoAttrib orderTypeAttrib = new MessageInfoAttrib();
            orderTypeAttrib.Name = "OrderType";
            orderTypeAttrib.Value = orderType.ToString();


            messageInfo.MessageAttrbutes.Add(sessionIdAttrib);
            messageInfo.MessageAttrbutes.Add(deviceIdAttrib);
            messageInfo.MessageAttrbutes.Add(orderTypeAttrib);

            string strPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.Order, RenrotecEvent.OrderSubmitted, MessagePriorityType.Normal, messageInfo, true);

            message.Payload = strPayload;
            return message;
        }


        /// <summary>
        /// Builds the transaction-type-changed message. The type is sent as its integer value,
        /// formatted with the invariant culture so it parses the same everywhere.
        /// </summary>
        private RenrotecMessage CreateOrderTransactionTypeChanged(Guid sessionId, Guid deviceId, OrderTransactionType type, UserSession us)
        {
            var message = new RenrotecMessage();
            message.SourceId = deviceId;
            message.SessionId = sessionId;
            message.Event = RenrotecEvent.OrderTransactionTypeChanged;
            message.Priority = MessagePriorityType.Normal;
            // BUILD Payload

            MessageInfo messageInfo = new MessageInfo();
            messageInfo.Name = "Source";
            messageInfo.Value = string.Empty;
            // attributes

            MessageInfoAttrib deviceIdAttrib = new MessageInfoAttrib();
            deviceIdAttrib.Name = "DeviceId";
            deviceIdAttrib.Value = deviceId.ToString();

            messageInfo.MessageAttrbutes.Add(deviceIdAttrib);

            MessageContainer container = new MessageContainer();
            container.Name = "OrderTransactionTypeChanged";
            container.Children.Add(new MessageInfo { Name = "OrderTransactionType", Value = ((int)type).ToString(CultureInfo.InvariantCulture) });
            messageInfo.Containers.Add(container);
            string strPayload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.Order, RenrotecEvent.OrderTransactionTypeChanged, MessagePriorityType.Normal, messageInfo, true);
            message.Payload = strPayload;
            return message;
        }




        /// <summary>
        /// Associate a check or a session with a single customer
        /// </summary>
        /// <param name="sessionId">The current session</param>
        /// <param name="checkId">The check id, pass null if associating the whole session</param>
        /// <param name="customer">The customer</param>
        /// <returns>true if the customer was associated successfully, false otherwise</returns>
        public bool AssociateCustomerToSession(Guid sessionId, Guid? checkId, Customer customer)
        {
            // The search covers more session states than GetUserSession does, so a session may be
            // found here but then fail the SessionHasCustomer lookup below, which would add the
            // customer again.
            var session = (from o in GetUserSessions(false, true, true, true)
                           where o.SessionId == sessionId
                           select o).FirstOrDefault();

            if (session == null)
            {
                Log.WarnFormat("UserSession not found for sessionId={0}, we checked active,parked, and training sessions. Possibly customer was not associated to a check or a session.", sessionId);
                return false;
            }

            Check check = null;
            // A null check id means the whole session; an id that does not match a check throws
            // instead of falling back to the session.
            if (checkId.HasValue)
            {
                check = session.Checks.FirstOrDefault(c => c.CheckId == checkId.Value);

                if (check == null)
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCheckException(string.Format(CommonResource.check_not_found, checkId.Value)));
                }
            }

            // Prevents the same customer from being added to the session's list twice.
            if (!SessionHasCustomer(sessionId, customer.CustomerId))
            {
                session.Customers.Add(customer);
            }

            if (check != null)
            {
                check.CustomerId = customer.CustomerId;
            }
            return true;
        }


        public bool SessionHasCustomer(Guid sessionId, Guid customerId)
        {
            var session = GetUserSession(sessionId);
            // A missing session counts as having no customer.
            return session != null && session.Customers.Exists(c => c.CustomerId == customerId);
        }

        /// <summary>
        /// Dissassociates a customer from a session.
        /// </summary>
        /// <param name="sessionId">The current session</param>
        /// <param name="customerId">The customer</param>
        /// <returns>true if the customer was dissassociated successfully, false otherwise</returns>
        /// This service currently only supports disassociation of customer from the entire session
        public bool DisassociateCustomerFromSession(Guid sessionId, Guid customerId)
        {
            bool status = false;
            var currentSession = GetUserSession(sessionId);

            if (currentSession != null)
            {
                // A customer who is still on any check cannot be removed from the session; they
                // must first be removed from those checks.
                if (currentSession.Checks.Any(c => c.CustomerId.HasValue && c.CustomerId.Value == customerId))
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecCustomerAccountException(CommonResource.customer_associated_with_check));
                }

                currentSession.Customers.RemoveAll(c => c.CustomerId == customerId);

                // The session's main customer is reset to empty, not null, when it was the
                // customer being removed.
                if (currentSession.CustomerId == customerId)
                {
                    //set guid as empty
                    currentSession.CustomerId = Guid.Empty;
                }
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Links a session customer to one check. The customer must already be on the session, and
        /// a check that belongs to another customer is rejected; assigning the same customer again
        /// is allowed. A missing session does nothing.
        /// </summary>
        public void AssociateCustomerWithSessionCheck(Guid sessionId, Guid checkId, Guid customerId)
        {
            var session = GetUserSession(sessionId);
            if (session != null)
            {
                var check = session.Checks.FirstOrDefault(c => c.CheckId == checkId);
                if (check == null)
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
                }

                //Ensure customer is associated with the session

                if (!session.Customers.Any(c => c.CustomerId == customerId))
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidDataException(CommonResource.customer_invalid_customerId));
                }

                if (check.CustomerId != null && check.CustomerId != customerId)
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidDataException(CommonResource.customer_other_customer_associated_with_check));
                }

                check.CustomerId = customerId;
            }

        }

        /// <summary>
        /// Clears the check's customer unless it belongs to someone else; a check with no customer
        /// is accepted and stays empty. A missing session does nothing.
        /// </summary>
        public void DisassociateCustomerFromSessionCheck(Guid sessionId, Guid checkId, Guid customerId)
        {
            var session = GetUserSession(sessionId);
            if (session != null)
            {
                var check = session.Checks.FirstOrDefault(c => c.CheckId == checkId);
                if (check == null)
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCheckException(CommonResource.check_invalid_check));
                }

                if (check.CustomerId != null && check.CustomerId != customerId)
                {
                    throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidDataException(CommonResource.customer_other_customer_associated_with_check));
                }

                check.CustomerId = null;
            }
        }

        /// <summary>
        /// Owners are replaced only when there are none, or when the system user is among them; a
        /// session that already has real owners keeps them and returns false.
        /// </summary>
        public bool SetUserSessionOwners(Guid sessionId, Guid deviceId, IList<Guid> users)
        {
            bool status = false;
            UserSession userSession = GetUserSession(sessionId);

            if (userSession != null)
            {
                if (userSession.Owners == null ||
                    (userSession.Owners != null && userSession.Owners.Count == 0) ||
                    (userSession.Owners != null && userSession.Owners.Contains(SystemSettings.RenrotecSystemUserId)))
                {
                    userSession.SetOwners(users);

                    // The owner-change message is published only after the owners are set, and
                    // only on success.
                    RenrotecMessage message = CreateSessionOwnerChangedMessage(deviceId, userSession.LocationId, userSession.SessionId, users);
                    PublishMessage(RenrotecTopic.Session, message);

                    status = true;
                }
                else
                {
                    Log.WarnFormat("User Session has existing owners.  User Session Id = {0}", userSession.SessionId);
                    status = false;
                }
            }

            return status;
        }
        #endregion
    }
}
