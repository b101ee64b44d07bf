/*
 * Wrapper holding the array of menu items under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItems
    {
        public MenuItem[] MenuItem { get; set; }
    }
}
