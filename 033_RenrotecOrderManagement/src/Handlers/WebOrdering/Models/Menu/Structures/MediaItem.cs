/*
 * Identifies a media item by Guid, with its display type as text.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MediaItem
    {
        public string MediaDisplayType { get; set; }
        public Guid MediaItemId { get; set; }
    }
}
