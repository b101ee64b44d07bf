/*
 * Validates incoming web-ordering checks, payments and adjustment requests against cached menu,
 * configuration, stock and session data. On the first broken rule it throws an
 * InvalidOperationException carrying a resource message, and it returns nothing on success. Each
 * public method checks one area, so callers choose which checks to run and in what order; the
 * methods share only the injected collaborators. Almost every lookup reads the cache manager's
 * cached data. Two methods do more than read: ThrowIfInvalidOrderItems fills in an empty MenuId on
 * the items it validates, and ThrowIfInvalidCheckPayments maps the check to a DAL DTO and runs the
 * check service's adjustment, combo, gratuity and total steps before its final payment test.
 */
using AutoMapper;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement;
using Renrotec.Common;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Extensions;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using System.Collections.Generic;
using System.Linq;
using System;
using SystemSettings = Renrotec.Common.Utils.SystemSettings;
using UnavailableItems = Renrotec.DAL.DTO.UnavailableItems.UnavailableItems;
using StockLevels = Renrotec.DAL.DTO.UnavailableItems.StockLevels;
using OrderType = Renrotec.DAL.DTO.OrderType;
using AdjustmentReasons = MELVAVEL.DTOAdapter.CALSAVOModels.AdjustmentReasons;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using Combos = MELVAVEL.DTOAdapter.CALSAVOModels.Combos;

namespace Renrotec.OrderManagement.Services.Checks
{
    /// <summary>
    /// Holds no per-call state: every method works only on its arguments plus the five dependencies
    /// set in the constructor, so one instance can serve many requests.
    /// </summary>
    public class WebOrderingValidationService : IWebOrderingValidationService
    {
        /// <summary>
        /// Supplies the web-ordering payment options, the allowed areas and the default area used
        /// by the payment and area/location checks.
        /// </summary>
        private readonly DAL.Configuration.OrderEntryConfiguration _orderEntryConfiguration;
        private readonly SystemSettings _systemSettings;
        /// <summary>
        /// Used for the DTO pipeline in the payment check, for the web-ordering menu id that fills
        /// empty MenuIds, and for finding unassigned locations in an area.
        /// </summary>
        private readonly ICheckService _checkService;
        /// <summary>
        /// Source of nearly every lookup below: menus, items, components, serving options,
        /// gratuities, adjustment reasons, users, combos, locations, stock levels and unavailable
        /// items.
        /// </summary>
        private readonly ICacheManager _cacheManager;
        /// <summary>
        /// Read only by ThrowIfInvalidLocation, to find sessions that already occupy a location.
        /// </summary>
        private readonly ISessionManager _sessionManager;

        /// <summary>
        /// Each dependency goes through ThrowIfNull, and its return value is what gets stored, so a
        /// null dependency fails here at construction and the methods below use the fields without
        /// null checks.
        /// </summary>
        public WebOrderingValidationService(DAL.Configuration.OrderEntryConfiguration orderEntryConfiguration, SystemSettings systemSettings, ICheckService checkService, ICacheManager cacheManager, ISessionManager sessionManager)
        {
            _orderEntryConfiguration = orderEntryConfiguration.ThrowIfNull(nameof(orderEntryConfiguration));
            _systemSettings = systemSettings.ThrowIfNull(nameof(systemSettings));
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
        }

        #region Adjustments

        /// <summary>
        /// Check-level adjustments must not name an order item, while adjustments nested under an
        /// order item must name exactly that item. Both kinds then get the same reason, amount and
        /// memo checks. A null adjustment or item list counts as empty.
        /// </summary>
        public void ThrowIfInvalidAdjustments(WebOrderingCheck check)
        {
            check.ThrowIfNull(CommonResource.webordering_invalid_check);

            foreach (WebOrderingAdjustment adjustment in check.Adjustments ?? new List<WebOrderingAdjustment>())
            {
                // A check-level adjustment that carries any OrderItemId is rejected, even if that
                // id matches an item on the check.
                if (adjustment.OrderItemId.HasValue)
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_check_adjustment);
                }

                ThrowIfInvalidAdjustmentReason(adjustment);
                ThrowIfInvalidAdjustmentAmount(adjustment);
                ThrowIfInvalidAdjustmentMemo(adjustment);
            }

