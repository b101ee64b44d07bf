/*
 * Wrapper holding a menu's category entries under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuMenuCategories
    {
        public MenuMenuCategory[] MenuMenuCategory { get; set; }
    }
}
