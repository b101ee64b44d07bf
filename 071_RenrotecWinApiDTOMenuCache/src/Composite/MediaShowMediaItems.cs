/*
 * Wraps the media show list; it starts empty and has no SetList.
 */
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class MediaShowMediaItems
    {
        public MediaShowMediaItems()
        {
            MediaShowMediaItem = new List<MediaShowMediaItem>();
        }
        public List<MediaShowMediaItem> MediaShowMediaItem { get; set; }
    }
}
