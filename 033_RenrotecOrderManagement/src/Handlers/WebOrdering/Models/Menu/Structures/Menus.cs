/*
 * Menu info array under the name Menu, the same shape as MenuDefinitions.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Menus
    {
        public MenuInfo[] Menu { get; set; }
    }
}
