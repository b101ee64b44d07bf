/*
 * Serves "sites/menuItems" from the cached menu. The base handler receives the cached menu
 * service. GetMenuPart takes the MenuItem array from the menu's data definitions, and
 * GetSelectableMenuPartId returns each item's MenuItemId as the Guid the base class asks for.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteMenuItemsHandler : CachedMenuHandler<MenuItem>
    {
        public SiteMenuItemsHandler(ICachedMenuService cachedMenuService) : base(cachedMenuService) { }

        protected override string HandlerType
            => "sites/menuItems";

        /// <summary>
        /// A missing menu, configuration, definitions or MenuItems level gives null rather than an
        /// exception.
        /// </summary>
        protected override MenuItem[] GetMenuPart(CachedMenu menu)
            => menu?.RenrotecMenuConfiguration?.DataDefinitions?.MenuItems?.MenuItem;

        protected override Guid GetSelectableMenuPartId(MenuItem menuPartItem)
            => menuPartItem.MenuItemId;
    }
}
