/*
 * Records audit entries, toggles session locks, updates the kitchen scheduler, splits check order
 * items into smaller quantities and reprices scanned provider items under deal rules. For
 * splitting, GenerateSingleOrderItemsFromQuantity works out split counts for each requested item
 * and calls SplitCheckItems. SplitCheckItems runs OrderItemSplitter on the check, pushes the
 * updated and added items to sessionManager, then recomputes the check subtotal. For deal pricing,
 * UpdateProviderMenuItemsDealPrice looks up each item's provider entry by scan code and picks a
 * per-unit pricing rule. ApplyProviderDealPrice runs that rule over every unit with that scan code
 * and saves the repriced items through sessionManager. The audit helpers build one header with one
 * detail and enqueue it on the shared AuditLogSessionQueue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.ServiceModel;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.AuditLogManagement;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.Common.WCF;
using Renrotec.DAL.Commons.Enumerators;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Audit;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.FileUpdateQueue;
using Renrotec.OrderManagement.Data;
using Renrotec.PaymentProcessor;
using Renrotec.TaxEngine.Management;
using NodaTime;
using NodaTime.Calendars;
using CyvoFen.OrderEntry.CalculationEngine;
using CyvoFen.OrderEntry.ScannerManagement;
using ProviderMenuItem = Renrotec.DAL.EntityFramework.ProviderMenuItem;
using Renrotec.SessionManagement;
using Renrotec.ScheduleManagement;

namespace Renrotec.OrderManagement
{
    public partial class OrderManager : IOrderManager
    {
        /// <summary>
        /// Adds the gratuity audit log.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="check">The check.</param>
        private static void AddGratuityAuditLog(UserSession session, Check check)
        {
            // Builds a single header holding a single "Gratuity Updated" detail, attributed to the
            // system identity rather than a user.
            var auditLogSessionHeaders = new List<AuditLogSessionHeader>();
            var auditLogSessionHeader = new AuditLogSessionHeader();
            auditLogSessionHeader.AuditLogSessionDetails = new List<AuditLogSessionDetail>();
            var eventId = Guid.NewGuid();
            auditLogSessionHeader.SiteId = session.SiteId;
            auditLogSessionHeader.SessionId = session.SessionId;
            auditLogSessionHeader.CheckId = check.CheckId;
            // The nullable check number is carried across as a nullable long, so a check without a
            // number logs null instead of zero.
            auditLogSessionHeader.CheckNumber = (check.CheckNumber == null) ? (long?)null : (long)check.CheckNumber;

            // Without a business date on the master check, the application's current business date
            // is used instead.
            if (session.MasterCheck.BusinessDate == null)
            {
                auditLogSessionHeader.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            }
            else
            {
                DateTime businessDate;
                // The date is parsed from its string form and the TryParse result is not checked,
                // so an unparsable value leaves businessDate at default(DateTime).
                DateTime.TryParse(session.MasterCheck.BusinessDate + "", out businessDate);
                auditLogSessionHeader.BusinessDate = businessDate;
            }

            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
            {
                UserId = ApplicationSettings.SystemId,
                UserName = "System",
                Action = "Gratuity Updated",
                DateTimeStamp = DateTime.Now.ToString("o"),
                Amount = check.CheckGratuities?.Sum(oi => oi.GratuityAmount) ?? 0M
            });
            auditLogSessionHeaders.Add(auditLogSessionHeader);
            // The same event id is the queue key and is also stored inside the queued payload.
            AuditLogSessionQueue.Instance.AddItem(eventId, new AuditLogSession { EventId = eventId, AuditLogSessionHeaders = auditLogSessionHeaders });
        }

        /// <summary>
        /// Generates the add check order item response.
        /// </summary>
        /// <param name="items">The items.</param>
        /// <param name="submitToKitchen">if set to <c>true</c> [submit to kitchen].</param>
        /// <param name="userId">The user identifier.</param>
        /// <returns></returns>
        private AddCheckOrderItemResponse[] GenerateAddCheckOrderItemResponse(IEnumerable<OrderItem> items, bool submitToKitchen, Guid? userId)
        {
            var returnValue = new List<AddCheckOrderItemResponse>();

            // Produces one response per item, in the order the items are enumerated.
            foreach (var item in items)
            {
                returnValue.Add(new AddCheckOrderItemResponse
                {
                    MenuItemId = item.MenuItemId,
                    OrderItemId = item.OrderItemId,
                    SentForPrepOn = item.SentForPrepOn,
                    Tax = item.Tax,
                    IsTaxable = item.IsTaxable,
                    OrderItemTaxes = item.Taxes
                });
                // Side effect while building responses: when the items go to the kitchen and a
                // user is known, that user is stamped as submitter, but only on items not already
                // stamped, so an earlier submitter is kept.
                if (submitToKitchen && userId != null && item.SubmittedBy == null)
                {
                    item.SubmittedBy = userId;
                }
            }
            return returnValue.ToArray();
        }

        /// <summary>
        /// Toggles the session lock.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="doLock">if set to <c>true</c> [do lock].</param>
        /// <returns></returns>
        private bool ToggleSessionLock(Guid sessionId, Guid deviceId, Guid userId, bool doLock)
        {
            Log.DebugFormat("Toggling session lock: sessionId={0}, deviceId={1}, userId={2}, lock={3}", sessionId, deviceId, userId, doLock);
            bool returnValue = false;

            // Locking uses the forced lock call, and a failed lock throws a session-locked fault
            // instead of returning false, so false can only come back from the release path.
            if (doLock)
            {
                returnValue = sessionManager.LockSessionForce(deviceId, sessionId);
                if (!returnValue)
                {
                    throw new
                        FaultException<RenrotecSessionLockedException>(
                            new RenrotecSessionLockedException(CommonResource.locked_by_service_process),
                            CommonResource.faultreason_SessionLocked);
                }
            }
            else
            {
                // The release result is passed back unchanged.
                returnValue = sessionManager.ReleaseLockSessionRequest(deviceId, sessionId);
            }

            return returnValue;
        }

        /// <summary>
        /// Updates the local scheduler.
        /// </summary>
        /// <param name="us">The user session.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="removeFromScheduler">if set to <c>true</c> [remove from scheduler].</param>
        /// <exception cref="System.Exception"></exception>
        private void UpdateLocalScheduler(UserSession us, Guid deviceId, bool removeFromScheduler)
        {
            // A new ScheduleManager is created on each call over the shared cache manager.
            var scheduleManager = new ScheduleManager(_cacheManager);
            if (removeFromScheduler)
            {
                Log.DebugFormat("Removing scheduled session from scheduler, sessionId={0}", us.SessionId);
                // Cancels the kitchen-submission job for this session, with the session id passed
                // in both id positions as the call stands.
                scheduleManager.CancelScheduledOrder(us.SessionId, deviceId, us.LocationId, us.SessionId, JobType.KitchenSubmission);
            }
            else
            {
                // Scheduling needs a pickup time, because the kitchen submission time is derived
                // from it.
                if (us.MasterCheck.PickupTime == null)
                {
                    throw new Exception(string.Format("Cannot update scheduler for sessionId:{0}, MasterCheck.PickupTime is null", us.SessionId));
                }
                var submitToKitchenTime = scheduleManager.CalcScheduledSubmitToKitchenTime(us, us.MasterCheck.PickupTime ?? DateTime.Now);
                // The computed time is written to the master check before scheduling is attempted,
                // so it stays set even when the scheduler then refuses it.
                us.MasterCheck.SubmitToKitchenTime = submitToKitchenTime;

                Log.DebugFormat("Setting submitToKitchenTime:{0} for sessionId:{1}", submitToKitchenTime, us.SessionId);
                // A false result from the scheduler becomes a scheduling fault.
                if (!scheduleManager.SetScheduledOrderTimeBySessionId(us.SessionId, deviceId, us.LocationId, submitToKitchenTime))
                {
                    throw new
                        FaultException<RenrotecOrderSchedulingException>(
                            new RenrotecOrderSchedulingException(
                            CommonResource.faultreason_UnableToScheduleOrder),
                            CommonResource.faultreason_UnableToScheduleOrder);
                }
            }
        }

        /// <summary>
        /// Splits each requested order item by its list of split quantities and returns the updated
        /// originals followed by the newly added items.
        /// </summary>
        public List<OrderItem> SplitCheckItems(UserSession session, Guid deviceId, Guid checkId, List<SplitOrderItemRequest> itemsWithCounts, Guid? userId)
        {
            Log.DebugFormat("SplitCheckItems: Items {0} on sessionId {1} checkId {2}", string.Join(", ", itemsWithCounts.Select(i => i.OrderItemId)), session.SessionId, checkId);

            // An empty check id or an id not found in the session is rejected before any split is
            // attempted; the message is formatted with the device id.
            if (ObjUtils.IsEmpty(checkId) || session.GetCheckById(checkId) == null)
            {
                throw new
                    FaultException<RenrotecInvalidCheckException>(
                        new RenrotecInvalidCheckException(
                        string.Format(CommonResource.check_invalid_check,
                            deviceId)), CommonResource.faultreason_InvalidCheck);
            }

            var check = session.GetCheckById(checkId);
            try
            {
                // Keeps only the check's items whose ids appear in the request, so requested ids
                // absent from the check are ignored without error.
                var itemsToSplit = check.GetOrderItemList().Where(oil => itemsWithCounts.Select(iwc => iwc.OrderItemId).Contains(oil.OrderItemId)).ToList();
                var splitResults = new List<OrderItemSplitResults>();
                OrderItemSplitter oiSplitter = new OrderItemSplitter();

                foreach (var orderItem in itemsToSplit)
                {
                    // Takes the first request for the item, so a repeated id uses the first
                    // request's counts. For example, a quantity-5 item with counts [1, 1, 3]
                    // becomes three items.
                    decimal[] splitCount = itemsWithCounts.FirstOrDefault(iwc => iwc.OrderItemId == orderItem.OrderItemId).SplitCounts.ToArray();
                    // The splitter replaces the item on the check itself, and its result separates
                    // the items it changed from the ones it created.
                    var result = oiSplitter.SplitOrderItemAndReplaceOnCheck(orderItem, check, splitCount, false);
                    splitResults.Add(result);
                }

                // Changed items are sent to the session manager before the new ones are added.
                sessionManager.UpdateCheckOrderItems(session.SessionId, deviceId, checkId, splitResults.SelectMany(x => x.UpdatedItems).ToList());
                sessionManager.AddItemsToCheck(session.SessionId, deviceId, checkId, splitResults.SelectMany(x => x.AddedItems).ToList());

                // The subtotal is recalculated only after every split has been applied to the
                // check.
                check.UpdateSubtotal();

                return splitResults.SelectMany(sr => sr.UpdatedItems).Concat(splitResults.SelectMany(sr => sr.AddedItems)).ToList();
            }
            catch (Exception ex)
            {
                // Logs and rethrows with the original stack trace, leaving error handling to the
                // caller.
                Log.Error(ex);
                throw;
            }
        }

        public List<Guid> GenerateSingleOrderItemsFromQuantity(UserSession session, Guid deviceId, Check check, List<Guid> orderItemIds, Guid? userId)
        {
            //Get OIs with requested quantities
            var requestedOrderItemQuantities = orderItemIds.GroupBy(oi => oi)
                .Select(g => new { OrderItemId = g.Key, TotalQuantity = g.Count() }).Where(oi => oi.TotalQuantity > 1).ToList();
            // Ids that appear exactly once in the request. For example, [A, A, B, C] gives A a
            // requested total of 2 and leaves B and C here.
            var singleQuantityOrderItems =
                orderItemIds.Where(
                    oi =>
                        !requestedOrderItemQuantities.Select(roi => roi.OrderItemId).Contains(oi));

            //Add additional single quantity OIs to the list of OIs to split
            var additionalQuantityOis = check.GetOrderItemList()
                .Where(oi => oi.Quantity > 1 && singleQuantityOrderItems.Contains(oi.OrderItemId));

            // A once-listed id whose check item has quantity above 1 still needs one unit split
            // off, so it joins the split list with a total of 1. For example, B with quantity 3 is
            // added as {B, 1}, while C with quantity 1 is left as is.
            requestedOrderItemQuantities.AddRange(additionalQuantityOis
                .Select(emqo => new { OrderItemId = emqo.OrderItemId, TotalQuantity = 1 })
                .ToList());


            //Split OIs by combining non-requested single quantity OIs with requested OIs

            var orderItemIdsToCombo = orderItemIds.Where(
                    oi =>
                        !requestedOrderItemQuantities.Select(oiq => oiq.OrderItemId).Contains(oi))
                .ToList();

            // Ids not in the split list, such as C above, already stand for a single unit and seed
            // the result. Each split below appends the ids of its single-unit pieces.
            foreach (var requestedOrderItemQuantity in requestedOrderItemQuantities)
            {
                var origOrderItem =
                    check.GetOrderItemList().FirstOrDefault(oi => oi.OrderItemId == requestedOrderItemQuantity.OrderItemId);

                // A requested id that is not on the check is rejected.
                if (origOrderItem == null)
                {
                    throw RenrotecExceptionWrapper.Throw<RenrotecInvalidOrderItemsException>(
                   new RenrotecInvalidOrderItemsException(string.Format(CommonResource.adjustment_InvalidOrderItem, requestedOrderItemQuantity.OrderItemId)));
                }

                Log.DebugFormat("Splitting OrderItemId {0} of QTY: {1} to get {2} of QTY: 1", origOrderItem.OrderItemId, origOrderItem.Quantity, requestedOrderItemQuantity.TotalQuantity);

                // The item must hold at least as many units as were requested. For example,
                // quantity 1 with two requests fails here.
                if (origOrderItem.Quantity < (decimal)requestedOrderItemQuantity.TotalQuantity)
                {
                    //Insufficient quantity to split into all requested OIs
                    throw RenrotecExceptionWrapper.Throw<RenrotecInvalidOrderOperationException>(
                        new RenrotecInvalidOrderOperationException(
                            CommonResource.quantity_insufficent_to_split));
                }

                var splitCount = new List<decimal>();

                for (int i = 0; i < requestedOrderItemQuantity.TotalQuantity; i++)
                {
                    splitCount.Add(1);
                }

                // Any remainder becomes one extra split. For example, quantity 5 with 2 requested
                // gives counts [1, 1, 3], and quantity 2.5 with 2 requested gives [1, 1, 0.5].
                if (origOrderItem.Quantity > requestedOrderItemQuantity.TotalQuantity)
                {
                    //add balance split
                    splitCount.Add(origOrderItem.Quantity - requestedOrderItemQuantity.TotalQuantity);
                }

                // Each item is split through its own SplitCheckItems call, so every call pushes
                // its changes to the session and recomputes the subtotal.
                var splitItems = SplitCheckItems(session, deviceId, check.CheckId, new List<SplitOrderItemRequest> { new SplitOrderItemRequest { OrderItemId = origOrderItem.OrderItemId, SplitCounts = splitCount } }, userId);

                for (int i = 0; i < requestedOrderItemQuantity.TotalQuantity; i++)
                {
                    // Picks a quantity-1 piece not already claimed, so repeated passes collect
                    // distinct pieces. The search runs over updated items first, then added ones.
                    var splitOrderItem = splitItems.FirstOrDefault(oi => !orderItemIdsToCombo.Contains(oi.OrderItemId) && oi.Quantity == 1);

                    if (splitOrderItem == null)
                    {
                        throw RenrotecExceptionWrapper.Throw<RenrotecInvalidOrderItemsException>(
                  new RenrotecInvalidOrderItemsException(CommonResource.adjustment_InvalidOrderItem));
                    }

                    orderItemIdsToCombo.Add(splitOrderItem.OrderItemId);
                }
            }

            // The result holds one id per requested unit, each naming an item of quantity 1 at the
            // time it was picked.
            return orderItemIdsToCombo;
        }

        private void AuditLog(UserSession session, Check check)
        {
            var auditLogSessionHeaders = new List<AuditLogSessionHeader>();
            var auditLogSessionHeader = new AuditLogSessionHeader();
            auditLogSessionHeader.AuditLogSessionDetails = new List<AuditLogSessionDetail>();
            var eventId = Guid.NewGuid();
            // Entries from this helper are attributed to this fixed service identity under the
            // name "Scheduler".
            var serviceUserId = new Guid("50b377b0-1932-43b0-8af9-4c1b33bbd938");
            var userName = "Scheduler";
            // A paid check is logged as a payment receipt print and an unpaid one as an order
            // summary print. The action is null if the enum value carries no
            // DeviceInformationAttribute.
            var action = (check.PaidDateTime != null) ? LogActionType.ServerPrintPaymentReceipt.GetAttribute<DeviceInformationAttribute>()?.Value : LogActionType.ServerPrintOrderSummary.GetAttribute<DeviceInformationAttribute>()?.Value;

            // With no session nothing is queued, even though the action was already resolved.
            if (session != null)
            {
                auditLogSessionHeader.SiteId = session.SiteId;
                auditLogSessionHeader.SessionId = session.SessionId;
                auditLogSessionHeader.CheckId = check.CheckId;
                auditLogSessionHeader.CheckNumber = (check.CheckNumber == null) ? (long?)null : (long)check.CheckNumber;

                if (session.MasterCheck.BusinessDate == null)
                {
                    auditLogSessionHeader.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                }
                else
                {
                    DateTime businessDate;
                    DateTime.TryParse(session.MasterCheck.BusinessDate + "", out businessDate);
                    auditLogSessionHeader.BusinessDate = businessDate;
                }

                // The location description comes from the cached CALSAVO data and is null if any
                // level of that lookup is missing.
                var locationDescription = CacheManager.Instance.CALSAVOJson.CacheData?.Locations?.FirstOrDefault(l => l.LocationId == session.LocationId)?.Description;

                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                {
                    UserId = serviceUserId,
                    UserName = userName,
                    LocationDescription = locationDescription,
                    Action = action,
                    DateTimeStamp = DateTime.Now.ToString("o")
                });

                auditLogSessionHeaders.Add(auditLogSessionHeader);
                AuditLogSessionQueue.Instance.AddItem(eventId, new AuditLogSession { EventId = eventId, AuditLogSessionHeaders = auditLogSessionHeaders });
            }
        }

        public List<ProviderMenuItem> GetProviderMenuItemsByScanCode(string scanCode)
        {
            // Passes the call straight to the scanner manager.
            return _scannerManager.GetProviderMenuItemsByScanCode(scanCode);
        }

        public List<ProviderMenuItem> UpdateProviderMenuItemsPriceByQuantity(string scanCode, int quantity)
        {
            return _scannerManager.UpdateProviderMenuItemsPriceByQuantity(scanCode, quantity);
        }

        public void UpdateProviderMenuItemsDealPrice(List<OrderItem> orderItems, Guid sessionId, Guid deviceId)
        {
            // The session is loaded once and shared by every item's repricing.
            UserSession userSession = GetUserSession(sessionId);
            // Each run reprices every order item sharing the scan code, so an order with several
            // items of one scan code recomputes the same prices once per item.
            orderItems.ForEach(item =>
            {
                var providerMenuItem = _scannerManager.GetProviderMenuItemByScanCode(item.ScanCode);
                // Items with no provider entry, or an entry without a scan code, are left
                // untouched, as are pricing methods not listed in the switch.
                if (providerMenuItem != null && !String.IsNullOrEmpty(providerMenuItem.ScanCode))
                {
                    switch (providerMenuItem.PricingMethod)
                    {
                        case PricingMethod.BasePlusOne:
                            // A multiple of 1 would put every unit at the deal price, so the rule
                            // needs at least 2.
                            if (providerMenuItem.PriceMultiple > 1)
                            {
                                CalculteBasePlusOneDealPrice(providerMenuItem, userSession, deviceId);
                            }
                            break;
                        case PricingMethod.GroupThreshold:
                            // A positive multiple keeps the group rule from dividing by zero.
                            if (providerMenuItem.PriceMultiple > 0)
                            {
                                CalculateGroupThresholdPricing(providerMenuItem, userSession, deviceId);
                            }
                            break;
                        // This rule ignores the multiple, so it needs no guard.
                        case PricingMethod.UnitAdjusted:
                            CalculateUnitAdjustedPricing(providerMenuItem, userSession, deviceId);
                            break;
                    }
                }
            });

        }

        /// <summary>
        /// Every PriceMultiple-th unit of the scanned item is sold at the deal price, the others at
        /// the regular price.
        /// </summary>
        private void CalculteBasePlusOneDealPrice(ProviderMenuItem providerMenuItem, UserSession userSession, Guid deviceId)
        {
            // Units are numbered from 1 across all matching items. With PriceMultiple 3 and 7
            // units, units 3 and 6 get the deal price and the other five get the regular price.
            ApplyProviderDealPrice(providerMenuItem, userSession, deviceId,
                (unit, units) => unit % providerMenuItem.PriceMultiple == 0 ? providerMenuItem.DealPrice : providerMenuItem.Price);
        }

        /// <summary>
        /// Each full group of PriceMultiple units costs the deal price together; the units past the
        /// last full group cost the regular price.
        /// </summary>
        private void CalculateGroupThresholdPricing(ProviderMenuItem providerMenuItem, UserSession userSession, Guid deviceId)
        {
            // units / PriceMultiple * PriceMultiple is the count of units inside full groups, and
            // each such unit carries an equal share of the deal price. With PriceMultiple 3,
            // DealPrice 10 and 7 units, the bound is 6: units 1 to 6 cost 10/3 each and unit 7
            // costs the regular price.
            ApplyProviderDealPrice(providerMenuItem, userSession, deviceId,
                (unit, units) => unit <= units / providerMenuItem.PriceMultiple * providerMenuItem.PriceMultiple
                    ? providerMenuItem.DealPrice / providerMenuItem.PriceMultiple
                    : providerMenuItem.Price);
        }

        /// <summary>
        /// Every unit costs the unit price.
        /// </summary>
        private void CalculateUnitAdjustedPricing(ProviderMenuItem providerMenuItem, UserSession userSession, Guid deviceId)
        {
            // Every unit gets the provider unit price, whatever its position or the total count.
            ApplyProviderDealPrice(providerMenuItem, userSession, deviceId, (unit, units) => providerMenuItem.UnitPrice);
        }

        /// <summary>
        /// Prices the order's items of the provider item's scan code unit by unit, in the order they
        /// were added (unit numbers start at 1), and stores the repriced items in the session.
        /// </summary>
        private void ApplyProviderDealPrice(ProviderMenuItem providerMenuItem, UserSession userSession, Guid deviceId, Func<int, int, decimal> unitPrice)
        {
            // Sorting by sequence number fixes which units fall at deal positions.
            var items = userSession.Order.OrderItems.Where(oi => oi.ScanCode == providerMenuItem.ScanCode)
                                                    .OrderBy(oi => oi.OrderItemSequenceNumber).ToList();
            // Each item counts at least 1 unit, and the int cast truncates fractions. For example,
            // quantities 0, 2.5 and 3 count as 1, 2 and 3 units.
            var units = items.Sum(oi => (int)Math.Max(1, oi.Quantity));
            var unit = 0;
            // The unit counter carries over between items, so deal positions span items. With
            // BasePlusOne, multiple 3 and items of quantity 2 then 1, the first item's two units
            // are regular and the second item's single unit is the deal.
            foreach (var item in items)
            {
                var quantity = (int)Math.Max(1, item.Quantity);
                var total = decimal.Zero;
                for (var i = 0; i < quantity; i++)
                {
                    total += unitPrice(++unit, units);
                }
                // The item's price becomes the average of its units' prices. For example, 2 units
                // at 4 and 10 give 7.
                item.Price = total / quantity;
            }
            // All matching items are saved in one call, using the flag values passed here.
            sessionManager.UpdateOrderItems(userSession.SessionId, deviceId, items, false, true);
        }
    }
}
