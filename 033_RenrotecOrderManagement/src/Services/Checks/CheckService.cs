/*
 * Prepares web-ordering checks and their sessions for submission and dispatch. Incoming items are
 * mapped onto a check and given menu, category, day-part and area details. Adjustments, combos,
 * gratuities and payments are then applied, and subtotal, taxes and total are recomputed. Several
 * steps compare against the session's master check, which holds the last priced state: combo
 * repricing restores from it, prep times are copied from it, and SyncMasterCheck writes the check
 * back into it between releasing and re-taking stock. Other methods queue, park or schedule a
 * session by its pickup time, and build the list of undispatched checks for dispatch areas.
 */
using System;
using System.Collections.Generic;
using CyvoFen.OrderEntry.CalculationEngine;
using Renrotec.DAL.DTO;
using Renrotec.DAL.Configuration;
using Renrotec.TaxEngine.Management;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.DataCards.GiftCards;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.CacheManagement;
using Renrotec.OrderManagement.Handlers;
using System.Linq;
using Renrotec.DAL.DTO.Customer;
using Renrotec.MemberManagement;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.SessionManagement;
using Renrotec.DAL.DTO.Configuration.Programs;
using Renrotec.ScheduleManagement;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using AutoMapper;
using Combo = Renrotec.DAL.DTO.Combo;
using ConfigurationLocation = Renrotec.DAL.DTO.Configuration.Location;
using SystemSettings = Renrotec.Common.Utils.SystemSettings;
using OrderType = Renrotec.DAL.DTO.OrderType;
using CyvoFen.Framework.Core.Extensions;
using CyvoFen.Toolbox;
using Renrotec.AdminManagement;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.PaymentProcessor;
using Renrotec.AuditLogManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.KitchenEngine.KitchenManagement;
using Renrotec.TransactionManagement;

namespace Renrotec.OrderManagement.Services.Checks
{
    /// <summary>
    /// Keeps no per-check state of its own. Every method works on the check or session passed in,
    /// using the injected managers, the cache and the order-entry configuration.
    /// </summary>
    public class CheckService : Contracts.ICheckService
    {
        private readonly IAdjustmentManager _adjustmentManager;
        private readonly IOrderManager _orderManager;
        private readonly IGiftCardControllerFactory _giftCardControllerFactory;
        private readonly ITaxEngineManager _taxEngineManager;
        /// <summary>
        /// Source of adjustment reasons, gratuities, programs, the site's volume time and device
        /// id, and the default web-ordering area, menu and payment option.
        /// </summary>
        private readonly OrderEntryConfiguration _orderEntryConfiguration;
        private readonly ScheduleManager _scheduleManager;
        private readonly SystemSettings _systemSettings;
        private readonly ICustomerManager _customerManager;
        private readonly ISessionManager _sessionManager;
        private readonly ICacheManager _cacheManager;
        private readonly IComboManager _comboManager;
        /// <summary>
        /// Built once in the constructor and used for expected totals in UpdateCheckTotals and
        /// ValidatePaymentsNotApplied. UpdateCheckTotals passes a newly built handler to
        /// UpdateSubtotal instead of this one.
        /// </summary>
        private readonly CheckCalculationHandler _checkCalculationHandler;

        /// <summary>
        /// Each dependency goes through ThrowIfNull with its parameter name before it is stored.
        /// </summary>
        public CheckService(IAdjustmentManager adjustmentManager, IGiftCardControllerFactory giftCardControllerFactory, IOrderManager orderManager,  ITaxEngineManager taxEngineManager, OrderEntryConfiguration orderEntryConfiguration, ScheduleManager scheduleManager, SystemSettings systemSettings, ICustomerManager customerManager, ISessionManager sessionManager, ICacheManager cacheManager, IComboManager comboManager)
        {
            _adjustmentManager = adjustmentManager.ThrowIfNull("adjustmentManager");
            _orderManager = orderManager.ThrowIfNull("orderManager");
            _giftCardControllerFactory = giftCardControllerFactory.ThrowIfNull("giftCardControllerFactory");
            _taxEngineManager = taxEngineManager.ThrowIfNull("taxEngineManager");
            _orderEntryConfiguration = orderEntryConfiguration.ThrowIfNull("orderEntryConfiguration");
            _scheduleManager = scheduleManager.ThrowIfNull("scheduleManager");
            _systemSettings = systemSettings.ThrowIfNull("systemSettings");
            _customerManager = customerManager.ThrowIfNull("customerManager");
            _sessionManager = sessionManager.ThrowIfNull("sessionManager");
            _cacheManager = cacheManager.ThrowIfNull("cacheManager");
            _comboManager = comboManager.ThrowIfNull("comboManager");
            // Built from the constructor argument, which is the same object stored in
            // _orderEntryConfiguration.
            _checkCalculationHandler = new CheckCalculationHandler(orderEntryConfiguration);
        }

        /// <summary>
        /// Appends one mapped OrderItem per incoming item, with the mapper's cache disabled for
        /// each call. Existing items on the check are kept and are not de-duplicated by
        /// OrderItemId.
        /// </summary>
        public void AddItemsToCheck(WebOrderingCheck webOrderingCheck, DAL.DTO.Payments.Check check)
        {
            foreach (var webOrderingOrderItem in webOrderingCheck.OrderItems)
            {
                check.OrderItems.Add(Mapper.Map<OrderItem>(webOrderingOrderItem, c => c.DisableCache = true));
            }
        }

