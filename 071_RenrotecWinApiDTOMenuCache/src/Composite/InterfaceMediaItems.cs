/*
 * Wraps an interface media item list that starts empty; it has no SetList, so callers replace it
 * through the property.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class InterfaceMediaItems
    {
        public InterfaceMediaItems()
        {
            InterfaceMediaItem = new List<InterfaceMediaItem>();
        }
        public List<InterfaceMediaItem> InterfaceMediaItem { get; set; }
    }
}
