/*
 * Serves "sites/servingOptionCategories" from the cached menu. The base handler receives the
 * cached menu service. GetMenuPart takes the ServingOptionCategory array from the menu's data
 * definitions, and GetSelectableMenuPartId returns each category's ServingOptionCategoryId as the
 * Guid the base class asks for.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteServingOptionCategoriesHandler : CachedMenuHandler<ServingOptionCategory>
    {
        public SiteServingOptionCategoriesHandler(ICachedMenuService cachedMenuService) : base(cachedMenuService) { }

        protected override string HandlerType
            => "sites/servingOptionCategories";

        /// <summary>
        /// Any missing level along the ?. chain makes the result null instead of throwing.
        /// </summary>
        protected override ServingOptionCategory[] GetMenuPart(CachedMenu menu)
            => menu?.RenrotecMenuConfiguration?.DataDefinitions?.ServingOptionCategories?.ServingOptionCategory;

        protected override Guid GetSelectableMenuPartId(ServingOptionCategory menuPart)
            => menuPart.ServingOptionCategoryId;
    }
}