        /// <summary>
        /// Does nothing when the check has no items, so check-level adjustments on an empty check
        /// keep their old applied amounts.
        /// </summary>
        public void ApplyAdjustments(DAL.DTO.Payments.Check check)
        {
            if (check.OrderItems == null || !check.OrderItems.Any())
            {
                return;
            }

            // remove previous adjustments
            check.CheckAdjustments.ForEach(ca => check.OrderItems.ForEach(oi => oi.OrderItemAdjustments.RemoveAll(oia => oia.ParentAdjustmentId.Equals(ca.AdjustmentId))));
            
            // Item adjustments that an earlier run derived from a check adjustment were removed
            // just above. This avoids applying a check discount twice. The loop runs over an array
            // snapshot because UpdateOrderItems replaces list entries and the calculations change
            // item adjustment lists. Check-level adjustments come first, followed by the
            // item-level adjustments that remain.
            foreach (var adjustment in check.CheckAdjustments.Concat(check.OrderItems.SelectMany(oi => oi.OrderItemAdjustments)).ToArray())
            {
                // The configured reason, not the incoming request, decides the description,
                // percentage, taxable and memo settings copied onto the adjustment below.
                var adjustmentReason = _orderEntryConfiguration.Definitions.AdjustmentReasons[adjustment.AdjustmentReasonId];
                // A null CustomerId is treated as Guid.Empty, so a loyalty adjustment needs a
                // customer set on the check.
                if (adjustmentReason.IsProgramAdjustment && (check.CustomerId ?? Guid.Empty) == Guid.Empty)
                {
                    throw new InvalidOperationException(Common.Exceptions.Resources.CommonResource.webordering_invalid_loyalty_adjustment);
                }
                adjustment.CheckId = check.CheckId;
                adjustment.AdjustmentReasonDescription = adjustmentReason.Description;
                adjustment.IsPercentage = adjustmentReason.IsPercentage;
                adjustment.IsTaxable = adjustmentReason.IsTaxable;
                adjustment.MemoType = adjustmentReason.MemoType;

	            // The requested amount is kept only when the reason allows a user-defined amount
	            // and an amount was sent. For example, with a default of 5: a request of 3 stays 3
	            // if allowed, a request with no amount becomes 5, and any request becomes 5 if
	            // user amounts are not allowed.
	            if (!adjustmentReason.AllowUserDefinableAmount || !adjustment.AdjustmentAmount.HasValue)
                {
                    adjustment.AdjustmentAmount = adjustmentReason.DefaultAmount;
                }

                // A null OrderItemId marks a check-level adjustment, which is spread over the
                // eligible items. Otherwise the adjustment is recalculated for its one item.
                // Either way, the returned items are written back by id.
                var updatedOrderItems =  adjustment.OrderItemId == null ? ApplyCheckAdjustment(check, adjustment, adjustmentReason) : ApplyOrderItemAdjustment(check, adjustment);
                UpdateOrderItems(check, updatedOrderItems);
            }

            // Runs after all adjustments are applied, so the check-level totals reflect the final
            // item adjustments.
            UpdateCheckAdjustments(check);
        }

        /// <summary>
        /// Does nothing when the check has no items. Each combo parent is handled in turn. Its
        /// children are the items whose ParentOrderItemId equals the parent's OrderItemId.
        /// </summary>
        public void ApplyCombos(UserSession userSession, DAL.DTO.Payments.Check check)
        {
            if (check.OrderItems == null || !check.OrderItems.Any())
            {
                return;
            }
            
            foreach (var comboOrderItem in check.OrderItems.Where(x => x.MenuItemType == MenuItemType.Combo).ToList())
            {
                // Single requires exactly one cached combo for the parent's menu item. None or
                // several throws.
                var combo = _cacheManager.Combos.Single(c => c.MenuItem.MenuItemId.Equals(comboOrderItem.MenuItemId));
                var comboItems = check.OrderItems.Where(oi => oi.ParentOrderItemId.Equals(comboOrderItem.OrderItemId)).ToList();
            
                // A master check that holds this combo means it has been priced before. Prices and
                // combo discounts are restored from it first, so that zeroing or discounting is
                // not applied a second time.
                if (userSession.MasterCheck.OrderItems.Any(oi => oi.OrderItemId.Equals(comboOrderItem.OrderItemId)))
                {
                    ResetComboAdjustments(userSession, combo, comboOrderItem, comboItems);
                    ResetComboItemPrice(userSession, comboOrderItem, comboItems);
                }

                // Upcharges are taken from the children before their prices are changed below.
                var defaultComboAmount = combo.AdjustmentReason.DefaultAmount;
                var upcharges = _comboManager.GetUpcharges(combo, comboItems);
                // BasePrice records each child's price at this point. ResetComboItemPrice reads it
                // back from the master check on a later pass to undo the zeroing.
                comboItems.ForEach(oi => { oi.BasePrice = oi.Price; oi.IsChildItem = true; });
            
                // Either the combo becomes discount adjustments on the items, or the children are
                // zeroed and the combo's price is set on the parent.
                if (combo.ApplyAsMenuItemDiscounts)
                {
                    _comboManager.ApplyComboAdjustmentAsDiscounts(check, Guid.Empty, combo, Guid.Empty, comboOrderItem, comboItems, upcharges);
                }
                else
                {
                    // Each child's price is moved to OrderedPrice and Price becomes zero. The
                    // combo manager call that matches ComboType then prices the parent. A type
                    // other than Discount or Prevailing leaves the parent unchanged here.
                    comboItems.ForEach(oi => { oi.OrderedPrice = oi.Price; oi.Price = decimal.Zero; });
                
                    if (combo.ComboType == ComboType.Discount)
                    {
                        _comboManager.ApplyComboDiscountedPrice(comboOrderItem, combo, defaultComboAmount, upcharges, comboItems);
                    }
                    if (combo.ComboType == ComboType.Prevailing)
                    {
                        _comboManager.ApplyComboPrevailingPrice(comboOrderItem, defaultComboAmount, upcharges);
                    }
                }
            }
        }

        /// <summary>
        /// Only acts for combos applied as item discounts. The master copy of the parent must hold
        /// exactly one adjustment with this ComboId, or Single throws.
        /// </summary>
        private void ResetComboAdjustments(UserSession userSession, Combo combo, OrderItem comboOrderItem, List<OrderItem> comboItems)
        {
            // Get combo's original order item
            var originalComboOrderItem = userSession.MasterCheck.OrderItems.Where(oi => oi.OrderItemId.Equals(comboOrderItem.OrderItemId)).Single();
            
            // Apply combo order item
            if (combo.ApplyAsMenuItemDiscounts)
            {
                var comboAdjustmentId = originalComboOrderItem.OrderItemAdjustments.Where(a => a.ComboId.Equals(combo.ComboId)).Single().AdjustmentId;
                RemoveComboAdjustments(comboOrderItem, comboItems, comboAdjustmentId);
            }
        }

        /// <summary>
        /// Children's adjustments are matched by ParentAdjustmentId and the parent's own adjustment
        /// by AdjustmentId. The combo discount can then be regenerated without duplicates.
        /// </summary>
        private void RemoveComboAdjustments(OrderItem comboOrderItem, List<OrderItem> comboItems, Guid parentAdjustmentId)
        {
            comboItems.ForEach(x => x.OrderItemAdjustments.RemoveAll(oia => oia.ParentAdjustmentId.Equals(parentAdjustmentId)));
            comboOrderItem.OrderItemAdjustments.RemoveAll(oia => oia.AdjustmentId.Equals(parentAdjustmentId));
        }

