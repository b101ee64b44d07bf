/*
 * Places a menu item category on a menu, with a featured flag.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuMenuCategory
    {
        public bool IsFeatured { get; set; }
        public MenuItemCategory MenuItemCategory { get; set; }
    }
}
