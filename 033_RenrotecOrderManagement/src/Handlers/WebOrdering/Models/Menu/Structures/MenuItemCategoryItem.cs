/*
 * Wraps a single menu item inside a category's item list.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemCategoryItem
    {
        public MenuItem MenuItem { get; set; }
    }
}