        /// <summary>
        /// Each current child must appear exactly once among the master's children for this parent,
        /// or Single throws. For example, a child first priced 4.50 gets BasePrice 4.50 and Price
        /// 0. On the next pass its Price is restored to 4.50 before being zeroed again.
        /// </summary>
        private void ResetComboItemPrice(UserSession userSession, OrderItem comboOrderItem, List<OrderItem> comboItems)
        {
            var masterComboItems = userSession.MasterCheck.OrderItems.Where(oi => oi.ParentOrderItemId.Equals(comboOrderItem.OrderItemId)).ToList();
            comboItems.ForEach(c => SetPrice(c, masterComboItems.Single(m => m.OrderItemId.Equals(c.OrderItemId))));
        }

        private void SetPrice(OrderItem comboItem, OrderItem masterComboItem)
        {
            comboItem.Price = masterComboItem.BasePrice;
        }

        /// <summary>
        /// A null gratuity list is treated as empty.
        /// </summary>
        public void ApplyGratuities(DAL.DTO.Payments.Check check)
        {
            foreach(var checkGratuity in check.CheckGratuities ?? new List<CheckGratuity>())
            {
                checkGratuity.GratuityId.ThrowIfNull("checkGratuity");

                // The configured gratuity overwrites the name and decides the amount rules below.
                var gratuity = _orderEntryConfiguration.Definitions.Gratuities[checkGratuity.GratuityId];
                checkGratuity.Name = gratuity.Name;
                // A fixed gratuity always takes the configured amount. A user-definable one keeps
                // the sent amount unless it is zero, in which case it also falls back to the
                // configured amount.
                if(!gratuity.AllowUserDefinableAmount)
                {
                    checkGratuity.ApplyAmount = gratuity.Amount;
                }
                if (gratuity.AllowUserDefinableAmount && checkGratuity.ApplyAmount == decimal.Zero)
                {
                    checkGratuity.ApplyAmount = gratuity.Amount;
                }
                // Percentage values of 1 and above are taken as whole percents and scaled to a
                // fraction. For example, 15 becomes 0.15 and 1 becomes 0.01, while 0.15 stays as
                // it is.
                if(gratuity.IsPercentage && checkGratuity.ApplyAmount >= decimal.One)
                {
                    checkGratuity.ApplyAmount = checkGratuity.ApplyAmount / 100;
                }
                // Taxable only when the gratuity has at least one tax, so null or empty Taxes
                // gives IsTaxable false and TaxExempt true.
                checkGratuity.IsTaxable = gratuity.Taxes?.Any() == true;
                checkGratuity.TaxExempt = !(checkGratuity.IsTaxable);
            }
        }

        /// <summary>
        /// Adjustments from all items are snapshotted first, because the redemption calculation
        /// removes and re-adds each adjustment on its item while the loop runs.
        /// </summary>
        public void RedeemProgramAdjustmentByCustomerId(UserSession userSession, DAL.DTO.Payments.Check check)
        {
            var adjustments = check.OrderItems?.SelectMany(oi => oi.OrderItemAdjustments).ToArray() ?? new OrderAdjustment[0];
            
            foreach (var adjustment in adjustments)
            {
                adjustment.OrderItemId.ThrowIfNull("adjustment");

                var adjustmentReason = _orderEntryConfiguration.Definitions.AdjustmentReasons[adjustment.AdjustmentReasonId];
                // Only adjustments whose reason is a program adjustment are redeemed. All others
                // are skipped.
                if(!adjustmentReason.IsProgramAdjustment) continue;


                // A check without a customer redeems with Guid.Empty as the customer.
                var customerId = check.CustomerId ?? Guid.Empty;

                // The program is the first one configured with the same adjustment reason.
                var program = _orderEntryConfiguration.Definitions.Programs.Values.FirstOrDefault(p => p.AdjustmentReasonId == adjustment.AdjustmentReasonId);

                // Single requires the adjustment's item to be on the check exactly once.
                var orderItem = check.OrderItems.Single(oi => oi.OrderItemId == adjustment.OrderItemId.Value);
                var orderItemProgramRedemptionAmount = CalculateOrderItemProgramRedemptionAmount(program.ValueType, adjustment, orderItem, check);

                // Each redemption gets a new id. The site DeviceId and check.CheckNumber are read
                // with .Value, so both must be set. The check's current SubTotal is passed with
                // the per-item amount.
                _orderManager.RedeemProgramAdjustment(Guid.NewGuid(), _orderEntryConfiguration.Site.DeviceId.Value, check.CheckNumber.Value, Guid.Empty,
                        program.ProgramId, program.ValueType, customerId, userSession, adjustment, orderItemProgramRedemptionAmount, check.SubTotal);
            }
        }

        /// <summary>
        /// Copies the guest name and customer id onto the session. A null customer id becomes
        /// Guid.Empty, and the lookup is skipped.
        /// </summary>
        public void AttachCustomerToCheck(UserSession userSession, DAL.DTO.Payments.Check check)
        {
            userSession.GuestIdentifier = check.GuestName;
            userSession.CustomerId = check.CustomerId ?? Guid.Empty;

            if (userSession.CustomerId != Guid.Empty)
            {
                var customer = _customerManager.GetCustomerByCustomerId(userSession.CustomerId, Guid.Empty);

                // A customer id that does not resolve to a customer stops here through
                // ThrowIfNull.
                customer.ThrowIfNull("customer");

                // Adds the customer only when no session customer has the same id, so repeated
                // calls do not duplicate it.
                if(!userSession.Customers.Exists(c => c.CustomerId == customer.CustomerId))
                {
                    userSession.Customers.Add(customer);
                }
            }
        }

        /// <summary>
        /// Rewards accrue only for a customer already in the session's list, such as one added by
        /// AttachCustomerToCheck, and only when the unpaid balance including authorizations is
        /// exactly zero.
        /// </summary>
        public void AccrueRewards(UserSession userSession, DAL.DTO.Payments.Check check)
        {
            var customer = userSession.Customers.FirstOrDefault(c => c.CustomerId == check.CustomerId);

            if (customer == null || check.UnpaidBalanceIncludeAuthorizations() != decimal.Zero)
            {
                return;
            }

            var location = _cacheManager.Locations.FirstOrDefault(l => l.LocationId == userSession.LocationId);

            // The location's TableNumber is passed as the address id. An empty string is passed
            // when the session's location is not in the cache.
            var addressID = location?.TableNumber ?? string.Empty;
            _customerManager.AccrueRewardsForCustomerId(customer, check, userSession.LocationId, addressID, 0);

            // The session is saved after accrual so the updated customer state persists with it.
            _sessionManager.UpdateSession(userSession.DeviceId, userSession);
        }

