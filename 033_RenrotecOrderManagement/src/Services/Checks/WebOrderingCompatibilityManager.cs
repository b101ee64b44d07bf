/*
 * Reconciles each reference on a web-ordering check, and on its nested adjustments, gratuities,
 * order items, components, serving options and payments, so that an internal Guid and a numeric
 * external code agree with the reference lists held by the cache manager. Every entity follows the
 * same two steps. When the Guid is set but the code is missing or zero, the code is filled from
 * the cache by Guid. When the code is non-zero but the Guid is empty, the Guid is resolved from
 * the cache by code. UpdateWebOrderingCheckData is the entry point: it walks the whole tree and
 * changes the objects in place, while the other public methods handle one entity each.
 */
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using System;
using System.Linq;

namespace Renrotec.OrderManagement.Services.Checks
{
    public class WebOrderingCompatibilityManager : IWebOrderingCompatibilityManager
    {
        /// <summary>
        /// Source of every reference list used below; each lookup reads CALSAVOJson.CacheData again
        /// rather than holding one captured copy.
        /// </summary>
        private readonly ICacheManager _cacheManager;
        private readonly ISessionManager _sessionManager;

        public WebOrderingCompatibilityManager
        (
            ICacheManager cacheManager,
            ISessionManager sessionManager
        )
        {
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _sessionManager = sessionManager.ThrowIfNull(nameof(sessionManager));
        }

        /// <summary>
        /// Fills the check's own area and location first, then hands each child collection to its
        /// per-entity method; a null collection is skipped.
        /// </summary>
        public void UpdateWebOrderingCheckData(WebOrderingCheck check)
        {
            // Id to code: a zero code counts as missing. If no cached area has this Id, the ?.
            // leaves the code null. For example, AreaId set and code 0 with no match gives code
            // null, and the next block then does nothing because HasValue is false.
            if (check.AreaId != Guid.Empty && (check.AreaExternalCode.HasValue == false || check.AreaExternalCode == 0))
                check.AreaExternalCode = _cacheManager.CALSAVOJson.CacheData.Areas.FirstOrDefault(x => x.AreaId == check.AreaId)?.ExternalCode;

            // Code to Id runs only when the Id is empty, so a check carrying both an Id and a
            // non-zero code is left untouched with no cross-check. Since the block above needs a
            // non-empty Id, at most one of the two blocks changes the area.
            if (check.AreaExternalCode.HasValue != false && (check.AreaExternalCode != 0 && check.AreaId == Guid.Empty))
            {
                // The Id becomes a fresh random Guid before the lookup, so an unmatched code
                // leaves a new Guid rather than Guid.Empty. For example, code 7 with no cached
                // match gives a random AreaId, while code 7 with one match gives that area's
                // AreaId.
                check.AreaId = Guid.NewGuid();
                // Where is deferred, so Any, the ToList inside the predicate and FirstOrDefault
                // each enumerate the cached list again with the same filter.
                var incomingArea = _cacheManager.CALSAVOJson.CacheData.Areas.Where(x => x.ExternalCode == check.AreaExternalCode);
                if (incomingArea.Any())
                {
                    // The predicate is true when two or more cached areas share the code, and it
                    // is paired with the duplicate-code message that carries that code.
                    incomingArea.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_area_externalcode_found, check.AreaExternalCode));
                    // FirstOrDefault cannot return null here because Any found a match with the
                    // same filter, which is why there is no ?. before AreaId.
                    check.AreaId = incomingArea.FirstOrDefault(x => x.ExternalCode == check.AreaExternalCode).AreaId;
                }
            }

            // Location gets the same Id-to-code then code-to-Id treatment as the area,
            // independently of it.
            if (check.LocationId != Guid.Empty && (check.LocationExternalCode.HasValue == false || check.LocationExternalCode == 0))
                check.LocationExternalCode = _cacheManager.CALSAVOJson.CacheData.Locations.FirstOrDefault(x => x.LocationId == check.LocationId)?.ExternalCode;

