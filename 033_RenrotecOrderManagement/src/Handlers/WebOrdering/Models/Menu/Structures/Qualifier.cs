/*
 * A qualifier listing menu item ids as strings with a required order item quantity.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class Qualifier
    {
        public string[] MenuItemIds { get; set; }
        public string Name { get; set; }
        public int OrderItemQuantityRequired { get; set; }
        public string QualifierId { get; set; }
    }
}