        /// <summary>
        /// Payments are processed in a fixed order and totals are recalculated last. A gift-card
        /// failure throws after credit cards and any earlier gift cards have already been updated,
        /// and totals are then not recalculated.
        /// </summary>
        public void ApplyPayments(DAL.DTO.Payments.Check check, Guid deviceId)
        {
            var defaultPaymentOptionId = _orderEntryConfiguration.GetDefaultWebOrderingPaymentOption();

            ApplyCreditCardPayments(check, defaultPaymentOptionId);
            ApplyGiftCardPayments(check, deviceId);
            ApplyAlternatePayments(check, defaultPaymentOptionId);
            UpdateCheckTotals(check);
        }

        /// <summary>
        /// Current time is truncated to the minute. VolumeTime is the gap in minutes between
        /// kitchen submit and pickup. With a volume of 20 at 12:00: no times gives submit 12:00 and
        /// pickup 12:20. Submit 11:30 alone gives pickup 11:50, which is raised to 12:00. Pickup
        /// 12:10 alone gives submit 11:50, which is raised to 12:00.
        /// </summary>
        public void CalculateSubmitTimes(WebOrderingCheck check)
        {
            var businessDateNow = new DateTime(DateTime.Now.Year ,DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);

            if (!check.PickupTime.HasValue && !check.SubmitToKitchenTime.HasValue)
            {
                check.SubmitToKitchenTime = businessDateNow;
                check.PickupTime = check.SubmitToKitchenTime.Value.AddMinutes(_orderEntryConfiguration.Site.VolumeTime);
                return;
            }
            else if (!check.PickupTime.HasValue && check.SubmitToKitchenTime.HasValue)
            {
                var date = check.SubmitToKitchenTime.Value.AddMinutes(_orderEntryConfiguration.Site.VolumeTime);
                check.PickupTime = date < businessDateNow ? businessDateNow : date;
                return;
            }
            else if (check.PickupTime.HasValue && !check.SubmitToKitchenTime.HasValue)
            {
                var date =  check.PickupTime.Value.AddMinutes(_orderEntryConfiguration.Site.VolumeTime*-1);
                check.SubmitToKitchenTime = date < businessDateNow ? businessDateNow : date;
                return;
            }

            // make sure neither time lies in the past
            if (check.SubmitToKitchenTime.Value.CompareTo(businessDateNow) < 0)
            {
                check.SubmitToKitchenTime = businessDateNow;
            }
            
            if (check.PickupTime.Value.CompareTo(businessDateNow) < 0)
            {
                check.PickupTime = businessDateNow;
            }
        }

        /// <summary>
        /// Only runs when at least one time was sent, so the both-missing branch of
        /// CalculateSubmitTimes is never reached from here. The request object is changed in place
        /// before its times are copied onto the check.
        /// </summary>
        public void UpdateCheckSubmitTimes(WebOrderingCheck webOrderingCheck, DAL.DTO.Payments.Check check)
        {
            if (webOrderingCheck.PickupTime.HasValue || webOrderingCheck.SubmitToKitchenTime.HasValue)
            {
               CalculateSubmitTimes(webOrderingCheck);

               check.PickupTime = webOrderingCheck.PickupTime;
               check.SubmitToKitchenTime = webOrderingCheck.SubmitToKitchenTime;
            }
        }

        /// <summary>
        /// Nothing changes when the check has no items, so earlier totals remain.
        /// </summary>
        public void UpdateCheckTotals(DAL.DTO.Payments.Check check)
        {
            if (check.OrderItems != null && check.OrderItems.Any())
            {
                // Calculate Subtotal
                check.UpdateSubtotal(new CheckCalculationHandler(_orderEntryConfiguration));

                // Calculate Taxes
                foreach (var orderItem in check.OrderItems)
                {
                    _taxEngineManager.ApplyEligibleTaxes(_orderEntryConfiguration, orderItem, check, Guid.Empty);
                }
                
                // Gratuities are taxed after the items, and a null gratuity list is treated as
                // empty.
                foreach (var gratuity in check.CheckGratuities ?? new List<CheckGratuity>())
                {
                    _taxEngineManager.ApplyEligibleTaxes(gratuity, check, Guid.Empty);
                }
                
                _taxEngineManager.RecalculateTaxAmount(check, Guid.Empty);
                _taxEngineManager.RecalculateTaxAmount(check, Guid.Empty, ApplicationSettings.SiteServerId, Guid.Empty, false);
                // TaxTotal is read from TaxOwed only after both recalculations have run.
                check.TaxTotal = check.TaxOwed;

                // Calculate Totals
                check.Total = check.GetExpectedCheckTotal(_checkCalculationHandler);
            }
        }

