/*
 * Serves "sites/servingOptions" from the cached menu. The base handler receives the cached menu
 * service. GetMenuPart takes the ServingOption array from the menu's data definitions, and
 * GetSelectableMenuPartId returns each option's ServingOptionId as the Guid the base class asks
 * for.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    public class SiteServingOptionsHandler : CachedMenuHandler<ServingOption>
    {
        public SiteServingOptionsHandler(ICachedMenuService cachedMenuService) : base(cachedMenuService) { }

        protected override string HandlerType
            => "sites/servingOptions";

        /// <summary>
        /// A null menu or any missing section gives null rather than an exception.
        /// </summary>
        protected override ServingOption[] GetMenuPart(CachedMenu menu)
            => menu?.RenrotecMenuConfiguration?.DataDefinitions?.ServingOptions?.ServingOption;

        protected override Guid GetSelectableMenuPartId(ServingOption menuPartItem)
            => menuPartItem.ServingOptionId;
    }
}
