/*
 * Represents one row linking a menu item to a media item, with its display type, a presentation
 * type id and a display order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItemMediaItem
    {
        public Guid MenuItemMediaItemId { get; set; }
        public Guid MenuItemId { get; set; }    //MenuItem_Id
        public Guid MediaItemId { get; set; }   //MediaItem_Id
        public Guid MediaDisplayTypeId { get; set; }    //MenuItemMediaItems_MediaDisplayType_Id
        /// <summary>
        /// Unlike MediaDisplayTypeId, this id has no navigation property on the class.
        /// </summary>
        public Guid MediaItemPresentationTypeId { get; set; }   //MenuItemMediaItems_MediaItemPresentationType_Id
        public Int32 DisplayOrder { get; set; }
        public virtual MediaDisplayType MediaDisplayType { get; set; }
        public virtual MediaItem MediaItem { get; set; }
    }
}
