/*
 * Serves the components of the cached menu through the CachedMenuHandler base. It supplies the
 * request type, the way to pull the component array out of a menu, and each component's id for
 * selection.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    /// <summary>
    /// Returns the components of the cached menu for "sites/components".
    /// </summary>
    public class SiteComponentsHandler : CachedMenuHandler<Component>
    {
        public SiteComponentsHandler(ICachedMenuService cachedMenuService) : base(cachedMenuService) { }

        protected override string HandlerType
            => "sites/components";

        protected override Component[] GetMenuPart(CachedMenu menu)
            => menu?.RenrotecMenuConfiguration?.DataDefinitions?.Components?.Component;

        protected override Guid GetSelectableMenuPartId(Component menuPartItem)
            => menuPartItem.ComponentId;
    }
}
