/*
 * Answers web-ordering requests of type "menus/items/servingOptions" by reading the cached menu.
 * Handle(JToken) deserializes a MenuItemRequest, finds the menu by MenuId, confirms the item is
 * listed in one of that menu's categories, gathers distinct serving option ids from the item's
 * component serving options, and returns the matching serving option definitions. If the request,
 * menu or item is not found, it throws InvalidOperationException.
 */
using System;
using System.Linq;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Menus
{
    /// <summary>
    /// Menu item serving options handler.
    /// </summary>
    public class MenuItemServingOptionsHandler : IWebOrderHandler<ServingOption[]>
    {
        private readonly ICachedMenuService _cachedMenuService;

        /// <summary>
        /// Initializes a new instance of the <see cref="MenuItemServingOptionsHandler"/> class.
        /// </summary>
        /// <param name="cachedMenuService">The cached menu service.</param>
        public MenuItemServingOptionsHandler(ICachedMenuService cachedMenuService)
        {
            _cachedMenuService = cachedMenuService.ThrowIfNull(nameof(cachedMenuService));
        }

        /// <inheritdoc />
        public bool IsLoggable => false;

        /// <inheritdoc />
        public bool AuditLogEnabled => false;

        /// <inheritdoc />
        public string Type => "menus/items/servingOptions";

        /// <inheritdoc />
        public bool CanHandle(WebOrderingRequest request)
        {
            // InvariantCulture comparison is case-sensitive, so "Menus/items/servingOptions" would
            // not match.
            return string.Equals(Type, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            // Only the JToken overload produces results.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        /// <exception cref="InvalidOperationException"></exception>
        public ServingOption[] Handle(JToken token)
        {
            var menuRequest = token.ToObject<MenuItemRequest>();
            if (menuRequest != null)
            {
                var cachedMenuItem = _cachedMenuService.GetMenu();
                var menuInfo = cachedMenuItem?.RenrotecMenuConfiguration?.MenuDefinitions?.Menu.FirstOrDefault(menu => Equals(menu.MenuId, menuRequest.MenuId));

                if (menuInfo != null)
                {
                    // Categories with a null item list are dropped before flattening, and
                    // FirstOrDefault yields null when no id matches.
                    var selectedMenuItemId = menuInfo.MenuMenuCategories?.MenuMenuCategory
                        .Select(category => category?.MenuItemCategory?.MenuItemCategoryItems?.MenuItemCategoryItem?.Select(item => item.MenuItem.MenuItemId))
                        .Where(itemIds => itemIds != null)
                        .SelectMany(itemIds => itemIds)
                        .FirstOrDefault(itemId => Equals(itemId, menuRequest.ItemId));

                    // An item defined in the data definitions but not placed in this menu is
                    // rejected here.
                    if (selectedMenuItemId.HasValue && menuRequest.ItemId == selectedMenuItemId.Value)
                    {
                        // Distinct merges ids repeated across components; for example, components
                        // with options 3, 3 and 5 give [3, 5].
                        var servingOptionIds = cachedMenuItem?.RenrotecMenuConfiguration?.DataDefinitions?.MenuItems?.MenuItem
                            .Where(item => Equals(item.MenuItemId, selectedMenuItemId.Value))
                            .SelectMany(item => item.MenuItemComponentServingOptions)
                            .Where(servingOption => servingOption.ServingOption != null)
                            .Select(servingOption => servingOption.ServingOption.ServingOptionId).Distinct().ToArray();

                        // Results follow the order of the ServingOptions list, not the order of
                        // the collected ids.
                        return cachedMenuItem?.RenrotecMenuConfiguration?.DataDefinitions?.ServingOptions?.ServingOption.Where(servingOption => servingOptionIds.Any(id => Equals(id, servingOption.ServingOptionId))).ToArray();
                    }
                }
            }
            // One failure covers a null request, an unknown menu and an item missing from the
            // menu.
            throw new InvalidOperationException(CommonResource.webordering_data_not_found);
        }

        /// <inheritdoc />
        object IWebOrderHandler.Handle(JToken token)
        {
            // The non-generic interface call is forwarded to the typed overload.
            return Handle(token);
        }
    }
}
