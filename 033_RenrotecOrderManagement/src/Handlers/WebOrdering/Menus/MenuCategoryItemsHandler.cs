/*
 * Returns the menu items of one category within one menu. Handle reads a menu ID and a category ID
 * from the JSON token and finds that menu in the cached configuration. It then finds the category
 * among that menu's own category links and maps the item IDs under it to the shared item
 * definitions. A null request, an unknown menu, or a category not linked to that menu each end in
 * the same InvalidOperationException.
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
    public class MenuCategoryItemsHandler : IWebOrderHandler<MenuItem[]>
    {
        private readonly ICachedMenuService _cachedMenuService;

        public MenuCategoryItemsHandler(ICachedMenuService cachedMenuService)
        {
            _cachedMenuService = cachedMenuService.ThrowIfNull(nameof(cachedMenuService));
        }
        public bool IsLoggable => false;
        public bool AuditLogEnabled => false;
        public string Type => "menus/categories/items";

        public bool CanHandle(WebOrderingRequest request)
        {
            return string.Equals(Type, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            throw new NotSupportedException();
        }

        public MenuItem[] Handle(JToken token)
        {
            MenuItemCategoryRequest menuRequest = token.ToObject<MenuItemCategoryRequest>();

            // This is false when the token deserializes to null, and that case falls through to
            // the not-found exception.
            if (menuRequest is MenuItemCategoryRequest)
            {
                var cachedMenu = _cachedMenuService.GetMenu();
                var menu = cachedMenu?.RenrotecMenuConfiguration?.MenuDefinitions?.Menu
                    .FirstOrDefault(menuInfo => Equals(menuInfo.MenuId, menuRequest.MenuId));

                if (menu != null)
                {
                    // Only this menu's links are searched, so a category that is defined globally
                    // but not attached to this menu counts as not found.
                    var menuMenuCategory = menu?.MenuMenuCategories?.MenuMenuCategory.FirstOrDefault((menuCategory) =>
                                                   Equals(menuCategory?.MenuItemCategory?.MenuItemCategoryId, menuRequest.CategoryId));

                    if (menuMenuCategory != null)
                    {
                        // Item links are deduplicated, so links X, Y, X give {X, Y}.
                        var selectedItemIds = menuMenuCategory?.MenuItemCategory?.MenuItemCategoryItems?.MenuItemCategoryItem?
                            .Select(item => item.MenuItem.MenuItemId).Distinct().ToArray();

                        // Items keep the order of the shared definitions. A category with no item
                        // links returns an empty array rather than throwing.
                        return cachedMenu?.RenrotecMenuConfiguration?.DataDefinitions?.MenuItems?.MenuItem
                            .Where((item) => selectedItemIds?.Any((selectedId) => Equals(selectedId, item.MenuItemId)) == true)
                            .ToArray();
                    }
                }
            }

            throw new InvalidOperationException(CommonResource.webordering_data_not_found);
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
