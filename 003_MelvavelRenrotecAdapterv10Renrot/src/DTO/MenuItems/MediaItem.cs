/*
 * Holds one media asset with its raw bytes and thumbnail, its display type and file type id, and
 * the menu items it is attached to. Only members marked DataMember take part in data-contract
 * serialization, so MenuItems is left out of that output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;

using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    [DataContract]
    public class MediaItem
    {
        [DataMember]
        [Key]
        public Guid MediaItemId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public MediaDisplayType MediaDisplayType { get; set; }
        [DataMember]
        public Guid MediaFileTypeId { get; set; }
        /// <summary>
        /// Carries the same MenuItemMediaItems name as the MenuItems join below and as
        /// MenuItem.MediaItems; MenuItemMediaItem also has its own DisplayOrder.
        /// </summary>
        [DataMember]
        [JoinTableProperty("MenuItemMediaItems")]
        public int DisplayOrder { get; set; }
        [DataMember]
        public string MediaType { get; set; }
        [DataMember]
        public byte[] MediaData { get; set; }
        [DataMember]
        public byte[] Thumbnail { get; set; }

        [JoinTable("MenuItemMediaItems")]
        public List<Renrotec.Integration.DTO.MenuItems.MenuItem> MenuItems { get; set; }
    }
}
