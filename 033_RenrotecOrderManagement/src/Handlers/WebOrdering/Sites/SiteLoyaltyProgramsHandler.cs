/*
 * Serves the loyalty programs of the cached menu through the CachedMenuHandler base. It supplies
 * the request type, the programs array of a menu and each program's id for selection.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures;
using Renrotec.OrderManagement.Services.Menus.Contract;
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Sites
{
    /// <summary>
    /// Returns the loyalty programs of the cached menu for "sites/loyaltyPrograms".
    /// </summary>
    public class SiteLoyaltyProgramsHandler : CachedMenuHandler<Program>
    {
        public SiteLoyaltyProgramsHandler(ICachedMenuService cachedMenuService) : base(cachedMenuService) { }

        protected override string HandlerType
            => "sites/loyaltyPrograms";

        protected override Program[] GetMenuPart(CachedMenu menu)
            => menu?.RenrotecMenuConfiguration?.DataDefinitions?.Programs;

        protected override Guid GetSelectableMenuPartId(Program menuPartItem)
            => Guid.TryParse(menuPartItem.ProgramId, out var programId) ? programId : Guid.Empty;
    }
}
