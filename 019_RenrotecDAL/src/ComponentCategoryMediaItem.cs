/*
 * Link row attaching one media item to a component category, with the display type, the optional
 * presentation type and the optional display order used to show it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Media item shown for a component category.
    /// </summary>
    public class ComponentCategoryMediaItem
    {
        public System.Guid ComponentCategoryMediaItemId { get; set; }
        public System.Guid ComponentCategoryId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public System.Guid MediaDisplayTypeId { get; set; }
        public Nullable<int> DisplayOrder { get; set; }
        /// <summary>
        /// Nullable here, unlike on the component media link, so a category image can have no
        /// presentation type.
        /// </summary>
        public Nullable<System.Guid> MediaItemPresentationTypeId { get; set; }
        public virtual ComponentCategory ComponentCategory { get; set; }
        public virtual MediaItem MediaItem { get; set; }
        public virtual MediaDisplayType MediaDisplayType { get; set; }
        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
    }
}
