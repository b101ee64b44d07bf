/*
 * Builds kitchen-ticket delivery text, sends a session's scheduled order to the kitchen, splits
 * check items onto per-seat checks, and deletes voided items from the kitchen.
 * SubmitScheduledSessionToKitchen picks or creates a check, submits the suspended order, attaches
 * its items to the check without sending, adds auto gratuity, and then sends all unsent items in
 * one kitchen submission. OrganizeCheckItemsBySeat groups top-level items and their combo children
 * by target check first, and only then moves them and adds gratuity to every check touched.
 * SendKitchenVoid acts only on items that carry a void adjustment and were already sent for prep.
 */
namespace Renrotec.OrderManagement
{
    using FluentValidation;
    using Renrotec.CacheManagement.CALSAVOJsonDAL;
    using Renrotec.Common.Exceptions;
    using Renrotec.Common.Session;
    using Renrotec.Common.Utils;
    using Renrotec.Common.WCF;
    using Renrotec.DAL.DTO;
    using Renrotec.DAL.DTO.Customer;
    using Renrotec.DAL.DTO.OrderItems;
    using Renrotec.DAL.DTO.Payments;
    using Renrotec.OrderManagement.Data;
    using log4net;
    using Microsoft.CSharp.RuntimeBinder;
    using NodaTime;
    using CyvoFen.OrderEntry.CalculationEngine;
    using CyvoFen.Toolbox;
    using System;
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.Threading;
    using System.Xml.Serialization;

    /// <summary>
    /// The signature of the "OrderManager" class
    /// </summary>
    public partial class OrderManager : IOrderManager
    {
        /// <summary>
        /// This method is used to generate the customer information
        /// and formats it to a format the text printer can use
        /// </summary>
        /// <param name="customer">The <see cref="Customer"/> to be formatted into string</param>
        /// <returns><see cref="string"/></returns>
        private string GenerateCustomerDeliveryInfo(Renrotec.DAL.DTO.Customer.Customer customer, Guid sourceAreaId)
        {
            var customerDeliveryInfo = new CyvoFen.Core.DTO.Data.DeliveryInformation();
            // Looks up the area the order came from; when it is not found or its kitchen
            // membership flag is off, the method returns an empty string instead of formatted
            // text.
            var area = this._cacheManager.CALSAVOJson.CacheData.Areas.GetItemByAreaId(sourceAreaId);
            if (area != null && area.PrintMembershipInfoOnKitchen)
            {
                if (area.MemberName)
                {
                    // Each area flag (name, address, phone) independently decides whether that
                    // part of the customer is included at all.
                    customerDeliveryInfo.Name = area.DisplayMaskMemberInfoOnReceipts ? customer.MaskedName() : customer.FullName();
                }

                if (area.MemberAddress)
                {
                    // With masking on, the first four characters are kept and the rest are padded
                    // with '*' to the original length, so "1234 Main St" (12 chars) becomes
                    // "1234********"; null values and values of four characters or fewer are
                    // passed through unmasked.
                    customerDeliveryInfo.Address1 = area.DisplayMaskMemberInfoOnReceipts ? (customer.Address1 == null || customer.Address1.Length <= 4) ? customer.Address1 : customer.Address1?.Substring(0, 4).PadRight(customer.Address1.Length, '*') : customer.Address1;
                    customerDeliveryInfo.Address2 = area.DisplayMaskMemberInfoOnReceipts ? (customer.Address2 == null || customer.Address2.Length <= 4) ? customer.Address2 : customer.Address2?.Substring(0, 4).PadRight(customer.Address2.Length, '*') : customer.Address2;
                    customerDeliveryInfo.City = area.DisplayMaskMemberInfoOnReceipts ? (customer.City == null || customer.City.Length <= 4) ? customer.City : customer.City?.Substring(0, 4).PadRight(customer.City.Length, '*') : customer.City;
                    // State and postal code are masked completely when masking is on, so "90210"
                    // becomes "*****"; a null value stays null.
                    customerDeliveryInfo.State = area.DisplayMaskMemberInfoOnReceipts ? customer.State == null ? customer.State : new string('*', customer.State.Length) : customer.State;
                    customerDeliveryInfo.PostalCode = area.DisplayMaskMemberInfoOnReceipts ? customer.Zip == null ? customer.Zip : new string('*', customer.Zip.Length) : customer.Zip;
                }

                // The phone is added under the key "Phone" only when the flag is set and the
                // number is non-empty.
                if (area.MemberPhone && !string.IsNullOrEmpty(customer.Phone))
                {
                    customerDeliveryInfo.PhoneNumbers.Add("Phone", customer.Phone);
                }

                return new Renrotec.PrintEngine.HTMLReport.DataFormatter.Text().DeliveryInfo(customerDeliveryInfo, Guid.Empty);
            }            

            return string.Empty;
        }


