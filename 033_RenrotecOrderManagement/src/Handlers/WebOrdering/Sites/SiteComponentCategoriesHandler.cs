/*
 * Serves the component categories of the cached menu through the CachedMenuHandler base. It
 * supplies the base with the request type, the way to pull this array out of a menu, and the id
 * that selects each entry.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    /// <summary>
    /// Returns the component categories of the cached menu for "sites/componentCategories".
    /// </summary>
    public class SiteComponentCategoriesHandler : CachedMenuHandler<ComponentCategory>
    {
        public SiteComponentCategoriesHandler(ICachedMenuService cachedMenuService) : base(cachedMenuService) { }

        protected override string HandlerType
            => "sites/componentCategories";

        protected override ComponentCategory[] GetMenuPart(CachedMenu menu)
            => menu?.RenrotecMenuConfiguration?.DataDefinitions?.ComponentCategories?.ComponentCategory;

        protected override Guid GetSelectableMenuPartId(ComponentCategory menuPartItem)
            => menuPartItem.ComponentCategoryId;
    }
}
