/*
 * Serializable data contract placing a menu item in a category, with an active flag and an
 * optional DisplayOrder.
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
    public partial class MenuItemCategoryItems
    {
        [DataMember]
        public System.Guid MenuItemCategoryItemId { get; set; }
        /// <summary>
        /// Both link Guids are nullable, so a row may arrive with no category or no menu item.
        /// Check HasValue before using either one.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> MenuItemCategoryId { get; set; }
        [DataMember]
        public Nullable<System.Guid> MenuItemId { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public Nullable<int> DisplayOrder { get; set; }
    }
}
