/*
 * Link row attaching one media item to a component, with its display type, presentation type and
 * display order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Media item shown for a component.
    /// </summary>
    public class ComponentMediaItem
    {
        public System.Guid ComponentMediaItemId { get; set; }
        public System.Guid ComponentId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public System.Guid MediaDisplayTypeId { get; set; }
        /// <summary>
        /// DisplayOrder is a plain int, so every link has an order value, which defaults to 0.
        /// </summary>
        public int DisplayOrder { get; set; }
        public System.Guid MediaItemPresentationTypeId { get; set; }
        public virtual Component Component { get; set; }
        public virtual MediaItem MediaItem { get; set; }
        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
    }
}
