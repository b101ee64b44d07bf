/*
 * Wrapper holding a category's media items under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemCategoryMediaItems
    {
        public MediaItem[] MenuItemCategoryMediaItem { get; set; }
    }
}
