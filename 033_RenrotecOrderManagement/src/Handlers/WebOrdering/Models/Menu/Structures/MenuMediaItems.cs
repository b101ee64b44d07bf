/*
 * Wrapper holding a menu's media items under a singular property name.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuMediaItems
    {
        public MediaItem[] MenuMediaItem { get; set; }
    }
}
