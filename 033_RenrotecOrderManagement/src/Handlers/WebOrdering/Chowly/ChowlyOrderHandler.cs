/*
 * Turns a delivery platform's order into a web ordering check and creates it through an internal
 * CheckCreateHandler. It answers with the order's uuid and the site's volume time. Handle(JToken)
 * deserializes the order, then reads the site's configuration from the cached system settings
 * through GetConfiguration. It stops when the integration is disabled. Otherwise it picks the area
 * from the matching delivery platform or the default, builds memos and order items from the
 * order's mapping (each item through ToOrderItem), and may add a delivery-fee item. The check is
 * handed on as a JToken, so the create flow's own validation applies to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.DAL.DTO;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Checks;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Chowly;
using Renrotec.OrderManagement.Services.Checks.Contracts;
using Renrotec.SessionManagement;
using CyvoFen.Framework.Core.Extensions;
using Newtonsoft.Json.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Chowly
{
    /// <summary>
    /// Handles "chowly/order": turns an order of the delivery platform into a web check (through
    /// the "checks/create" flow) and answers with the order's uuid and the site's volume time.
    /// </summary>
    public class ChowlyOrderHandler : IWebOrderHandler<WebChowlyOrderRequest>
    {
        private const string HandlerType = "chowly/order";
        private readonly ICheckService _checkService;
        private readonly ICacheManager _cacheManager;
        /// <summary>
        /// Built in the constructor from this handler's own services, so order creation here runs
        /// the checks/create logic.
        /// </summary>
        private readonly CheckCreateHandler _checkCreateHandler;

        public ChowlyOrderHandler(ICheckService checkService,
            IOrderManager orderManager,
            ISessionManager sessionManager,
            IWebOrderingValidationService webOrderingValidationService,
            IWebOrderingCompatibilityManager webOrderingCompatibilityManager,
            ICacheManager cacheManager)
        {
            _checkService = checkService.ThrowIfNull(nameof(checkService));
            _cacheManager = cacheManager.ThrowIfNull(nameof(cacheManager));
            _checkCreateHandler = new CheckCreateHandler(checkService, orderManager, sessionManager, webOrderingValidationService, webOrderingCompatibilityManager);
        }

        public bool IsLoggable => true;
        public bool AuditLogEnabled => true;
        public string Type => HandlerType;

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(HandlerType, request.Type, StringComparison.InvariantCulture);
        }

        public WebChowlyOrderRequest Handle(JToken token)
        {
            // A null token gives a null order, which the next line rejects with the invalid-check
            // message.
            var order = token?.ToObject<ChowlyOrder>();
            order.ThrowIfNull(CommonResource.webordering_invalid_check);

            var configuration = GetConfiguration();
            if (!configuration.Enabled)
            {
                throw new InvalidOperationException(CommonResource.webordering_data_not_available);
            }

            // Platform names compare case-insensitively. With no match, platform is null and the
            // area falls back to the configured default.
            var platform = configuration.DeliveryPlatforms?.FirstOrDefault(p => string.Equals(p.Name, order.PlatformName, StringComparison.InvariantCultureIgnoreCase));
            var customer = order.Payload?.Customer;
            var info = order.Payload?.Info;

            // Area is the platform's area, else the configured default, else Guid.Empty. Any
            // service type other than "delivery" (case-insensitive), including a missing one,
            // becomes takeout. Memos hold the platform name, info id, special and pickup
            // instructions, then the titles of mapping entries that carry only an open item. Blank
            // entries are dropped, so a null info id and empty instructions leave just the
            // platform name. Only entries with an Item become order items.
            var check = new WebOrderingCheck
            {
                AreaId = platform?.AreaId ?? configuration.DefaultAreaId ?? Guid.Empty,
                OrderType = string.Equals(info?.ServiceType, "delivery", StringComparison.InvariantCultureIgnoreCase) ? OrderType.Delivery : OrderType.Takeout,
                GuestName = customer?.Name,
                GuestPhoneNumber = customer?.Phone,
                Memos = new[] { order.PlatformName, info?.Id, customer?.SpecialInstructions, info?.PickupInstructions }
                    .Concat((order.Mapping ?? new List<ChowlyOrderMappingItem>()).Where(m => m.Item == null && m.OpenItem != null).Select(m => m.OpenItem.Title))
                    .Where(memo => !string.IsNullOrWhiteSpace(memo)).ToList(),
                OrderItems = (order.Mapping ?? new List<ChowlyOrderMappingItem>()).Where(m => m.Item != null)
                    .Select(m => ToOrderItem(m, configuration.DefaultMenuId)).ToList()
            };

            // The fee line is added only when a fee menu item is configured and the charge is
            // above zero, with a null charge counting as zero. So info is non-null inside the
            // block.
            if (configuration.DeliveryFeeMenuItemId.HasValue && (info?.DeliveryCharge ?? 0) > 0)
            {
                check.OrderItems.Add(new WebOrderingOrderItem
                {
                    MenuId = configuration.DefaultMenuId ?? Guid.Empty,
                    MenuItemId = configuration.DeliveryFeeMenuItemId.Value,
                    Price = info.DeliveryCharge,
                    Quantity = 1
                });
            }

            // The create handler's return value is discarded. An exception it throws propagates,
            // so no uuid is returned for a rejected check.
            _checkCreateHandler.Handle(JToken.FromObject(check));

            // VolumeTime is read from the check service after creation, not from the created
            // check.
            return new WebChowlyOrderRequest { Uuid = order.Uuid, VolumeTime = _checkService.GetSiteVolumeTime() };
        }

        object IWebOrderHandler.Handle(JToken token) => Handle(token);

        /// <summary>
        /// The platform's pos_id is the menu item (or component) id, or its external code.
        /// </summary>
        private static WebOrderingOrderItem ToOrderItem(ChowlyOrderMappingItem mapping, Guid? menuId)
        {
            // id and code are shared by the component lambda and the item checks below. Each
            // TryParse overwrites them, and ToList runs the lambda before the item's own PosId is
            // parsed.
            Guid id;
            int code;
            // Mapping price and quantity override the item's price and the default of 1. A
            // non-null NotesArray wins over Notes even when it is empty.
            var orderItem = new WebOrderingOrderItem
            {
                MenuId = menuId ?? Guid.Empty,
                MenuItemName = mapping.Item.ExternalTitle,
                Price = mapping.Price ?? mapping.Item.Price,
                Quantity = mapping.Quantity ?? 1,
                Memos = mapping.NotesArray ?? (string.IsNullOrWhiteSpace(mapping.Notes) ? new List<string>() : new List<string> { mapping.Notes }),
                Components = (mapping.Mods ?? new List<ChowlyOrderMod>()).Select(mod => new WebOrderingComponent
                {
                    ComponentId = Guid.TryParse(mod.PosId, out id) ? id : (Guid?)null,
                    ComponentExternalCode = int.TryParse(mod.PosId, out code) ? code : (int?)null,
                    ComponentName = mod.ExternalTitle,
                    Price = mod.Price
                }).ToList()
            };
            // The item's PosId is tried as a Guid first, then as an int; for example, "1005"
            // becomes MenuItemExternalCode 1005. Anything else stops the whole order with the
            // invalid-menu-item message.
            if (Guid.TryParse(mapping.Item.PosId, out id))
            {
                orderItem.MenuItemId = id;
            }
            else if (int.TryParse(mapping.Item.PosId, out code))
            {
                orderItem.MenuItemExternalCode = code;
            }
            else
            {
                throw new InvalidOperationException(CommonResource.webordering_invalid_menu_item);
            }
            return orderItem;
        }

        /// <summary>
        /// The site's Chowly settings come down with the other system settings under the "Chowly."
        /// prefix; the per-platform overrides come with the CALSAVO data.
        /// </summary>
        private ChowlyConfigurationData GetConfiguration()
        {
            // The cached data is read once. setting looks up a system setting by its prefixed name
            // and returns null when absent.
            var data = _cacheManager.CALSAVOJson.CacheData;
            Func<string, string> setting = name => data.SystemSettings.FirstOrDefault(x => x.Name == "Chowly." + name)?.Value;
            // guidSetting treats missing, unparsable and Guid.Empty values alike as null, so the
            // ?? fallbacks in Handle take over.
            Func<string, Guid?> guidSetting = name => { Guid value; return Guid.TryParse(setting(name), out value) && value != Guid.Empty ? value : (Guid?)null; };
            bool enabled;

            return new ChowlyConfigurationData
            {
                Enabled = bool.TryParse(setting("IsChowlyPlatformEnabled"), out enabled) && enabled,
                APIKey = setting("APIKey"),
                DefaultAreaId = guidSetting("DefaultAreaId"),
                DefaultPaymentOptionId = guidSetting("DefaultPaymentOptionId"),
                DeliveryFeeMenuItemId = guidSetting("DeliveryFeeMenuItemId"),
                DeliveryPlatforms = (data.WebOrderingChowlyDeliveryPlatforms ?? new List<MELVAVEL.DTOAdapter.CALSAVOModels.WebOrderingChowlyDeliveryPlatforms>())
                    .Select(p => new ChowlyDeliveryPlatform
                    {
                        Name = data.DeliveryPlatforms?.FirstOrDefault(d => d.DeliveryPlatformId == p.DeliveryPlatformId)?.Name,
                        AreaId = p.AreaId,
                        PaymentOptionId = p.PaymentOptionId
                    }).ToList()
            };
        }
    }
}
