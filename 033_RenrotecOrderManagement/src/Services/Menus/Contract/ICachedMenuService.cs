/*
 * Declares a parameterless accessor for the CachedMenu.
 */
using Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu;

namespace Renrotec.OrderManagement.Services.Menus.Contract
{
    public interface ICachedMenuService
    {
        CachedMenu GetMenu();
    }
}
