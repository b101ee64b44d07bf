/*
 * Wrapper holding a category's item entries under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemCategoryItems
    {
        public MenuItemCategoryItem[] MenuItemCategoryItem { get; set; }
    }
}