        /// <summary>
        /// SubmitScheduledSessionToKitchen
        /// </summary>
        public Guid SubmitScheduledSessionToKitchen(UserSession userSession, Guid deviceId)
        {
            // A fresh id is used only when a new check is created below; otherwise it is replaced
            // by the id of the existing check. It becomes Guid.Empty if anything inside the try
            // fails.
            var checkId = Guid.NewGuid();
            if (userSession.HasDepositOnCheck || userSession.HasDepositOnOrder)
            {
                // This throw happens before the try block, so it reaches the caller instead of
                // being turned into a Guid.Empty result.
                throw new Exception("Can't send while deposit is on check, schedule the order, re-load, and try again.");
            }

            try
            {
                var suspendedOrderItemIds = new List<Guid>();
                // Suspended items are the ones still on the session's order rather than on a
                // check; their ids are passed later when the items are attached to the check.
                suspendedOrderItemIds = userSession.Order.GetOrderItemList().Select(oi => oi.OrderItemId).ToList();
                var suspenseItems = suspendedOrderItemIds.Count;
                // Counts items already on checks that have no SentForPrepOn time; a non-zero count
                // later triggers the kitchen send even when there are no suspended items.
                var unsentCheckItems = userSession.Checks.SelectMany(checks => checks.OrderItems, (checks, oi) => new { checks, oi }).Where(a => !a.oi.SentForPrepOn.HasValue).Select(a => a.oi.OrderItemId).Count();

                Log.DebugFormat("SubmitCheckBySessionId suspenseItems Count = {0}", suspenseItems);
                Log.DebugFormat("SubmitCheckBySessionId unsentCheckItems Count = {0}", unsentCheckItems);

                // Check selection order: the check whose number equals the transaction id, then
                // the first check with an applied payment, then a new check built from the master
                // check's number and arrival values.
                var check = userSession.GetCheckByNumber(userSession.TransactionId);
                var checkAdded = false;
                if (check != null)
                {
                    checkAdded = true;
                    checkId = check.CheckId;
                    Log.DebugFormat("SubmitCheckBySessionId. Adding to existing check {0}", check.CheckId);
                }
                else
                {
                    check = userSession.Checks.FirstOrDefault(lc => lc.AppliedPayments.Count > 0);
                    if (check != null)
                    {
                        checkAdded = true;
                        checkId = check.CheckId;
                        Log.DebugFormat("Found check {0} with payment. {1}", check.CheckId, check.OrderType);
                    }
                    else
                    {
                        check = new Check(userSession.SessionId)
                        {
                            CheckId = checkId,
                            CheckNumber = userSession.MasterCheck.CheckNumber
                        };

                        check.Arrived = userSession.MasterCheck.Arrived;
                        check.ArrivedText = userSession.MasterCheck.ArrivedText;

                        Log.DebugFormat("SubmitCheckBySessionId. Creating new check {0}", check.CheckId);
                    }

                    // Only checks not found by transaction id are marked as handheld transactions.
                    check.TransactionType = CheckTransactionType.HandHeld;
                }

                DateTime? businessDate = userSession.MasterCheck.BusinessDate;
                // The configured business date for the current time, taken at local midnight,
                // replaces the master check's date whenever the two differ.
                var configuredBD = ApplicationSettings.GetConfiguredBusinessDate(DateTime.Now).AtMidnight().ToDateTimeLocal();

                if (businessDate != configuredBD)
                {
                    businessDate = configuredBD;
                }

                // An existing business date on the check is kept; only an unset (null or
                // DateTime.MinValue) date takes the configured one.
                check.BusinessDate = check.BusinessDate == DateTime.MinValue || check.BusinessDate == null ? businessDate : check.BusinessDate;
                check.OrderType = userSession.MasterCheck.OrderType;

                Log.DebugFormat("SubmitCheckBySessionId transactionId = {0}. order type", check.OrderType);

                if (userSession.Customers.Count > 0)
                {
                    // The customer is chosen by the check's own customer id when it has one,
                    // otherwise by the session's; with no match, the guest name falls back to the
                    // upper-cased no-guest-name resource.
                    var customer = userSession.Customers.GetSelectedOrFirst(check.CustomerId ?? userSession.CustomerId);

                    if (!check.CustomerId.HasValue)
                    {
                        check.CustomerId = userSession.CustomerId;
                    }

                    if (customer == null)
                    {
                        check.GuestName = CyvoFen.Core.Localization.GeneralResource.NO_GUEST_NAME.ToUpper();
                    }
                    else
                    {
                        check.GuestName = customer.FullName();
                    }
                }

                Log.DebugFormat("SubmitCheckBySessionId transactionId = {0}. Adding check", check.CheckNumber);
                var before = DateTime.Now;


                // SubmitOrder is not called at all when there are no suspended items, because of
                // the short-circuit on the count.
                if (suspenseItems > 0 && SubmitOrder(userSession.SessionId, deviceId, userSession.MasterCheck.OrderType, check.GuestName))
                {
                    try
                    {
                        Log.DebugFormat("OLOBUG SubmitOrder Elapsed Time: {0}ms, sessionId={1}", DateTime.Now.Subtract(before).TotalMilliseconds, userSession.SessionId);
                        if (!checkAdded)
                        {
                            // Only a newly created check still needs to be added to the session;
                            // found checks already have checkAdded set to true.
                            checkAdded = AddCheck(userSession.SessionId, Guid.Empty, check, deviceId);
                        }

                        Log.DebugFormat("AddCheck success = {0}. sessionId = {1}, checkId={2}", checkAdded, userSession.SessionId, check.CheckId);

                        if (checkAdded)
                        {
                            try
                            {
                                // Waits 1.5 seconds after the check is added and before the items
                                // are attached to it.
                                Thread.Sleep(1500);
                                before = DateTime.Now;
                                var submittedOrder = new SubmittedOrder
                                {
                                    UserSession = userSession,
                                    DeviceId = deviceId,
                                    KitchenPriority = KitchenPriority.Standard,
                                    CheckId = checkId,
                                    OrderItemIds = suspendedOrderItemIds,
                                    OrderType = userSession.MasterCheck.OrderType,
                                    GuestName = String.IsNullOrEmpty(userSession.MasterCheck.GuestName) ? "" : userSession.MasterCheck.GuestName

                                };
                                // SubmitToKitchen is false, so this call only moves the suspended
                                // items onto the check, and the kitchen send happens once at the
                                // end through SubmitCheckWithPriorityToKitchen.
                                submittedOrder.SubmittedByUserId = new Guid?();
                                submittedOrder.SubmitToKitchen = false;
                                var checkResult = AddOrderItemsToCheckAndSubmitToKitchen(submittedOrder).Any();
                                if (checkResult)
                                {
                                    // When items were attached, their count is added to the unsent
                                    // total so the later send runs even if the check had no unsent
                                    // items before, e.g. 0 unsent plus 3 suspended gives 3.
                                    unsentCheckItems = unsentCheckItems + suspenseItems;
                                }

                                Log.DebugFormat("OLOBUG AddItemsToCheckAndSubmit Elapsed Time: {0}ms, sessionId={1}", DateTime.Now.Subtract(before).TotalMilliseconds, userSession.SessionId);
                                Log.DebugFormat("SubmitCheckBySessionId AddItemsToCheck: checkId = {0}, result = {1}", checkId, checkResult);
                            }
                            catch (Exception e)
                            {
                                // A failure here is only logged; gratuity, kitchen send, pickup
                                // time and audit still run below.
                                Log.DebugFormat("SubmitCheckBySessionId failed to AddItemsToCheck: sessionId = {0}, deviceId = {1}, checkId = {2}, ex = {3}", new object[] { userSession.SessionId, deviceId, checkId, e });
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.ErrorFormat("SubmitCheckBySessionId failed to add check: sessionId = {0}, deviceId = {1}, checkId = {2}, ex = {3}", new object[] { userSession.SessionId, deviceId, check.CheckId, e });
                    }
                }

                // Auto gratuity is applied to the selected check whether or not the submission
                // above succeeded.
                AddAutoGratuityToChecks(userSession, deviceId, new List<Guid>
                {
                    check.CheckId
                });

                // All of the check's unsent items go out in one standard-priority submission.
                if (unsentCheckItems > 0)
                {
                    Log.DebugFormat("Sending {0} unsent check items.", unsentCheckItems);
                    SubmitCheckWithPriorityToKitchen(userSession, deviceId, KitchenPriority.Standard, check, check.CheckId);
                }

                SetPickupTimeToTodaysBusinessDate(userSession);
                sessionManager.UpdateNSPayLink(check);
                AuditLog(userSession, check);
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                checkId = Guid.Empty;
            }

            return checkId;
        }

        /// <summary>
        /// OrganizeCheckItemsBySeat
        /// </summary>
        public void OrganizeCheckItemsBySeat(Guid sessionId, Guid userId, Guid deviceId, List<Guid> checkIds)
        {
            // Every requested check id must belong to the session; one foreign id rejects the
            // whole call before anything changes.
            var userSession = GetUserSession(sessionId);
            var checkIdsInSession = userSession.Checks.Select(c => c.CheckId).ToHashSet();
            if (checkIds.Any(checkId => !checkIdsInSession.Contains(checkId)))
            {
                throw RenrotecExceptionWrapper.Throw(new RenrotecInvalidCheckException(Renrotec.Common.Exceptions.Resources.CommonResource.faultreason_InvalidCheck));
            }

            // set master check seat number
            if (userSession.Checks.Count == 1)
            {
                // With a single check and no seat, it takes the lowest seat among its items, with
                // unseated items counted as 0 and an empty check giving 0; seats 2, none and 3
                // give 0.
                if (!userSession.Checks[0].SeatNumber.HasValue)
                {
                    userSession.Checks[0].SeatNumber = userSession.Checks[0].OrderItems.Select(oi => oi.SeatNumber.GetValueOrDefault()).DefaultIfEmpty().Min();
                }
            }

            var sentOrderItems = new Dictionary<Guid, List<Guid>>();
            var processedCheckIds = new List<Guid>();
            foreach (var checkId in checkIds)
            {
                var check = userSession.GetCheckById(checkId);
                // Empty checks and checks with payments are skipped and left out of the gratuity
                // update at the end.
                if (check == null || check.OrderItemListCount == 0)
                {
                    Log.InfoFormat("Skipping checkId {0} (# {1}): unknown or empty check", check.CheckId, check.CheckNumber);
                    continue;
                }

                if (check.HasPayments())
                {
                    Log.InfoFormat("Skipping checkId {0} (# {1}): due to existing payments", check.CheckId, check.CheckNumber);
                    continue;
                }

                processedCheckIds.Add(check.CheckId);
                int guestCount = 0;
                // The next guest number is one more than the highest N among guest names of the
                // form "Check #N"; Substring(7) removes the seven-character prefix, and a
                // non-numeric suffix counts as 0. With "Check #2" and "Check #5" present, new
                // checks start at "Check #6".
                var guestCheckOnes = userSession.Checks.Where(c => !string.IsNullOrEmpty(c.GuestName) && c.GuestName.StartsWith("Check #", StringComparison.CurrentCultureIgnoreCase));
                if (guestCheckOnes.Any())
                {
                    guestCount = guestCheckOnes.Max(c =>
                    {
                        int count;
                        return int.TryParse(c.GuestName.Substring(7), out count) ? count : 0;
                    });
                }

                ++guestCount;
                // Only top-level items are examined; combo children travel with their parent and
                // are never placed on their own.
                foreach (var oi in check.OrderItems.Where(oi => !oi.IsChildItem))
                {
                    var sentOrderItemIds = new List<Guid>();
                    sentOrderItemIds.Add(oi.OrderItemId);

                    if (oi.MenuItemType == MenuItemType.Combo)
                    {
                        var childrenOrderItemList = check.OrderItems.GetChildrenOfComboItem(oi);
                        sentOrderItemIds.AddRange(childrenOrderItemList.Select(child => child.OrderItemId));

                        // A combo without a seat takes the seat of its first child that has one,
                        // and the combo and its children then follow that seat.
                        if (!oi.SeatNumber.HasValue)
                        {
                            var firstSeat = childrenOrderItemList.FirstOrDefault(child => child.SeatNumber.HasValue);
                            if (firstSeat != null)
                            {
                                oi.SeatNumber = firstSeat.SeatNumber;
                            }
                        }
                    }

                    // An unseated item is matched as seat 0.
                    var matchingSeatNumber = oi.SeatNumber.HasValue ? oi.SeatNumber.GetValueOrDefault() : 0;
                    // An item moves when its seat differs from the check's seat or when the check
                    // has no seat.
                    if (matchingSeatNumber != check.SeatNumber.GetValueOrDefault() || !check.SeatNumber.HasValue)
                    {
                        // The target is the first unpaid check in the session whose seat, counting
                        // no seat as 0, equals the item's seat.
                        var matchingCheck = userSession.Checks.Where(c => !c.HasPayments()).Where(c => c.SeatNumber.GetValueOrDefault() == matchingSeatNumber).FirstOrDefault();
                        var matchingCheckId = matchingCheck != null ? matchingCheck.CheckId : Guid.NewGuid();
                        if (matchingCheck == null)
                        {
                            // A new target check copies the order type, transaction type and memo
                            // from the source check, gets a new transaction number and the next
                            // "Check #N" guest name, and takes the item's seat.
                            var newCheck = new Check
                            {
                                CheckId = matchingCheckId,
                                CheckNumber = _transactionManager.GenerateTransactionNumber(),
                                GuestName = string.Format("Check #{0}", guestCount),
                                SeatNumber = oi.SeatNumber,
                                IsMaster = false,
                                OrderType = check.OrderType,
                                TransactionType = check.TransactionType,
                                Memo = check.Memo,
                            };
                            AddCheck(userSession.SessionId, userId, newCheck, deviceId);
                            ++guestCount;
                        }


                        // Item ids are collected per target check so that every item headed for
                        // the same check is moved in one call.
                        if (!sentOrderItems.ContainsKey(matchingCheckId))
                        {
                            sentOrderItems.Add(matchingCheckId, new List<Guid>());
                        }

                        sentOrderItems[matchingCheckId].AddRange(sentOrderItemIds);
                    }
                }
            }

            // send additional order items to the correct check
            foreach (var c in sentOrderItems.Keys)
            {
                // Moves run only after every check has been scanned, so no check's item list
                // changes while it is being iterated above.
                userSession.MoveItemsToCheck(c, sentOrderItems[c]);
            }

            // Gratuity is recalculated for both the processed source checks and every target
            // check, each only once.
            AddAutoGratuityToChecks(userSession, deviceId, processedCheckIds.Union(sentOrderItems.Select(c => c.Key)).Distinct().ToList());
        }

        /// <summary>
        /// SendKitchenVoid
        /// </summary>
        public void SendKitchenVoid(UserSession userSession, OrderItem oi)
        {
            // Training sessions never send voids to the kitchen.
            if (userSession.IsTraining)
            {
                Log.DebugFormat("Training session {0}. Do not send to kitchen", userSession.SessionId);
                return;
            }

            Log.DebugFormat("SendKitchenVoid called UserSession {0}, OrderItem {1}, SentForPrep {2}", userSession.SessionId, oi.OrderItemId, oi.SentForPrepOn ?? DateTime.MinValue);

            // Collects the ids of every configured adjustment reason whose type is Void.
            var voidAdjustmentIds = _configuration.Definitions.AdjustmentReasons.Values.Where(a => a.AdjustmentType == AdjustmentType.Void).Select(a => a.AdjustmentReasonId).ToList();

            // Only items that carry a void adjustment and already have a SentForPrepOn time get a
            // kitchen delete; unsent items never reached the kitchen.
            if (oi.OrderItemAdjustments.Any(oia => voidAdjustmentIds.Contains(oia.AdjustmentReasonId)) && oi.SentForPrepOn != null)
            {
                // The check containing the item is found by the item's id; without one, nothing is
                // sent and the miss is only logged.
                var check = userSession.Checks.FirstOrDefault(c => c.OrderItems.Select(coi => coi.OrderItemId).Contains(oi.OrderItemId));

                if (check != null)
                {
                    this._kitchenManager.DeleteItems(this._configuration, check, userSession.LocationId, new List<OrderItem> { oi });
                }
                else
                {
                    Log.DebugFormat("No container check found for OrderItemId {0}", oi.OrderItemId);
                }
            }
        }
    }
}