        /// <summary>
        /// Copies the sent for prep times of the order items from the session's master check
        /// </summary>
        /// <param name="check"></param>
        public void UpdateOrderItemSentForPrepOn(DAL.DTO.Payments.Check check)
        {
            // A null check number is looked up as 0. Each item on the check is expected to exist
            // in the session's master check with the same OrderItemId.
            var userSession = _sessionManager.GetAndValidateCheckSession(check.CheckNumber ?? 0);

            foreach (var orderItem in check.OrderItems ?? new List<OrderItem>())
            {
                orderItem.SentForPrepOn =
                    userSession.MasterCheck.OrderItems.FirstOrDefault(x => x.OrderItemId.Equals(orderItem.OrderItemId))
                        .SentForPrepOn;
            }
        }
        /// <summary>
        /// Fills item details that web orders may leave empty, using the check, the configuration
        /// and the cache.
        /// </summary>
        public void UpdateOrderItemInfo(DAL.DTO.Payments.Check check)
        {
            foreach (var orderItem in check.OrderItems ?? new List<OrderItem>())
            {
                orderItem.DisplayName =  _orderManager.FixMenuItemDisplayName(orderItem.MenuItemId, orderItem.DisplayName);
                orderItem.OrderType = check.OrderType;

                if (orderItem.MenuId == Guid.Empty)
                {
                    // MenuId is defaulted before the category search below, because that search
                    // matches categories on the item's menu.
                    orderItem.MenuId = GetWebOrderingMenuId();
                }

                if (orderItem.OriginalMenuItemId == null)
                {
                    orderItem.OriginalMenuItemId = orderItem.MenuItemId;
                }
                if (orderItem.MenuItemCategoryId == Guid.Empty)
                {
                    var menuItemCategoryId = Guid.Empty;

                    // Takes the first category link for this menu item whose category belongs to
                    // the item's menu. A link with a null category id becomes Guid.Empty, and the
                    // search continues.
                    foreach (var menuItemCategoryItem in _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryItems.Where(o => o.MenuItemId == orderItem.MenuItemId))
                    {
                        if (_cacheManager.CALSAVOJson.CacheData.MenuMenuCategories.Any(mmc => mmc.MenuItemCategoryId == menuItemCategoryItem.MenuItemCategoryId && mmc.MenuId == orderItem.MenuId))
                        {
                            menuItemCategoryId = menuItemCategoryItem.MenuItemCategoryId ?? Guid.Empty;

                            if (menuItemCategoryId != Guid.Empty) break;
                        }
                    }

                    // The item keeps an empty category when no link matches.
                    if (menuItemCategoryId != Guid.Empty)
                    {
                        orderItem.MenuItemCategoryId = menuItemCategoryId;
                    }
                }

                var menuItem = _cacheManager.MenuItems.Where(o => o.MenuItemId == orderItem.MenuItemId).FirstOrDefault();
                if (menuItem != null)
                {
                    orderItem.MenuItemType = menuItem.Type;

                    // Placement count collapses to 2 when the menu item allows more than one
                    // placement, and to 0 otherwise. Items not found in the cache keep their
                    // existing type and placements.
                    if (menuItem.NumberOfPlacements > 1)
                    {
                        orderItem.NumberOfPlacements = 2;
                    }
                    else
                    {
                        orderItem.NumberOfPlacements = 0;
                    }
                }


                // A day part is looked up only when SubmitToKitchenTime is already set on the
                // check. An empty result leaves the item's DayPartId unchanged.
                var applicableDayPartId = check.SubmitToKitchenTime.HasValue
                                              ? _sessionManager.GetApplicableDayPartId(check.SubmitToKitchenTime.Value,
                                                                                       orderItem.MenuId,
                                                                                       orderItem.AreaId)
                                              : Guid.Empty;
                if (applicableDayPartId != Guid.Empty)
                {
                    orderItem.DayPartId = applicableDayPartId;
                }
            }
        }

        /// <summary>
        /// Stamps each applied payment with the check, session and device. A null check number is
        /// written as 0, and AppliedPayments must not be null.
        /// </summary>
        public void UpdatePaymentInfo(DAL.DTO.Payments.Check check, Guid sessionId, Guid deviceId)
        {
            foreach (var payment in check.AppliedPayments)
            {
                payment.CheckId = check.CheckId;
                payment.SessionId = sessionId;
                payment.DeviceId = deviceId;
                payment.CheckNumber = check.CheckNumber ?? 0;
            }
        }

        /// <summary>
        /// Counts only payments of transaction types None, GiftCard and PetitePayment. For example,
        /// a total of 30 with 10 and 15 applied returns 5, an exact match returns 0, and 35 applied
        /// throws an overpayment error.
        /// </summary>
        public decimal ValidatePaymentsNotApplied(DAL.DTO.Payments.Check check)
        {
            var totalCashPayments = GetTransactionTypeSum(check, TransactionType.None);
            var totalGiftCardPayments = GetTransactionTypeSum(check, TransactionType.GiftCard);
            var totalLookOutPayments = GetTransactionTypeSum(check, TransactionType.PetitePayment);
            var totalPayments = totalCashPayments + totalGiftCardPayments + totalLookOutPayments;

            var remainingBalance = check.GetExpectedCheckTotal(_checkCalculationHandler) - totalPayments;

            if (remainingBalance < decimal.Zero)
            {
                throw new InvalidOperationException(Common.Exceptions.Resources.CommonResource.webordering_check_over_payment);
            }

            return remainingBalance;
        }

        /// <summary>
        /// An empty area id falls back to the default web-ordering area. An explicit location id is
        /// looked up in the cache. Otherwise the first free active location in the area is used.
        /// The chosen location must exist, because its LocationId is read directly.
        /// </summary>
        public void UpdateLoctionByArea(DAL.DTO.Payments.Check check, UserSession userSession, Guid areaId, Guid locationId)
        {
            if (areaId == Guid.Empty)
            {
                areaId = GetDefaultWebOrderingAreaId();
            }

            var location = new ConfigurationLocation();
            if (locationId != Guid.Empty)
            {
                location = _cacheManager.Locations.SingleOrDefault(l => l.LocationId == locationId);
            }
            else
            {
                location = GetUnassignedLocationByAreaId(areaId);
            }

            check.SourceLocationId = location.LocationId;
            userSession.LocationId = check.SourceLocationId;

            // Every item on the check is moved to the resolved area, which must be non-null here.
            foreach (var orderItem in check.OrderItems)
            {
                orderItem.AreaId = areaId;
            }
        }

        public Guid GetDefaultWebOrderingAreaId()
        {
            return _orderEntryConfiguration.GetDefaultWebOrderingAreaId();
        }

        public Guid GetWebOrderingMenuId()
        {
            return _orderEntryConfiguration.GetWebOrderingMenuId();
        }

        /// <summary>
        /// Value is in minutes, as CalculateSubmitTimes adds it with AddMinutes.
        /// </summary>
        public int GetSiteVolumeTime()
        {
            return _orderEntryConfiguration.Site.VolumeTime;
        }

        /// <summary>
        /// Returns zero when no payment has the given type.
        /// </summary>
        private decimal GetTransactionTypeSum(DAL.DTO.Payments.Check check, TransactionType transactionType)
        {
            return check.AppliedPayments.Where(payment => payment.TransactionType == transactionType).Sum(payment => payment.Amount);
        }

        /// <summary>
        /// Update Credit Card payments
        /// </summary>
        /// <param name="check"></param>
        /// <param name="defaultPaymentOptionId"></param>
        private void ApplyCreditCardPayments(DAL.DTO.Payments.Check check, Guid defaultPaymentOptionId)
        {
            // Marks each credit-card payment pre-authorized and authorized. No card processing
            // call is made here.
            foreach (var payment in (check.AppliedPayments?.Where(payment => payment.PaymentType == PaymentType.CreditCard)).ToArray())
            {
                payment.PaymentStatus = AuthorizationStatus.PreAuth;
                payment.TransactionStatus = TransactionState.Authorized;
            }
        }

