/*
 * Game settings with an untyped games array and a purchase item id held as text.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class GameDefinitions
    {
        public bool Enabled { get; set; }
        public object[] Games { get; set; }
        public string PurchaseMenuItemId { get; set; }
    }
}
