/*
 * Resolves a menu ID sent with a web-ordering request to the item categories that menu uses.
 * Handle turns the JSON token into a Guid and finds that menu in the cached configuration. It then
 * collects the distinct category IDs linked to the menu and returns the matching entries from the
 * shared category definitions. An unknown menu ends in InvalidOperationException.
 */
using Renrotec.Common.Exceptions.Resources;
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
    public class MenuCategoriesHandler : IWebOrderHandler<MenuItemCategory[]>
    {
        private readonly ICachedMenuService _cachedMenuService;

        public MenuCategoriesHandler(ICachedMenuService cachedMenuService)
        {
            _cachedMenuService = cachedMenuService.ThrowIfNull(nameof(cachedMenuService));
        }

        public bool IsLoggable => false;
        public bool AuditLogEnabled => false;
        public string Type => "menus/categories";

        public bool CanHandle(WebOrderingRequest request)
        {
            // This is an exact, case-sensitive match, so "menus/categories/items" requests go to
            // the other handler and not to this one.
            return string.Equals(Type, request.Type, StringComparison.InvariantCulture);
        }

        public WOAPIResponse Handle()
        {
            // Only the token overload does work here.
            throw new NotSupportedException();
        }

        public MenuItemCategory[] Handle(JToken token)
        {
            var menuId = token.ToObject<Guid>();
            var cachedMenu = _cachedMenuService.GetMenu();
            var menu = cachedMenu?.RenrotecMenuConfiguration?.MenuDefinitions?.Menu
                .FirstOrDefault(menuInfo => Equals(menuInfo.MenuId, menuId));
            
            if (menu != null)
            {
                // Null links and links without a category ID are skipped, and Distinct drops
                // repeats: links A, B, A, null give {A, B}.
                var selectedMenuCategoryIds = menu?.MenuMenuCategories?.MenuMenuCategory?
                    .Select(menuCategory => menuCategory?.MenuItemCategory?.MenuItemCategoryId)
                    .Where((id) => id.HasValue)
                    .Select(id => id.Value).Distinct().ToArray();               

                // The result follows the order of the category definitions, not the menu links:
                // definitions [C, B, A] with IDs {A, B} give [B, A]. A null ID array gives an
                // empty result.
                return cachedMenu?.RenrotecMenuConfiguration?.DataDefinitions?.MenuItemCategories?.MenuItemCategory
                    .Where((category) => selectedMenuCategoryIds?.Any((id) => Equals(category.MenuItemCategoryId, id)) == true)
                    .ToArray();
            }

            throw new InvalidOperationException(CommonResource.webordering_data_not_found);
        }

        object IWebOrderHandler.Handle(JToken token)
        {
            return Handle(token);
        }
    }
}
