/*
 * Wrapper holding the array of category tags under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemCategoryTags
    {
        public MenuItemCategoryTag[] MenuItemCategoryTag { get; set; }
    }
}
