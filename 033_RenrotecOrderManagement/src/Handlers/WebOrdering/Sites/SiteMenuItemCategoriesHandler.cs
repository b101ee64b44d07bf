/*
 * Serves "sites/menuItemCategories" from the cached menu. The base handler receives the cached
 * menu service. GetMenuPart takes the MenuItemCategory array from the menu's data definitions, and
 * GetSelectableMenuPartId returns each entry's MenuItemCategoryId as the Guid the base class asks
 * for.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteMenuItemCategoriesHandler : CachedMenuHandler<MenuItemCategory>
    {
        public SiteMenuItemCategoriesHandler(ICachedMenuService cachedMenuService) : base(cachedMenuService) { }

        protected override string HandlerType
            => "sites/menuItemCategories";

        /// <summary>
        /// Each ?. step yields null when its level is missing, so a null menu or a missing section
        /// returns null instead of throwing.
        /// </summary>
        protected override MenuItemCategory[] GetMenuPart(CachedMenu menu)
            => menu?.RenrotecMenuConfiguration?.DataDefinitions?.MenuItemCategories?.MenuItemCategory;

        protected override Guid GetSelectableMenuPartId(MenuItemCategory menuPartItem)
            => menuPartItem.MenuItemCategoryId;
    }
}
