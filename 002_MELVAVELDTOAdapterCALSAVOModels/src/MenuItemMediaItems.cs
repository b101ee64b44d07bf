/*
 * Serializable data contract attaching a media item to a menu item. It is shaped like
 * MenuItemCategoryMediaItems, with an int DisplayOrder and a required MediaItemPresentationTypeId
 * Guid.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class MenuItemMediaItems
    {
        [DataMember]
        public System.Guid MenuItemMediaItemId { get; set; }
        [DataMember]
        public System.Guid MenuItemId { get; set; }
        [DataMember]
        public System.Guid MediaItemId { get; set; }
        /// <summary>
        /// Plain int, so an unset order is serialized as 0.
        /// </summary>
        [DataMember]
        public int DisplayOrder { get; set; }
        [DataMember]
        public System.Guid MediaItemPresentationTypeId { get; set; }
    }
}