        /// <summary>
        /// Update Gift Card payments
        /// </summary>
        /// <param name="check"></param>
        /// <param name="deviceId"></param>
        private void ApplyGiftCardPayments(DAL.DTO.Payments.Check check, Guid deviceId)
        {
            foreach (var payment in (check.AppliedPayments?.Where(payment => payment.PaymentType == PaymentType.GiftCard)).ToArray())
            {
                // Payments already Verified are skipped, so a repeated call does not redeem the
                // same card again.
                if (payment.TransactionStatus.Equals(TransactionState.Verified))
                {
                    continue;
                }

                var giftCard = new GiftCard
                {
                    CardNumber = payment.CardDetails.CardNumber
                };

                //get the UNIQUE EGiftController that has a prefix valid for the bin we are using.
                var giftCardController = _giftCardControllerFactory.GetControllerForBinRange(deviceId, payment.CardDetails.CardNumber).Unwrap(errorMessage => { throw new InvalidOperationException(errorMessage); });

                var transaction = giftCardController.Redeem(payment, giftCard);

                // A missing or unsuccessful redemption throws, and the payment's fields are left
                // unchanged.
                if (transaction == null || !transaction.Succeeded)
                {
                    throw new InvalidOperationException(Common.Exceptions.Resources.CommonResource.webordering_gift_card_processing_error);
                }
                payment.ApprovalCode = transaction.AuthorizationCode;
                payment.PaymentStatus = AuthorizationStatus.PreAuth;
                payment.ReferenceCode = transaction.ReferenceCode;
                // The processor's transaction status is mapped to the check's TransactionState by
                // the mapper.
                payment.TransactionStatus = Mapper.Map<TransactionState>(transaction.TransactionStatus);
            }
        }

        /// <summary>
        /// Update Alternate payments
        /// </summary>
        /// <param name="check"></param>
        /// <param name="defaultPaymentOptionId"></param>
        private void ApplyAlternatePayments(DAL.DTO.Payments.Check check, Guid defaultPaymentOptionId)
        {
            // Alternate payments without a payment option get the site's default web-ordering
            // option before being marked authorized.
            foreach (var payment in (check.AppliedPayments?.Where(payment => payment.PaymentType == PaymentType.Alternate)).ToArray())
            {
                if (payment.PaymentOptionId == Guid.Empty)
                {
                    payment.PaymentOptionId = defaultPaymentOptionId;
                }

                payment.PaymentStatus = AuthorizationStatus.PreAuth;
                payment.TransactionStatus = TransactionState.Authorized;
            }
        }

        /// <summary>
        /// Replaces items in place by OrderItemId, so list positions are kept. Adjusted items not
        /// on the check are ignored, and a null list does nothing.
        /// </summary>
        private void UpdateOrderItems(DAL.DTO.Payments.Check check, List<OrderItem> adjustedOrderItems)
        {
            foreach (var adjustedOrderItem in (adjustedOrderItems ?? new List<OrderItem>()))
            {
                var index = check.OrderItems.FindIndex(oi => oi.OrderItemId == adjustedOrderItem.OrderItemId);
                if (index != -1)
                {
                    check.OrderItems[index] = adjustedOrderItem;
                }
            }
        }

        /// <summary>
        /// Rolls item amounts up into each check adjustment. Items are matched by
        /// AdjustmentReasonId, not ParentAdjustmentId, so every item adjustment with the same
        /// reason counts. A check with no items gets zero.
        /// </summary>
        private void UpdateCheckAdjustments(DAL.DTO.Payments.Check check)
        {
            foreach (var adjustment in check.CheckAdjustments ?? new List<OrderAdjustment>())
            {
                var allItemAdjustments =
                    ((check.OrderItems?.SelectMany(oi => oi.OrderItemAdjustments))
                        ?.Where(oia => oia.AdjustmentReasonId == adjustment.AdjustmentReasonId)).ToArray();
                adjustment.ExtendedAppliedAdjustmentAmount = allItemAdjustments?.Sum(oia => oia.ExtendedAppliedAdjustmentAmount) ?? decimal.Zero;
                adjustment.AppliedAdjustmentAmount = allItemAdjustments?.Sum(oia => oia.AppliedAdjustmentAmount) ?? decimal.Zero;
            }
        }

        private decimal CalculateOrderItemProgramRedemptionAmount(ProgramValueType valueType, OrderAdjustment adjustment, OrderItem orderItem, DAL.DTO.Payments.Check check)
        {
            // The adjustment is taken off the item so the amount is calculated without it. The
            // finally block adds it back even when the calculation throws. It is re-added once at
            // the end of the list, even if several copies were removed.
            orderItem.OrderItemAdjustments.RemoveAll(oi => oi.AdjustmentId == adjustment.AdjustmentId);
            try
            {
                return _orderManager.CalculateOrderItemProgramRedemptionAmount(valueType, adjustment, orderItem, check);
            }
            finally
            {
                orderItem.OrderItemAdjustments.Add(adjustment);
            }
        }

        /// <summary>
        /// Picks the first active location in the area that no busy session is using. A session
        /// counts as busy when it has order items, checks or a party size above zero. Returns null
        /// when every location is taken or the area has none.
        /// </summary>
        public ConfigurationLocation GetUnassignedLocationByAreaId(Guid areaId)
        {
            var locations = _cacheManager.Locations.Where(l => l.AreaId == areaId).Where(l => l.IsActive);

            locations.ThrowIfNull(Common.Exceptions.Resources.CommonResource.webordering_no_locations_available_for_area);

            var devicedCarts = _sessionManager.GetUserSessions().Where(userSession => { return userSession.Order.OrderItems.Count > 0 || userSession.Checks.Count > 0 || userSession.NumberInParty > 0; }).ToList();

            if (devicedCarts.Count > 0)
            {
                return locations.Where(l => !devicedCarts.Exists(us => us.LocationId == l.LocationId)).FirstOrDefault();
            }
            else
            {
                return locations.FirstOrDefault();
            }
        }