            if (check.LocationExternalCode.HasValue != false && (check.LocationExternalCode != 0 && check.LocationId == Guid.Empty))
            {
                check.LocationId = Guid.NewGuid();
                var incomingLocation = _cacheManager.CALSAVOJson.CacheData.Locations.Where(x => x.ExternalCode == check.LocationExternalCode);
                if (incomingLocation.Any())
                {
                    incomingLocation.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_location_externalcode_found, check.LocationExternalCode));
                    check.LocationId = incomingLocation.FirstOrDefault(x => x.ExternalCode == check.LocationExternalCode).LocationId;
                }
            }

            // Children are handled only after the check's own references are settled; order items
            // recurse further into adjustments, components and serving options.
            check.Adjustments?.ForEach(x => UpdateAdjustment(x));

            check.Gratuities?.ForEach(x => UpdateGratuity(x));

            check.OrderItems?.ForEach(x => UpdateOrderItem(x));

            check.Payments?.ForEach(x => UpdatePayment(x));
        }
        /// <summary>
        /// Called both for check-level adjustments and for those on each order item.
        /// </summary>
        public void UpdateAdjustment(WebOrderingAdjustment adjustment)
        {
            if (adjustment.AdjustmentReasonId != Guid.Empty && (adjustment.AdjustmentReasonExternalCode.HasValue == false || adjustment.AdjustmentReasonExternalCode == 0))
                adjustment.AdjustmentReasonExternalCode = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.FirstOrDefault(x => x.AdjustmentReasonID == adjustment.AdjustmentReasonId)?.ExternalCode;

            if (adjustment.AdjustmentReasonExternalCode.HasValue != false && (adjustment.AdjustmentReasonExternalCode != 0 && adjustment.AdjustmentReasonId == Guid.Empty))
            {
                adjustment.AdjustmentReasonId = Guid.NewGuid();
                // Only reasons that are not system-generated are matched by code, while the Id
                // lookup above searches all reasons. A code held only by a system-generated reason
                // therefore keeps the random Guid set just before.
                var incomingAdjustmentReason = _cacheManager.CALSAVOJson.CacheData.AdjustmentReasons.Where(x => x.IsSystemGenerated == false).Where(x => x.ExternalCode == adjustment.AdjustmentReasonExternalCode);
                if (incomingAdjustmentReason.Any())
                {
                    incomingAdjustmentReason.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_adjustment_reason_externalcode_found, adjustment.AdjustmentReasonExternalCode));
                    adjustment.AdjustmentReasonId = incomingAdjustmentReason.FirstOrDefault(x => x.ExternalCode == adjustment.AdjustmentReasonExternalCode).AdjustmentReasonID;
                }
            }
        }
        /// <summary>
        /// ComponentId is nullable, so null is treated the same as Guid.Empty, both here and in the
        /// code-to-Id condition below.
        /// </summary>
        public void UpdateComponent(WebOrderingComponent component)
        {
            if ((component.ComponentId.HasValue != false && component.ComponentId != Guid.Empty) && (component.ComponentExternalCode.HasValue == false || component.ComponentExternalCode == 0))
                component.ComponentExternalCode = _cacheManager.CALSAVOJson.CacheData.Components.FirstOrDefault(x => x.ComponentId == component.ComponentId)?.ExternalCode;

            if (component.ComponentExternalCode.HasValue != false && (component.ComponentExternalCode != 0 && (component.ComponentId.HasValue == false || component.ComponentId == Guid.Empty)))
            {
                // As with the other entities, an unmatched external code leaves this freshly
                // generated Guid as the component's Id.
                component.ComponentId = Guid.NewGuid();
                var incomingComponent = _cacheManager.CALSAVOJson.CacheData.Components.Where(x => x.ExternalCode == component.ComponentExternalCode);
                if (incomingComponent.Any())
                {
                    incomingComponent.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_component_externalcode_found, component.ComponentExternalCode));
                    component.ComponentId = incomingComponent.FirstOrDefault(x => x.ExternalCode == component.ComponentExternalCode)?.ComponentId;
                }
            }
            // Serving options run whether or not the component itself changed; they are also
            // reached directly from order items through the same method.
            component.ServingOptions?.ForEach(x => UpdateServingOption(x));
        }
        public void UpdateGratuity(WebOrderingGratuity gratuity)
        {

            // Gratuities follow the same two steps, matched against the cached gratuity list.
            if (gratuity.GratuityId != Guid.Empty && (gratuity.GratuityExternalCode.HasValue == false || gratuity.GratuityExternalCode == 0))
                gratuity.GratuityExternalCode = _cacheManager.CALSAVOJson.CacheData.Gratuities.FirstOrDefault(x => x.GratuityId == gratuity.GratuityId)?.ExternalCode;

            if (gratuity.GratuityExternalCode.HasValue != false && (gratuity.GratuityExternalCode != 0 && gratuity.GratuityId == Guid.Empty))
            {
                gratuity.GratuityId = Guid.NewGuid();
                var incomingGratuity = _cacheManager.CALSAVOJson.CacheData.Gratuities.Where(x => x.ExternalCode == gratuity.GratuityExternalCode);
                if (incomingGratuity.Any())
                {
                    incomingGratuity.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_gratuity_externalcode_found, gratuity.GratuityExternalCode));
                    gratuity.GratuityId = incomingGratuity.FirstOrDefault(x => x.ExternalCode == gratuity.GratuityExternalCode).GratuityId;
                }
            }
        }
        /// <summary>
        /// Menu and menu item are reconciled independently; an unresolved menu does not stop the
        /// menu item from being looked up.
        /// </summary>
        public void UpdateOrderItem(WebOrderingOrderItem orderItem)
        {
            if (orderItem.MenuId != Guid.Empty && (orderItem.MenuExternalCode.HasValue == false || orderItem.MenuExternalCode == 0))
                orderItem.MenuExternalCode = _cacheManager.CALSAVOJson.CacheData.Menus.FirstOrDefault(x => x.MenuId == orderItem.MenuId)?.ExternalCode;

            if (orderItem.MenuExternalCode.HasValue != false && (orderItem.MenuExternalCode != 0 && orderItem.MenuId == Guid.Empty))
            {
                orderItem.MenuId = Guid.NewGuid();
                var incomingMenu = _cacheManager.CALSAVOJson.CacheData.Menus.Where(x => x.ExternalCode == orderItem.MenuExternalCode);
                if (incomingMenu.Any())
                {
                    incomingMenu.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_menu_externalcode_found, orderItem.MenuExternalCode));
                    orderItem.MenuId = incomingMenu.FirstOrDefault(x => x.ExternalCode == orderItem.MenuExternalCode).MenuId;
                }
            }

            // MenuItemId is matched against the cached menu-item list, not the menu list used
            // above.
            if (orderItem.MenuItemId != Guid.Empty && (orderItem.MenuItemExternalCode.HasValue == false || orderItem.MenuItemExternalCode == 0))
                orderItem.MenuItemExternalCode = _cacheManager.CALSAVOJson.CacheData.MenuItems.FirstOrDefault(x => x.MenuItemId == orderItem.MenuItemId)?.ExternalCode;

            if (orderItem.MenuItemExternalCode.HasValue != false && (orderItem.MenuItemExternalCode != 0 && orderItem.MenuItemId == Guid.Empty))
            {
                orderItem.MenuItemId = Guid.NewGuid();
                var incomingMenuItem = _cacheManager.CALSAVOJson.CacheData.MenuItems.Where(x => x.ExternalCode == orderItem.MenuItemExternalCode);
                if (incomingMenuItem.Any())
                {
                    incomingMenuItem.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_menuitem_externalcode_found, orderItem.MenuItemExternalCode));
                    orderItem.MenuItemId = incomingMenuItem.FirstOrDefault(x => x.ExternalCode == orderItem.MenuItemExternalCode).MenuItemId;
                }
            }

            // Adjustments, components and serving options of the item are processed after its menu
            // references, each through its own method.
            orderItem.Adjustments?.ForEach(x => UpdateAdjustment(x));

            orderItem.Components?.ForEach(x => UpdateComponent(x));

            orderItem.ServingOptions?.ForEach(x => UpdateServingOption(x));
        }
        /// <summary>
        /// Payment options use the same two steps, matched against the cached payment-option list.
        /// </summary>
        public void UpdatePayment(WebOrderingPayment payment)
        {
            if (payment.PaymentOptionId != Guid.Empty && (payment.PaymentOptionExternalCode.HasValue == false || payment.PaymentOptionExternalCode == 0))
                payment.PaymentOptionExternalCode = _cacheManager.CALSAVOJson.CacheData.PaymentOptions.FirstOrDefault(x => x.PaymentOptionId == payment.PaymentOptionId)?.ExternalCode;

            if (payment.PaymentOptionExternalCode.HasValue != false && (payment.PaymentOptionExternalCode != 0 && payment.PaymentOptionId == Guid.Empty))
            {
                payment.PaymentOptionId = Guid.NewGuid();
                var incomingPaymentOption = _cacheManager.CALSAVOJson.CacheData.PaymentOptions.Where(x => x.ExternalCode == payment.PaymentOptionExternalCode);
                if (incomingPaymentOption.Any())
                {
                    incomingPaymentOption.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_payment_option_externalcode_found, payment.PaymentOptionExternalCode));
                    payment.PaymentOptionId = incomingPaymentOption.FirstOrDefault(x => x.ExternalCode == payment.PaymentOptionExternalCode).PaymentOptionId;
                }
            }
        }
        /// <summary>
        /// ServingOptionId is nullable, and null is handled like Guid.Empty in both conditions.
        /// </summary>
        public void UpdateServingOption(WebOrderingServingOption servingOption)
        {
            if ((servingOption.ServingOptionId.HasValue != false && servingOption.ServingOptionId != Guid.Empty) && (servingOption.ServingOptionExternalCode.HasValue == false || servingOption.ServingOptionExternalCode == 0))
                servingOption.ServingOptionExternalCode = _cacheManager.CALSAVOJson.CacheData.ServingOptions.FirstOrDefault(x => x.ServingOptionId == servingOption.ServingOptionId)?.ExternalCode;

            if (servingOption.ServingOptionExternalCode.HasValue != false && (servingOption.ServingOptionExternalCode != 0 && (servingOption.ServingOptionId.HasValue == false || servingOption.ServingOptionId == Guid.Empty)))
            {
                servingOption.ServingOptionId = Guid.NewGuid();
                var incomingServingOptions = _cacheManager.CALSAVOJson.CacheData.ServingOptions.Where(x => x.ExternalCode == servingOption.ServingOptionExternalCode);
                if (incomingServingOptions.Any())
                {
                    incomingServingOptions.ThrowIf(null, x => x.ToList().Count > 1, String.Format(CommonResource.webordering_duplicate_serving_option_externalcode_found, servingOption.ServingOptionExternalCode));
                    // If the duplicate check passes with a single match, the Id is replaced with
                    // that cached serving option's Id; otherwise the random Guid from above stays.
                    servingOption.ServingOptionId = incomingServingOptions.FirstOrDefault(x => x.ExternalCode == servingOption.ServingOptionExternalCode)?.ServingOptionId;
                }
            }
        }
    }
}
