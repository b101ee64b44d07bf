/*
 * Wrapper holding a menu item's media items under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemMediaItems
    {
        public MediaItem[] MenuItemMediaItem { get; set; }
    }
}
