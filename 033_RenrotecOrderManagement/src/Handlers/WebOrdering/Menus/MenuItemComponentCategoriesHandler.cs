/*
 * Answers a web-ordering request for the component categories of one menu item, read from the
 * cached menu configuration. CanHandle accepts only requests whose type is exactly the Type string
 * here. Handle then deserializes the JSON token and checks that the item is listed in the
 * requested menu. It returns the category definitions used by that item's components. A missing
 * request, menu or menu item ends in an InvalidOperationException rather than a result.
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
    public class MenuItemComponentCategoriesHandler : IWebOrderHandler<ComponentCategory[]>
    {
        private readonly ICachedMenuService _cachedMenuService;

        public MenuItemComponentCategoriesHandler(ICachedMenuService cachedMenuService)
        {
            _cachedMenuService = cachedMenuService.ThrowIfNull(nameof(cachedMenuService));
        }

        public bool IsLoggable => false;

        public bool AuditLogEnabled => false;

        /// <summary>
        /// Route key matched by CanHandle; the InvariantCulture comparison is case-sensitive, so
        /// "Menus/items/componentCategories" would not be routed here.
        /// </summary>
        public string Type => "menus/items/componentCategories";

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(Type, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            throw new NotImplementedException();
        }

        public ComponentCategory[] Handle(JToken token)
        {
            // The token is expected to carry MenuId and ItemId; a token that deserializes to null
            // skips every lookup and falls through to the not-found exception.
            var menuRequest = token.ToObject<MenuItemRequest>();
            if (menuRequest != null)
            {
                var cachedMenu = _cachedMenuService.GetMenu();
                // Only the first menu with an equal MenuId is searched; any later menu with the
                // same id is ignored.
                var menuInfo = cachedMenu?.RenrotecMenuConfiguration?.MenuDefinitions?.Menu?.FirstOrDefault(menu => Equals(menu.MenuId, menuRequest.MenuId));
                if (menuInfo != null)
                {
                    // Flattens the item ids of the menu's categories, skipping categories with no
                    // item list, and keeps the first one equal to the requested ItemId; asking for
                    // item 42 from a menu listing only 10 and 11 gives null.
                    var selectedMenuItemId = menuInfo?.MenuMenuCategories?.MenuMenuCategory
                        .Where(category => category?.MenuItemCategory?.MenuItemCategoryItems?.MenuItemCategoryItem != null)
                        .SelectMany(category =>
                        category?.MenuItemCategory?.MenuItemCategoryItems?.MenuItemCategoryItem.Select(
                            item => item.MenuItem.MenuItemId))
                        .FirstOrDefault(itemId => Equals(itemId, menuRequest.ItemId));
                    // Only an item that the requested menu actually lists gets past this point,
                    // even if the item exists in the data definitions.
                    if (selectedMenuItemId != null && menuRequest.ItemId == selectedMenuItemId.Value)
                    {
                        // Gathers the category id of each component of the requested item,
                        // skipping components with no category; Distinct collapses repeats, so
                        // components in categories 3, 3 and 5 yield [3, 5].
                        var componentCategoryIds = cachedMenu?.RenrotecMenuConfiguration?.DataDefinitions?.MenuItems?.MenuItem
                            .Where(item => Equals(item.MenuItemId, menuRequest.ItemId))
                            .SelectMany(item => item.Components).Where(component => component?.ComponentCategory != null)
                            .Select(component => component.ComponentCategory.ComponentCategoryId).Distinct().ToArray();
                        // Returns the full category definitions whose ids were gathered, in the
                        // order of ComponentCategories rather than of the ids; an item with no
                        // categorised components gives an empty array.
                        return cachedMenu?.RenrotecMenuConfiguration?.DataDefinitions?.ComponentCategories?.ComponentCategory.Where(
                            componentCategory => componentCategoryIds.Any(id =>
                                Equals(id, componentCategory.ComponentCategoryId))).ToArray();
                    }
                }
            }
            // Reached when the request, the menu or the item within that menu is not found.
            throw new InvalidOperationException(CommonResource.webordering_data_not_found);
        } object IWebOrderHandler.Handle(JToken token)
        {
            // The untyped interface entry forwards here, so both paths share the same lookups and
            // exceptions.
            return Handle(token);
        }
    }
}
