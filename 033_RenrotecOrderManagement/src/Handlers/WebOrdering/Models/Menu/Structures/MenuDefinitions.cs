/*
 * Wrapper holding menu info entries in an array property named Menu.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuDefinitions
    {
        public MenuInfo[] Menu { get; set; }
    }
}
