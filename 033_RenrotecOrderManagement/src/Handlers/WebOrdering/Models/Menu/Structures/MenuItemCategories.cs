/*
 * Wrapper holding the array of menu item categories under a singular name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemCategories
    {
        public MenuItemCategory[] MenuItemCategory { get; set; }
    }
}