        public void SyncMasterCheck(UserSession userSession, DAL.DTO.Payments.Check check)
        {
            // Stock for the master's current items is released first and re-taken after the
            // update, so only the net item change affects stock levels.
            _sessionManager.IncreaseStockLevels(userSession.MasterCheck.OrderItems);

            // PickupTime must have a value. The business date is the configured business date for
            // the pickup time, set to midnight, and the order type is forced to ToGo.
            check.BusinessDate = ApplicationSettings.GetConfiguredBusinessDate(check.PickupTime.Value).AtMidnight().ToDateTimeLocal();
            check.OrderType = OrderType.ToGo;

            Mapper.Map(check, userSession.MasterCheck, c => c.DisableCache = true);

            // Items already on the master are removed and re-added by OrderItemId, so replaced
            // items move to the end of the master's list.
            foreach (var orderItem in check.OrderItems)
            {
                if (userSession.MasterCheck.OrderItems.Any(o => o.OrderItemId == orderItem.OrderItemId))
                {
                    userSession.MasterCheck.OrderItems.Remove(userSession.MasterCheck.OrderItems.First(o => o.OrderItemId == orderItem.OrderItemId));
                }
                userSession.MasterCheck.OrderItems.Add(orderItem);
             }

            _sessionManager.UpdateSession(userSession.DeviceId, userSession);

            _sessionManager.DecreaseStockLevels(userSession.MasterCheck.OrderItems);
        }

        /// <summary>
        /// The queue threshold is the configured business start for the current minute, plus one
        /// day. Pickups at or after it are queued. Earlier pickups, or a missing pickup, are parked
        /// and scheduled.
        /// </summary>
        public void UpdateScheduler(UserSession userSession)
        {
            //set thresholds
            var eodThreshold = ApplicationSettings.GetConfiguredBusinessStartDateTimeLegacy(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0));
            var queueThreshold = eodThreshold.AddDays(1);

            //figure out if the order is scheduled to go in for the next day
            if (userSession.MasterCheck.PickupTime.HasValue && userSession.MasterCheck.PickupTime.Value.CompareTo(queueThreshold) >= 0)
            {
                //if so, mark the order as queued, and change the mobile order status of the session
                var clonedSession = _orderManager.ProcessScheduledSession(ref userSession, userSession.DeviceId, true);
                _sessionManager.DetachDevice(userSession.DeviceId);
                _sessionManager.UpdateSession(userSession.DeviceId, userSession);
                _sessionManager.Close(clonedSession.SessionId, clonedSession.DeviceId, false);

            }
            else
            {
                //if it's not in for next day, change the mobile order status of the session, park it
                //- and schedule the time it goes to the kitchen
                var scheduledCheck = _orderManager.ProcessScheduledSession(ref userSession, userSession.DeviceId, false);

                // SubmitToKitchenTime must have a value for the scheduling call at the end of this
                // branch.
                _sessionManager.Close(scheduledCheck.SessionId, scheduledCheck.DeviceId, false);
                _sessionManager.DetachDevice(userSession.DeviceId);
                _sessionManager.UpdateSession(userSession.DeviceId, userSession);

                _orderManager.ParkSession(userSession.SessionId, true);
                _scheduleManager.SetScheduledOrderTimeBySessionId(
                        userSession.SessionId, userSession.DeviceId, userSession.LocationId, userSession.MasterCheck.SubmitToKitchenTime.Value);
            }
        }

        /// <summary>
        /// Uses the same threshold as UpdateScheduler but handles only the queued case. Pickups
        /// before the threshold, or no pickup, leave the session unchanged.
        /// </summary>
        public void UpdateVault(UserSession userSession)
        {
            //set thresholds
            var eodThreshold = ApplicationSettings.GetConfiguredBusinessStartDateTimeLegacy(new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0));
            var queueThreshold = eodThreshold.AddDays(1);

