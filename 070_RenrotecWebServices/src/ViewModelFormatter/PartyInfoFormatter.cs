/*
 * Turns a user session into a PartyInfo view model for web service callers.
 * CreatePartyInfoFromUserSession copies session state into a new PartyInfo, sorts applied payments
 * on the master check and on every check, works out schedule state and customer id, and then
 * passes the result to GetModelView. GetModelView deep clones that PartyInfo and makes all display
 * edits on the clone: it syncs adjustment amounts, rounds them to two places, and drops offline
 * authorizations that have children but no capture. The injected cache manager is used only to
 * build a ScheduleManager for pickup orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.CacheManagement;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.Customer;
using Renrotec.ScheduleManagement;

namespace Renrotec.WebServices.ViewModelFormatter
{
    /// <summary>
    /// Builds PartyInfo view models from sessions and keeps the injected cache manager for schedule
    /// lookups.
    /// </summary>
    public class PartyInfoFormatter
    {
        /// <summary>
        /// Injected.
        /// </summary>
        private readonly ICacheManager _cacheManager;

        public PartyInfoFormatter(ICacheManager cacheManager)
        {
            _cacheManager = cacheManager;
        }

        /// <summary>
        /// Reads session.Order and session.MasterCheck without null checks, so the session must
        /// have both before this is called.
        /// </summary>
        public PartyInfo CreatePartyInfoFromUserSession(UserSession session)
        {
            var partyInfo = new PartyInfo
                {
                    SessionId = session.SessionId,
                };
                
            // When ObjUtils.IsEmpty reports the session LocationId as empty, PartyInfo keeps its
            // default LocationId.
            if(! ObjUtils.IsEmpty(session.LocationId)) partyInfo.LocationId = session.LocationId;
            partyInfo.SessionLocked  = session.Locked;
            partyInfo.ActiveOrder = session.Order;
            partyInfo.AgeVerified = session.AgeVerified;
            partyInfo.ActiveOrderTransactionType = session.Order.TransactionType;
            partyInfo.MasterCheck = session.MasterCheck;

            // sort the applied payments
            if (partyInfo.MasterCheck != null
                        && partyInfo.MasterCheck.AppliedPayments != null
                        && partyInfo.MasterCheck.AppliedPayments.Any())
            {
                // Sorts the master check's payments in place with Payment.DisplayOrderCompare.
                // PartyInfo.MasterCheck is the same object as session.MasterCheck.
                partyInfo.MasterCheck.AppliedPayments.Sort(Payment.DisplayOrderCompare);
            }

            partyInfo.Checks = new List<Check>();
            // Read-only checks come first and reference checks are appended after them, so the
            // list order is session checks then reference checks.
            partyInfo.Checks.AddRange(session.GetReadOnlyCheckList());
            if (session.ReferenceChecks != null)
            {
                partyInfo.Checks.AddRange(session.ReferenceChecks);
            }

            // sort the applied payments for check(s)
            if (partyInfo.Checks != null && partyInfo.Checks.Any())
            {
                foreach (var c in partyInfo.Checks)
                {
                    if (c.AppliedPayments != null && c.AppliedPayments.Any())
                    {
                        c.AppliedPayments.Sort(Payment.DisplayOrderCompare);
                    }
                }
            }

            partyInfo.PaymentVerified = session.PaymentVerified;
            partyInfo.PaymentCardPreAuthorized = session.PaymentCardPreAuthorized;
            partyInfo.PaymentCashPreAuthorized = session.PaymentCashPreAuthorized;

            partyInfo.NumberInParty = session.NumberInParty;
            partyInfo.PartyState = session.PartyState;

            partyInfo.ActiveOrderType = session.ActiveOrderType;
            partyInfo.ActiveDestinationType = session.ActiveDestinationType;

            // List.FindLast returns the last approved credit card authorization in list order, or
            // null if there is none.
            partyInfo.PreAuthorizedPayment = session.GetApprovedCreditCardAuthorizationList()
                    .FindLast(p => p.PaymentType == DAL.DTO.Payments.PaymentType.CreditCard && p.TransactionType == TransactionType.Authorization);

            partyInfo.PreAuthPaymentList = session.GetAuthorizationList();

            partyInfo.DepositVaultReferenceId = session.VaultReferenceId;
            partyInfo.DepositPaymentAmount = session.DepositPaymentTotal;
            // True only when a card on file exists and it has a non-empty PayerId.
            partyInfo.HasCreditCardOnFile = session.CardOnFile != null && !string.IsNullOrEmpty(session.CardOnFile.PayerId);

            partyInfo.Owners = session.Owners.ToList();
            partyInfo.SessionHandling = (int) session.SessionHandling;
            partyInfo.AssignedUsers = session.AssignedUsers;
            partyInfo.IsTraining = session.IsTraining;
            // The session counts as foreign when the current site differs from the site it started
            // on.
            partyInfo.IsForeignSession = session.SiteId != session.OriginatingSiteId;
            partyInfo.GuestIdentifier = session.GuestIdentifier;
            partyInfo.GuestPhoneNumber = session.GuestPhoneNumber;
            partyInfo.Memo = session.Memo;

            JobScheduleState jss;
            // Schedule state is looked up only for orders with a pickup time. Any other order
            // reports NotScheduled.
            if (session.MasterCheck.PickupTime.HasValue)
            {
                // A new ScheduleManager is built on each call, sharing the injected cache manager.
                var scheduleManager = new ScheduleManager(_cacheManager);
                jss = scheduleManager.GetScheduleState(partyInfo.SessionId);
                partyInfo.ScheduleState = Convert.ToInt32(jss);
            }
            else
            {
                jss = JobScheduleState.NotScheduled;
                partyInfo.ScheduleState = Convert.ToInt32(jss);
            }

            if (session.Customers.Count > 0)
            {
                foreach (var customer in session.Customers)
                {
                    // Relies on PartyInfo already holding a non-null Customers collection.
                    partyInfo.Customers.Add(customer);
                }

                if (session.CustomerId != Guid.Empty)
                {
                    partyInfo.CustomerId = session.CustomerId;
                }
                else if (session.Checks != null &&
                         session.Checks.Any() &&
                         session.Checks.Any(o => o.CustomerId != Guid.Empty))
                {
                    partyInfo.CustomerId = session.CustomerId;
                }
                else
                {
                    // if we don't have a valid CustomerId (Party set or primary cust level id set), then just set it to the first customer in the list.
                    partyInfo.CustomerId = session.CustomerId != Guid.Empty 
                                                ? session.CustomerId 
                                                : session.Customers.First().CustomerId;
                }
            }

            // The caller receives a deep clone, so the edits made in GetModelView do not reach the
            // objects shared with the session.
            var modelView = GetModelView(partyInfo);
           
            return modelView;
        }

        /// <summary>
        /// All edits below are made on copy, the result of ObjUtils.DeepClone, and never on source
        /// directly.
        /// </summary>
        private PartyInfo GetModelView(PartyInfo source)
        {
            // we don't want to update the client's party info
            var copy = ObjUtils.DeepClone(source);

            // If there isn't a check list create one
            if (copy.Checks == null)
                copy.Checks = new List<Check>();


            // If we have an order and order items
            //  zero out adjustment values that are on hold until the next adjustment gets applied.
            if (copy.ActiveOrder != null && copy.ActiveOrder.OrderItems != null)
            {
                // Update Adjustments
                foreach (OrderItem orderItem in copy.ActiveOrder.OrderItems)
                {
                    // Only adjustments on the active order are synced here. The rounding pass
                    // below covers every check's items instead.
                    if (orderItem.OrderItemAdjustments != null)
                    {
                        foreach (OrderAdjustment adjustment in orderItem.OrderItemAdjustments)
                        {
                            // Fixed-amount adjustments other than price overrides take their
                            // requested amount as the applied amount. For example, requested 5.00
                            // with applied 4.00 gives applied 5.00 and extended 5.00. Percentage
                            // adjustments and overrides keep their values.
                            if (adjustment.RequestedAdjustmentAmount != null
                                && !adjustment.IsPercentage
                                && adjustment.AdjustmentType != AdjustmentType.SaleItemPriceOverride)
                            {
                                adjustment.AppliedAdjustmentAmount = adjustment.RequestedAdjustmentAmount.Value;
                                adjustment.ExtendedAppliedAdjustmentAmount = adjustment.RequestedAdjustmentAmount.Value;
                            }
                        }
                    }
                }
            }
            
            // For each check/order item/adjustment, round the decimal values to 2 places to fix float point round off issues.
            foreach (var check in copy.Checks)
            {
                foreach (var orderItem in check.GetOrderItemList())
                {
                    // OrderItemAdjustments is not null-checked in this loop, unlike the loop
                    // above.
                    foreach (var adjustment in orderItem.OrderItemAdjustments)
                    {
                        // Math.Round with two places uses its default midpoint rounding to even,
                        // so 2.125 becomes 2.12 and 2.135 becomes 2.14.
                        adjustment.ExtendedAppliedAdjustmentAmount = Math.Round(adjustment.ExtendedAppliedAdjustmentAmount, 2);
                        adjustment.AppliedAdjustmentAmount = Math.Round(adjustment.AppliedAdjustmentAmount, 2);
                        if (adjustment.AdjustmentAmount.HasValue)
                        {
                            adjustment.AdjustmentAmount = Math.Round(adjustment.AdjustmentAmount.Value, 2);
                        }
                    }
                }

                // Ids are collected first and removed in a second loop, because removing from
                // AppliedPayments while the Where query is enumerating it would throw
                // InvalidOperationException.
                var processedOfflineAuthorizationIds = new List<Guid>();
                foreach (var offlinePayment in check.AppliedPayments.Where(o => o.Offline && o.TransactionType == TransactionType.Authorization))
                {
                    var authorizationForOfflineCapture = check.AppliedPayments.Where(p => p.ParentPaymentId == offlinePayment.PaymentId);

                    // An offline authorization is marked for removal when at least one payment
                    // names it as parent and none of those children is a capture. An authorization
                    // with no children is kept, and so is one with a capture child.
                    if (authorizationForOfflineCapture != null && authorizationForOfflineCapture.Count() > 0 && !authorizationForOfflineCapture.Any(o => o.TransactionType == TransactionType.Capture))
                        processedOfflineAuthorizationIds.Add(offlinePayment.PaymentId);
                }

                foreach (var processedOfflineAuthorization in processedOfflineAuthorizationIds)
                {
                    // First finds the authorization by its id. The id was taken from this same
                    // list, so a match exists.
                    check.AppliedPayments.Remove(check.AppliedPayments.First(o => o.PaymentId == processedOfflineAuthorization));
                }
            }

            return copy;
        }
    }
}
