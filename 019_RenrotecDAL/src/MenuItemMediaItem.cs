/*
 * Join row attaching a MediaItem to a MenuItem at an integer display position with a presentation
 * type id. Unlike the category and menu variants, it has no navigation to the presentation type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace Renrotec.DAL
{
    public class MenuItemMediaItem
    {
        public MenuItemMediaItem()
        {
        }
        public System.Guid MenuItemMediaItemId { get; set; }
        public System.Guid MenuItemId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public int DisplayOrder { get; set; }
        public System.Guid MediaItemPresentationTypeId { get; set; }
        public virtual MediaItem MediaItem { get; set; }
        public virtual MenuItem MenuItem { get; set; }
    }
}