            //figure out if the order is scheduled to go in for the next day
            if (userSession.MasterCheck.PickupTime.HasValue && userSession.MasterCheck.PickupTime.Value.CompareTo(queueThreshold) >= 0)
            {
                //if so, mark the order as queued, and change the mobile order status of the session
                var clonedSession = _orderManager.ProcessScheduledSession(ref userSession, userSession.DeviceId, true);
                _sessionManager.DetachDevice(userSession.DeviceId);
                _sessionManager.UpdateSession(userSession.DeviceId, userSession);
                _sessionManager.Close(clonedSession.SessionId, clonedSession.DeviceId, false);

            }
        }

        /// <summary>
        /// Subtotals are refreshed on the eligible items before the check adjustment is spread over
        /// them.
        /// </summary>
        private List<OrderItem> ApplyCheckAdjustment(DAL.DTO.Payments.Check check, OrderAdjustment adjustment, AdjustmentReason adjustmentReason)
        {
            var applicableOrderItems = _adjustmentManager.GetAdjustmentEligibleItemsOnly(check.OrderItems, adjustmentReason);
            applicableOrderItems.ToList().UpdateSubtotal();

            var adjustedOrderItems = _adjustmentManager.CalculateCheckAdjustments(check, applicableOrderItems.Select(aoi => aoi.OrderItemId), adjustment);

            // Every item adjustment still without a parent is tagged with this check adjustment's
            // id. This is the link ApplyAdjustments uses to strip these adjustments on its next
            // run.
            adjustedOrderItems.ForEach(oi =>
            {
                oi.OrderItemAdjustments.Where(oa => oa.ParentAdjustmentId == null).ToList().ForEach(oa =>
                {
                    oa.ParentAdjustmentId = adjustment.AdjustmentId;
                });
            });

            return adjustedOrderItems;
        }

        /// <summary>
        /// The item must be on the check. The adjustment's old copy is removed and the subtotal
        /// refreshed so the recalculation does not count it twice.
        /// </summary>
        private List<OrderItem> ApplyOrderItemAdjustment(DAL.DTO.Payments.Check check, OrderAdjustment adjustment)
        {
            var index = check.OrderItems.FindIndex(oi => oi.OrderItemId == adjustment.OrderItemId.Value);
            check.OrderItems[index].OrderItemAdjustments.RemoveAll(oi => oi.AdjustmentId == adjustment.AdjustmentId);
            check.OrderItems[index].UpdateSubtotal();
            return _adjustmentManager.CalculateOrderItemAdjustment(check, adjustment);
        }

        /// <summary>
        /// Returns true only when the location exists, its area exists in the cache, and that area
        /// is one of the site's dispatch areas. SingleOrDefault throws if an id matches more than
        /// one entry.
        /// </summary>
        public bool CheckInDispatchArea(Guid locationId)
        {
            var location = _cacheManager.Locations.SingleOrDefault(l => l.LocationId == locationId);
            var dispatchAreas = _cacheManager.CALSAVOJson.CacheData.SiteDispatchAreas;

            if (location != null)
            {
                var area = _cacheManager.Areas.SingleOrDefault(a => a.AreaId == location.AreaId);

                if (area != null && dispatchAreas.Any(d => d.AreaId == area.AreaId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the owning session by check id when one is set, otherwise by the master check
        /// number. Without a matching session, only the dispatch flags are set.
        /// </summary>
        public void UpdateCheckForDispatchProperties(WebOrderingCheck check)
        {
            Renrotec.Common.Session.UserSession userSession = null;

            if ((check.CheckId ?? Guid.Empty) != Guid.Empty)
            {
                userSession = _sessionManager.GetUserSessions(true, true).FirstOrDefault(us => us.Checks.Any(c => c.CheckId == check.CheckId));
            }
            else
            {
                userSession = _sessionManager.GetUserSessions(true, true).FirstOrDefault(us => us.MasterCheck.CheckNumber == check.CheckNumber);
            }

            if (userSession != null)
            {
                var customer = userSession.Customers.FirstOrDefault(c => c.CustomerId == check.CustomerId);
                var sessionCheck = userSession.Checks.FirstOrDefault(c => c.CheckId == check.CheckId);
                // The customer's phone is used when the check's customer is in the session,
                // otherwise the session's guest phone. An existing pickup time is kept.
                check.GuestPhoneNumber = customer != null ? customer.Phone : userSession.GuestPhoneNumber;
                check.PickupTime = check.PickupTime ?? userSession.MasterCheck.PickupTime;
                // Later non-empty sources override earlier ones for the guest name: the session's
                // guest identifier, then the session check's identifier, then the customer's full
                // name.
                if ((userSession?.GuestIdentifier ?? "") != "")
                {
                    check.GuestName = userSession.GuestIdentifier;
                }
                if((sessionCheck?.GuestIdentifier ?? "") != "")
                {
                    check.GuestName = sessionCheck.GuestIdentifier;
                }
                if ((customer?.FullName() ?? "") != "")
                {
                    check.GuestName = customer.FullName();
                }
            }

            // Flags are rebuilt on each call and combined with bitwise OR, so a check can be Paid,
            // Fired and Arrived at once.
            check.DispatchStatuses = CheckDispatchStatuses.New;

            if (check.Balance == decimal.Zero)
            {
                check.DispatchStatuses |= CheckDispatchStatuses.Paid;
            }

            // Fired is set once the submit time has passed or any item has a prep time.
            if ((check.SubmitToKitchenTime.HasValue && DateTime.Now > check.SubmitToKitchenTime.Value) || (check.OrderItems?.Any(o => o.SentForPrepOn.HasValue)==true))
            {
                check.DispatchStatuses |= CheckDispatchStatuses.Fired;
            }

            //If the checks has been marked as arrived, then set it to arrived.
            if (check.Arrived)
            {
                check.DispatchStatuses |= CheckDispatchStatuses.Arrived;
            }
        }

        /// <summary>
        /// Arrived is always copied. Text is only replaced when non-empty, so an empty value keeps
        /// the earlier text.
        /// </summary>
        public void UpdateArrivalStatus(DAL.DTO.Payments.Check check, WebOrderingCheck woCheck)
        {
            check.Arrived = woCheck.Arrived;
            if ((woCheck.ArrivedText ?? "") != "")
            {
                check.ArrivedText = woCheck.ArrivedText;
            }
        }

        /// <summary>
        /// Dispatched checks are filtered out by GetChecksForDispatchFromUserSessions.
        /// </summary>
        public void CheckDispatched(DAL.DTO.Payments.Check check)
        {
            check.Dispatched = true;
        }

        /// <summary>
        /// Returns a list of checks for all of the user sessions that do not have
        /// an associated check but have order items
        /// </summary>
        /// <param name="userSessions"></param>
        /// <returns></returns>
        private List<DAL.DTO.Payments.Check> GetChecksFromSessionsWithoutCheck(IEnumerable<UserSession> userSessions)
        {
            // Sessions with items but no checks get a check cloned from the master check. CheckId
            // is Guid.Empty and the guest name is a placeholder unless the session has a customer.
            // The session's item list is assigned directly, so UpdateCheckTotals runs on those
            // same item objects.
            var usWithoutCheck = userSessions.Where(us => us.CheckCount == 0 && us.Order.OrderItems.Count > 0);
            var returnValue = new List<DAL.DTO.Payments.Check>();
            foreach (var userSession in usWithoutCheck)
            {
                var syntheticCheck = userSession.MasterCheck.DeepClone();
                syntheticCheck.CheckId = Guid.Empty;
                syntheticCheck.GuestName = userSession.Customers.Count == 0 ? "[UNSUBMITTED]" : userSession.Customers[0].FullName();
                syntheticCheck.CustomerId = userSession.Customers.Count == 0 ? Guid.Empty : userSession.Customers[0].CustomerId;
                syntheticCheck.OpenDateTime = userSession.CreatedDate;
                syntheticCheck.OrderItems = userSession.Order.OrderItems;
                UpdateCheckTotals(syntheticCheck);
                returnValue.Add(syntheticCheck);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns a list of checks from the user sessions that are available for dispatch
        /// </summary>
        /// <returns></returns>
        public List<DAL.DTO.Payments.Check> GetChecksForDispatchFromUserSessions()
        {
            // Submitted checks and synthetic checks are merged, then filtered to undispatched
            // checks in dispatch areas and ordered by check number.
            var userSessions = _sessionManager.GetUserSessions(true, true);

            var checks = userSessions.SelectMany(usersession => usersession.Checks).ToList();
            checks.AddRange(GetChecksFromSessionsWithoutCheck(userSessions));

            return checks.Where(c => CheckInDispatchArea(c.SourceLocationId) && !c.Dispatched).OrderBy(check => check.CheckNumber).ToList();
        }

        /// <summary>
        /// Searches the checks of sessions fetched with arguments different from the dispatch
        /// queries. Returns null when no check has the id.
        /// </summary>
        public DAL.DTO.Payments.Check GetCheckById(Guid checkId)
        {
            return _sessionManager.GetUserSessions(false, true).SelectMany(usersession => usersession.Checks).FirstOrDefault(c => c.CheckId == checkId);
        }
    }
}
