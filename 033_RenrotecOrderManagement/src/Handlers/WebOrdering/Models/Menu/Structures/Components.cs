/*
 * Wrapper holding the menu's component array under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Components
    {
        public Component[] Component { get; set; }
    }
}
