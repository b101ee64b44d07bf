/*
 * A media show entry with display order, display seconds and string ids.
 */
namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MediaShowMediaItem
    {
        public int DisplayOrder { get; set; }
        public int DisplaySeconds { get; set; }
        public string MediaItemId { get; set; }
        public string MediaShowItemId { get; set; }
    }
}
