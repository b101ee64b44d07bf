/*
 * Join row attaching a MediaItem to a Menu with an optional display position and a required
 * presentation type; all three keys have navigation properties, so each linked record can be
 * reached from the row.
 */
using System;
namespace Renrotec.DAL
{
    public class MenuMediaItem
    {
        public MenuMediaItem()
        {
        }
        public System.Guid MenuMediaItemId { get; set; }
        public System.Guid MenuId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public Nullable<int> DisplayOrder { get; set; }
        public System.Guid MediaItemPresentationTypeId { get; set; }
        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
        public virtual MediaItem MediaItem { get; set; }
        public virtual Menu Menu { get; set; }
    }
}