            foreach (WebOrderingOrderItem orderItem in check.OrderItems ?? new List<WebOrderingOrderItem>())
            {
                foreach (WebOrderingAdjustment adjustment in orderItem.Adjustments ?? new List<WebOrderingAdjustment>())
                {
                    // Example: an item with OrderItemId X holding an adjustment whose OrderItemId
                    // is null or Y fails here. Only X passes.
                    if (adjustment.OrderItemId == null || !adjustment.OrderItemId.Value.Equals(orderItem.OrderItemId))
                    {
                        throw new InvalidOperationException(CommonResource.webordering_invalid_order_item_adjustment);
                    }

                    // The reason check has to come first, because the memo check below reads the
                    // matching reason's Memo field directly.
                    ThrowIfInvalidAdjustmentReason(adjustment);
                    ThrowIfInvalidAdjustmentAmount(adjustment);
                    ThrowIfInvalidAdjustmentMemo(adjustment);
                }
            }
        }

        /// <summary>
        /// Unlike the check overload, this one places no rule on OrderItemId. A null CheckId or a
        /// null Adjustments list is rejected before any adjustment is examined.
        /// </summary>
        public void ThrowIfInvalidAdjustments(WebOrderingAddAdjustmentsRequest request)
        {
            request.CheckId.ThrowIfNull(CommonResource.webordering_invalid_check);
            request.Adjustments.ThrowIfNull(CommonResource.webordering_adjustments_null_or_empty);

            foreach (WebOrderingAdjustment adjustment in request.Adjustments)
            {
                ThrowIfInvalidAdjustmentReason(adjustment);
                ThrowIfInvalidAdjustmentAmount(adjustment);
                ThrowIfInvalidAdjustmentMemo(adjustment);
            }
        }

        #endregion Adjustments

        #region Gratuities

        /// <summary>
        /// Every gratuity on the check must match a cached gratuity by id and that gratuity must be
        /// active. An unknown id is reported before the activity test is reached.
        /// </summary>
        public void ThrowIfInvalidGratuities(WebOrderingCheck check)
        {
            check.ThrowIfNull(CommonResource.webordering_invalid_check);

            foreach (WebOrderingGratuity gratuity in check.Gratuities ?? new List<WebOrderingGratuity>())
            {
                Gratuities gratuityDTO = _cacheManager.CALSAVOJson.CacheData.Gratuities.Where(g => g.GratuityId == gratuity.GratuityId).FirstOrDefault();
                if (gratuityDTO == null)
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_gratuity);
                }
                if (!gratuityDTO.IsActive)
                {
                    throw new InvalidOperationException(CommonResource.webordering_gratuity_not_active);
                }
            }
        }

        #endregion Gratuities

        #region Payments

        /// <summary>
        /// When isRequired is true, a null or empty payment list is rejected. Otherwise an absent
        /// list skips the per-payment checks but still goes through the DTO pipeline below.
        /// </summary>
        public void ThrowIfInvalidCheckPayments(WebOrderingCheck check, bool isRequired = false)
        {
            check.ThrowIfNull(CommonResource.webordering_invalid_check);
            if (isRequired)
            {
                check.Payments.ThrowIf(nameof(check.Payments), payments => payments == null || !payments.Any(), CommonResource.webordering_payments_null_or_empty);
            }

            foreach (WebOrderingPayment payment in check.Payments ?? Enumerable.Empty<WebOrderingPayment>())
            {
                ThrowIfInvalidPayment(payment);
            }

            // Uses AutoMapper's static Mapper, so a map from WebOrderingCheck to the DAL Check
            // must already be configured.
            Renrotec.DAL.DTO.Payments.Check checkDTO = Mapper.Map<Renrotec.DAL.DTO.Payments.Check>(check);

            // The order matters: adjustments, combos and gratuities are applied to the DTO before
            // UpdateCheckTotals, so the totals are computed from a DTO that already carries them.
            _checkService.ApplyAdjustments(checkDTO);
            // A newly constructed UserSession is passed here, not any session belonging to the
            // caller.
            _checkService.ApplyCombos(new UserSession(), checkDTO);
            _checkService.ApplyGratuities(checkDTO);
            _checkService.UpdateCheckTotals(checkDTO);

            // Runs last, on the recomputed totals. Whatever the check service throws propagates to
            // the caller unchanged.
            _checkService.ValidatePaymentsNotApplied(checkDTO);
        }

        #endregion Payments

        #region Order Items

        /// <summary>
        /// Checks run in a fixed order: menu exists, menu item exists, item belongs to its menu,
        /// components are valid, then serving options are valid. The first failure throws. Items
        /// with an empty MenuId get the web-ordering menu written into them, so this method changes
        /// the check it receives.
        /// </summary>
        public void ThrowIfInvalidOrderItems(WebOrderingCheck check)
        {
            check.ThrowIfNull(CommonResource.webordering_invalid_check);
            List<WebOrderingOrderItem> orderItems = check.OrderItems ?? new List<WebOrderingOrderItem>();

            // An empty MenuId is allowed here because the loop below replaces it. A non-empty one
            // must match a cached menu.
            if (orderItems.Any(orderItem =>
                 orderItem.MenuId != Guid.Empty &&
                 _cacheManager.CALSAVOJson.CacheData.Menus.Where(m => m.MenuId == orderItem.MenuId).Any() == false))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_menu);
            }

            // MenuItemId is mandatory: Guid.Empty fails, and so does any id missing from the
            // cached menu items.
            if (orderItems.Any(orderItem =>
                orderItem.MenuItemId == Guid.Empty ||
                _cacheManager.CALSAVOJson.CacheData.MenuItems.Where(mi => mi.MenuItemId == orderItem.MenuItemId).Any() == false))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_menu_item);
            }

            foreach (WebOrderingOrderItem item in orderItems)
            {
                if (item.MenuId == Guid.Empty)
                {
                    item.MenuId = _checkService.GetWebOrderingMenuId();
                }

                if (_cacheManager.CALSAVOJson.CacheData.MenuMenuCategories.Where(x => x.MenuId.Equals(item.MenuId))
                    .Where(mc => _cacheManager.CALSAVOJson.CacheData.MenuItemCategoryItems.Where(x => x.MenuItemId.Equals(item.MenuItemId))
                    .Select(mici => mici.MenuItemCategoryId).Contains(mc.MenuItemCategoryId))
                    .ToList().Any() == false)
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_menu_item);
                }
            }

            // The component ids left over after removing the item's active components must be
            // none. A null Components list makes the expression null, so `== true` lets it pass. A
            // null component entry becomes Guid.Empty and fails unless Guid.Empty is itself a
            // listed component. Example: components {A, B} where only A is active for the item
            // leaves B, so the check throws.
            if (orderItems.Any(orderItem => orderItem.Components?
                .Select(c => c ?.ComponentId ?? Guid.Empty)
                .Except(_cacheManager.CALSAVOJson.CacheData.MenuItemComponents
                    .Where(mic => mic.IsActive == true)
                    .Where(mic => mic.MenuItemId == orderItem.MenuItemId)
                    .Select(mic => mic.ComponentId)).Any() == true))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_component);
            }

            // Item-level serving options must each appear among the serving options recorded for
            // this menu item. Null entries become Guid.Empty and are held to the same rule.
            bool invalidItemServingOptions = orderItems.Any(orderItem =>
                orderItem.ServingOptions?
                    .Select(so => so?.ServingOptionId ?? Guid.Empty)
                    .Except(_cacheManager.CALSAVOJson.CacheData.MenuItemComponentServingOptions
                            .Where(micso => micso.MenuItemId == orderItem.MenuItemId)
                            .Select(micso => micso.ServingOptionId)).Any() == true
            );
            // Component-level options are checked only for components that have a ComponentId and
            // a non-null option list. They are compared with options recorded for that component
            // under any menu item, because the filter here does not use MenuItemId.
            bool invalidComponentServingOptions = orderItems.Any(orderItem =>
                orderItem.Components?.Where(c => c.ComponentId.HasValue && c?.ServingOptions != null).Any(
                    c => c.ServingOptions.Select(so => so.ServingOptionId ?? Guid.Empty)
                        .Except(_cacheManager.CALSAVOJson.CacheData.MenuItemComponentServingOptions
                                .Where(micso => micso.ComponentId == c.ComponentId.Value)
                                .Select(micso => micso.ServingOptionId)).Any()
                ) == true
            );
            // Both kinds of serving-option failure share one message, so the message does not say
            // which level failed.
            if (invalidItemServingOptions || invalidComponentServingOptions)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_serving_option);
            }
        }

        #endregion Order Items

        #region Stock Level

        /// <summary>
        /// A missing WebOrderingIgnoreItemAvailability setting counts as false. bool.Parse accepts
        /// only "true" or "false" (any case) and throws FormatException on anything else.
        /// SingleOrDefault throws if the setting name appears more than once. The setting is read
        /// before the null check on the check, so with the setting on, even a null check returns
        /// quietly.
        /// </summary>
        public void ThrowIfOutOfStock(WebOrderingCheck check)
        {
            string ignoreItemAvailability = _cacheManager.CALSAVOJson.CacheData.SystemSettings.SingleOrDefault(s => s.Name == nameof(SystemSettingsEnum.WebOrderingIgnoreItemAvailability))?.Value;
            if (ignoreItemAvailability == null)
            {
                ignoreItemAvailability = false.ToString();
            }
            if (bool.Parse(ignoreItemAvailability))
            {
                return;
            }

            check.ThrowIfNull(CommonResource.webordering_invalid_check);

            // Unavailability is checked before stock counts, so an item that is both unavailable
            // and short of stock is reported as unavailable.
            ThrowIfUnavailableItems(check);
            ThrowIfInsufficientQuantity(check);
        }

        /// <summary>
        /// Rejects the check if any order item's menu item, or any component on those items,
        /// appears in the cached unavailable lists. Menu items are reported before components when
        /// both match.
        /// </summary>
        private void ThrowIfUnavailableItems(WebOrderingCheck check)
        {
            List<WebOrderingOrderItem> orderItems = check.OrderItems ?? new List<WebOrderingOrderItem>();
            // Flattens the components of every item into one list, skipping items whose Components
            // is null.
            List<WebOrderingComponent> components = orderItems.Where(orderItem => orderItem?.Components != null)
                .SelectMany(orderItem => orderItem?.Components)
                .ToList() ?? new List<WebOrderingComponent>();

            UnavailableItems unavailableItems = _cacheManager.UnavailableItems.CacheData;

            bool unavailableMenuItems = orderItems.Any(orderItem =>
                unavailableItems.UnavailableMenuItems.Any(unavailableMenuItem =>
                    unavailableMenuItem.Id == orderItem.MenuItemId)
            );

            bool unavailableComponents = components.Any(component =>
                unavailableItems.UnavailableComponents.Any(unavailableComponent =>
                    unavailableComponent.Id == component.ComponentId)
            );

            if (unavailableMenuItems)
            {
                throw new InvalidOperationException(CommonResource.webordering_menuitem_unavailable);
            }

            if (unavailableComponents)
            {
                throw new InvalidOperationException(CommonResource.webordering_component_unavailable);
            }
        }

        /// <summary>
        /// Groups order lines by id and compares the number of lines with the cached StockCount.
        /// Any quantity field on a line is not used. Example: three lines for menu item X with
        /// StockCount 2 gives 2 &lt; 3, so X is listed. The message appends the ids of every short
        /// item, joined with ", ", with menu items reported before components.
        /// </summary>
        private void ThrowIfInsufficientQuantity(WebOrderingCheck check)
        {
            List<WebOrderingOrderItem> orderItems = check.OrderItems ?? new List<WebOrderingOrderItem>();
            List<WebOrderingComponent> components = orderItems.Where(orderItem => orderItem?.Components != null)
                .SelectMany(orderItem => orderItem?.Components)
                .ToList();

            if (components == null)
            {
                components = new List<WebOrderingComponent>();
            }

            StockLevels outOfStock = _cacheManager.StockLevels.CacheData;

            // For each group this keeps the stock entries for that id whose StockCount is below
            // the group's size, so each short id appears once per matching stock entry.
            List<StockLevel> outOfStockMenuItems = orderItems
                .GroupBy(item => item.MenuItemId)
                .SelectMany(menuItem => outOfStock.MenuItems.Where(outOfStockMenuItem => outOfStockMenuItem.StockCount < menuItem.Count())
                .Where(outOfStockMenuItem => outOfStockMenuItem.StockLevelId == menuItem.First().MenuItemId))
                .ToList();

            // The same count rule applied to components, grouped by ComponentId across all order
            // items.
            List<StockLevel> outOfStockComponents = components
                .GroupBy(item => item.ComponentId)
                .SelectMany(component => outOfStock.Components.Where(outOfStockComponent => outOfStockComponent.StockCount < component.Count())
                .Where(outOfStockComponent => outOfStockComponent.StockLevelId == component.First().ComponentId))
                .ToList();

            if (outOfStockMenuItems.Count > 0)
            {
                throw new InvalidOperationException(
                    $"{ CommonResource.webordering_insufficient_quantity_available_for_menuitem } {string.Join(", ", outOfStockMenuItems.Select(x => x.StockLevelId.ToString()).ToArray())}");
            }
            if (outOfStockComponents.Count > 0)
            {
                throw new InvalidOperationException(
                    $"{ CommonResource.webordering_insufficient_quantity_available_for_component } {string.Join(", ", outOfStockComponents.Select(x => x.StockLevelId.ToString()).ToArray())}");
            }
        }

        #endregion Stock Level

        #region Order Type

        public void ThrowIfInvalidOrderType(WebOrderingCheck check)
        {
            check.ThrowIfNull(CommonResource.webordering_invalid_check);

            // Only DineIn, Takeout and DriveThru are accepted. Every other OrderType value fails.
            if (check.OrderType != OrderType.DineIn &&
                check.OrderType != OrderType.Takeout &&
                check.OrderType != OrderType.DriveThru)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_order_type);
            }
        }

        #endregion Order Type

        #region Server

        public void ThrowIfInvalidServer(WebOrderingCheck check)
        {
            check.ThrowIfNull(CommonResource.webordering_invalid_check);

            // A missing server, Guid.Empty or the system user id skips the lookup. Any other id
            // must match a cached user.
            if (check.ServerId.HasValue &&
                check.ServerId != Guid.Empty &&
                check.ServerId != SystemSettings.RenrotecSystemUserId &&
                _cacheManager.CALSAVOJson.CacheData.Users.Where(s => s.UserId == check.ServerId).Any() == false)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_server);
            }
        }

        #endregion

        #region Payments

        /// <summary>
        /// Dispatches on PaymentType to the credit card, gift card or alternate rules. Every other
        /// type throws.
        /// </summary>
        public void ThrowIfInvalidPayment(WebOrderingPayment payment)
        {
            payment.ThrowIfNull(CommonResource.webordering_invalid_payment);
            // The result of this call is discarded. Only the call itself happens here.
            _orderEntryConfiguration.GetDefaultWebOrderingPaymentOption();

            switch (payment.PaymentType)
            {
                case PaymentType.CreditCard:
                    ThrowIfInvalidCreditCardPayment(payment);
                    break;
                case PaymentType.GiftCard:
                    ThrowIfInvalidGiftCardPayment(payment);
                    break;
                case PaymentType.Alternate:
                    ThrowIfInvalidAlternatePayment(payment);
                    break;
                default:
                    throw new InvalidOperationException(CommonResource.webordering_invalid_payment_type);
            }
        }

        #endregion Payments

        /// <summary>
        /// The adjustment's reason id must match a cached adjustment reason.
        /// </summary>
        private void ThrowIfInvalidAdjustmentReason(WebOrderingAdjustment adjustment)
        {
            if (_cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.Where(ar => ar.AdjustmentReasonID == adjustment.AdjustmentReasonId).Any() == false)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_adjustment_reason);
            }
        }

        /// <summary>
        /// When the reason forbids user-defined amounts, the adjustment must carry no amount. An
        /// unknown reason makes the `?.` comparison false, so this method does not throw for it and
        /// leaves that case to the reason check.
        /// </summary>
        private void ThrowIfInvalidAdjustmentAmount(WebOrderingAdjustment adjustment)
        {
            AdjustmentReasons adjustmentReason = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.Where(ar => ar.AdjustmentReasonID == adjustment.AdjustmentReasonId).FirstOrDefault();
            if (adjustmentReason?.AllowUserDefinableAmount == false && adjustment.AdjustmentAmount != null)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_adjustment_amount);
            }
        }

        private void ThrowIfInvalidAdjustmentMemo(WebOrderingAdjustment adjustment)
        {
            AdjustmentReasons adjustmentReason = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.Where(ar => ar.AdjustmentReasonID == adjustment.AdjustmentReasonId).FirstOrDefault();
            // A Memo value of 2, marked Mandatory, requires at least one memo entry. A null Memos
            // list counts as none. Every caller runs the reason check first, so a reason is found
            // here.
            if (adjustmentReason.Memo == 2 /* Mandatory */ && adjustment.Memos?.Any() != true)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_adjustment_memo);
            }
        }

        /// <summary>
        /// A gift card needs a card number. A zero amount passes; only negative amounts fail.
        /// </summary>
        private void ThrowIfInvalidGiftCardPayment(WebOrderingPayment payment)
        {
            if (payment.PaymentCard?.CardNumber == null)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_gift_card_number);
            }
            if (payment.Amount < 0)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_gift_card_amount);
            }
        }

        /// <summary>
        /// A credit card needs a card number, a non-negative amount, and non-null approval and
        /// reference codes. Only null is tested for the codes.
        /// </summary>
        private void ThrowIfInvalidCreditCardPayment(WebOrderingPayment payment)
        {
            if (payment.PaymentCard?.CardNumber == null)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_credit_card_number);
            }
            if (payment.Amount < 0)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_credit_card_amount);
            }
            if (payment.ApprovalCode == null)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_credit_card_approval_code);
            }
            if (payment.ReferenceCode == null)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_credit_card_reference_code);
            }
        }

        private void ThrowIfInvalidAlternatePayment(WebOrderingPayment payment)
        {
            // An option id of Guid.Empty skips the membership test. Any other id must be one of
            // the configured web-ordering payment options.
            List<Guid> alternatePaymentIds = _orderEntryConfiguration.GetWebOrderingPaymentOptions().ToList();
            if (payment.PaymentOptionId != Guid.Empty && !alternatePaymentIds.Contains(payment.PaymentOptionId))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_payment_option);
            }
            if (payment.Amount < 0)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_payment_amount);
            }
        }

        /// <summary>
        /// Three cases. An area with no location needs an unassigned location in that area. A given
        /// location is validated against the area, with an empty area replaced by the configured
        /// default. With neither area nor location, an unassigned location must exist in the
        /// default area. A non-empty area must first be one of the configured web-ordering areas.
        /// </summary>
        public void ThrowIfInvalidAreaOrLocation(WebOrderingCheck check)
        {
            List<Guid> validAreas = _orderEntryConfiguration.GetWebOrderingAreas().ToList();
            if (check.AreaId != Guid.Empty && !validAreas.Contains(check.AreaId))
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_area);
            }

            // Example: AreaId A (configured) with LocationId empty takes this branch, and it fails
            // only if A has no unassigned location.
            if (check.AreaId != Guid.Empty && check.LocationId == Guid.Empty)
            {
                Location validLocation = _checkService.GetUnassignedLocationByAreaId(check.AreaId);
                if (validLocation == null)
                {
                    throw new InvalidOperationException(CommonResource.webordering_no_locations_available_for_area);
                }
            }
            else
            {
                Guid areaId = check.AreaId;
                if (check.AreaId == Guid.Empty)
                {
                    areaId = _orderEntryConfiguration.GetDefaultWebOrderingAreaId();
                }

                if (check.LocationId != Guid.Empty)
                {
                    // A null CheckId becomes Guid.Empty. ThrowIfInvalidLocation then excludes only
                    // a session holding a check with that id.
                    Guid checkId = check.CheckId ?? Guid.Empty;
                    ThrowIfInvalidLocation(checkId, areaId, check.LocationId);
                }
                else
                {
                    //throws with the right message if it's null
                    _checkService.GetUnassignedLocationByAreaId(areaId).ThrowIfNull(CommonResource.webordering_no_locations_available_for_area);
                }
            }
        }
        /// <summary>
        /// The location must be active and belong to the area. SingleOrDefault throws if several
        /// cached locations match both ids. The location is then refused if another session already
        /// sits there, counting only sessions that have order items, checks or a party size above
        /// zero.
        /// </summary>
        public void ThrowIfInvalidLocation(Guid checkId, Guid areaId, Guid locationId)
        {
            Location validLocation = _cacheManager.Locations.Where(l => l.AreaId == areaId).Where(l => l.LocationId == locationId).Where(l => l.IsActive).SingleOrDefault();
            validLocation.ThrowIfNull(CommonResource.webordering_invalid_location);

            var sessions = _sessionManager.GetUserSessions(false, false, false, true).Where(userSession => userSession.Order.OrderItems.Count() > 0 || userSession.Checks.Count > 0 || userSession.NumberInParty > 0).ToList();
            if (sessions != null && sessions.Count > 0)
            {
                UserSession session = new UserSession();
                // The session that owns this check is taken out of the list, so a check can keep
                // or re-select its own location. SingleOrDefault throws if more than one session
                // holds the check id.
                session = sessions.SingleOrDefault(x => x.Checks.Any(c => c.CheckId.Equals(checkId)));
                if (session != null)
                {
                    sessions.Remove(session);
                }

                // Fails when any remaining session has the same LocationId.
                validLocation.ThrowIf(nameof(validLocation.LocationId), l => sessions.Exists(us => us.LocationId == l.LocationId), CommonResource.webordering_location_unavailable);
            }
        }

        /// <summary>
        /// Does nothing when there are no order items. Otherwise every order item's menu item must
        /// exist exactly once in the cache, because Single throws on zero or several matches. Items
        /// whose menu item type is Combo then get the combo and qualifier checks.
        /// </summary>
        public void ThrowIfInvalidCombo(WebOrderingCheck check)
        {
            if (check.OrderItems == null || !check.OrderItems.Any())
            {
                return;
            }

            // The Combo type id is found by enum name. Single throws if no cached type, or more
            // than one, has that name.
            Guid comboMenuItemType = _cacheManager.CALSAVOJson.CacheData.MenuItemTypes.Single(x => x.EnumName == nameof(MenuItemTypeEnum.Combo)).MenuItemTypeId;
            foreach (var orderItem in check.OrderItems)
            {
                var menuItem = _cacheManager.CALSAVOJson.CacheData.MenuItems.Single(mi => mi.MenuItemId == orderItem.MenuItemId);
                if (menuItem.MenuItemTypeId == comboMenuItemType)
                {
                    ValidateCombo(menuItem.MenuItemId);
                    ValidateComboQualifiers(check, orderItem.OrderItemId, menuItem.MenuItemId);
                }
            }
        }

        /// <summary>
        /// Throws when no cached combo is defined for the menu item.
        /// </summary>
        private void ValidateCombo(Guid menuItemId)
        {
            var combo = _cacheManager.CALSAVOJson.CacheData.Combos.Any(c=>c.MenuItemId == menuItemId);

            if (!combo)
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_combo);
            }
        }

        /// <summary>
        /// Gathers every menu item allowed by any of the combo's qualifiers; an empty set throws
        /// even if the combo has no child items. Child items are those whose ParentOrderItemId
        /// equals the combo line's OrderItemId, and each child's menu item must be in the gathered
        /// set. Example: qualifiers allow {P, Q}; a child with menu item R throws.
        /// </summary>
        private void ValidateComboQualifiers(WebOrderingCheck check, Guid? orderItemId, Guid menuItemId)
        {
            // Single throws unless exactly one combo is cached for this menu item.
            Combos combo = _cacheManager.CALSAVOJson.CacheData.Combos.Single(c => c.MenuItemId == menuItemId);
            var comboQualifiers = _cacheManager.CALSAVOJson.CacheData.ComboQualifiers.Where(cq => cq.ComboId == combo.ComboId).ToList();
            var orderItems = check.OrderItems.Where(oi => oi.ParentOrderItemId.Equals(orderItemId)).ToList();

            var qualifierList = new List<Guid>();
            // Ids from several qualifiers are concatenated, so duplicates can appear; only
            // membership is tested, so they have no effect.
            comboQualifiers.ForEach(cq => { qualifierList.AddRange(GetQualifierMenuItemIds(cq.QualifierId)); });

            if (!qualifierList.Any())
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_combo_qualifiers);
            }

            foreach (var orderItem in orderItems)
            {
                var validMenuItem = qualifierList.Any(c => c == orderItem.MenuItemId);

                if (!validMenuItem)
                {
                    throw new InvalidOperationException(CommonResource.webordering_invalid_combo_qualifying_menuitem);
                }
            }
        }

        /// <summary>
        /// Returns the menu item ids linked to one qualifier, or an empty list if it has none.
        /// </summary>
        private List<Guid> GetQualifierMenuItemIds(Guid qualifierId)
        {
            return _cacheManager.CALSAVOJson.CacheData.QualifierMenuItems.Where(q => q.QualifierId.Equals(qualifierId))
                .Select(q => q.MenuItemId)
                .ToList();
        }
    }
}
