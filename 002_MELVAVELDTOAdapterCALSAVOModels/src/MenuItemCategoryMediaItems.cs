/*
 * Serializable data contract attaching a media item to a menu item category. It has a DisplayOrder
 * and a presentation type matching the key name of MediaItemPresentationTypes.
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
    public partial class MenuItemCategoryMediaItems
    {
        [DataMember]
        public System.Guid MenuItemCategoryMediaItemId { get; set; }
        [DataMember]
        public System.Guid MenuItemCategoryId { get; set; }
        [DataMember]
        public System.Guid MediaItemId { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        /// <summary>
        /// Non-nullable, so every attachment carries a presentation type Guid.
        /// </summary>
        [DataMember]
        public System.Guid MediaItemPresentationTypeId { get; set; }
    }
}
