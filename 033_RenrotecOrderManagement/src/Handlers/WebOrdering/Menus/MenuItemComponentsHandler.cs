/*
 * Answers a web-ordering request for the components of one menu item, taken from the cached menu
 * configuration. CanHandle routes only requests whose type equals the Type string here to Handle.
 * Handle deserializes the token and confirms the item is listed in the requested menu. It then
 * gathers the item's component ids and returns the matching component definitions. A missing
 * request, menu or menu item raises InvalidOperationException.
 */
using Renrotec.Common.Exceptions.Resources;
using Renrotec.OrderManagement.Data;
using Renrotec.OrderManagement.Data.WebOrdering;
using Renrotec.OrderManagement.Handlers.Contracts;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using Newtonsoft.Json.Linq;
using CyvoFen.Framework.Core.Extensions;
using System;
using System.Linq;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Menus
{
    public class MenuItemComponentsHandler : IWebOrderHandler<Component[]>
    {
        private readonly ICachedMenuService _cachedMenuService;

        public MenuItemComponentsHandler(ICachedMenuService cachedMenuService)
        {
            _cachedMenuService = cachedMenuService.ThrowIfNull(nameof(cachedMenuService));
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        /// <summary>
        /// Route key compared case-sensitively by CanHandle.
        /// </summary>
        public string Type => "menus/items/components";

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(Type, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public Component[] Handle(JToken token)
        {
            // A token that deserializes to null skips the lookups and ends in the not-found
            // exception.
            var menuRequest = token.ToObject<MenuItemRequest>();
            if (menuRequest != null)
            {
                var cachedMenu = _cachedMenuService.GetMenu();
                // Only the first menu with an equal MenuId is considered.
                var menuInfo = cachedMenu?.RenrotecMenuConfiguration?.MenuDefinitions?.Menu?.FirstOrDefault(menu => Equals(menu.MenuId, menuRequest.MenuId));
                if (menuInfo != null)
                {
                    // Flattens the item ids across the menu's categories, skipping categories with
                    // no item list, and takes the first equal to ItemId; the result is null when
                    // the menu does not list the item.
                    var selectedMenuItemId = menuInfo?.MenuMenuCategories?.MenuMenuCategory
                        .Where(category => category?.MenuItemCategory?.MenuItemCategoryItems?.MenuItemCategoryItem != null)
                        .SelectMany(category =>
                        category?.MenuItemCategory?.MenuItemCategoryItems?.MenuItemCategoryItem.Select(
                            item => item.MenuItem.MenuItemId))
                        .FirstOrDefault(itemId => Equals(itemId, menuRequest.ItemId));
                    if (selectedMenuItemId != null && menuRequest.ItemId == selectedMenuItemId.Value)
                    {
                        // Takes the id of every component of the item, with no category filter;
                        // Distinct removes repeats, so ids 7, 7 and 9 become [7, 9].
                        var componentIds = cachedMenu?.RenrotecMenuConfiguration?.DataDefinitions?.MenuItems?.MenuItem
                            .Where(item => Equals(item.MenuItemId, selectedMenuItemId.Value))
                            .SelectMany(item => item.Components).Select(component => component.ComponentId).Distinct().ToArray();
                        // The result follows the order of the Components definitions, and an item
                        // with no components gives an empty array.
                        return cachedMenu?.RenrotecMenuConfiguration?.DataDefinitions?.Components?.Component.Where(
                            component => componentIds.Any(id =>
                                Equals(id, component.ComponentId))).ToArray();
                    }
                }
            }
            // Thrown when the request, the menu or the item within that menu cannot be found.
            throw new InvalidOperationException(CommonResource.webordering_data_not_found);
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            // Forwards the untyped interface call to the typed overload, so both share one lookup
            // path.
            return Handle(token);
        }
    }
}
