/*
 * Serializable data contract for a menu item category. It holds a name and description, an
 * optional DisplayOrder, upsell and pre-authorization flags, guest and staff display flags, a
 * background color string, and an optional tag and external code.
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
    public partial class MenuItemCategories
    {
        [DataMember]
        public System.Guid MenuItemCategoryId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public Nullable<int> DisplayOrder { get; set; }
        [DataMember]
        public bool ShouldUpSell { get; set; }
        /// <summary>
        /// Nullable Guid matching the key name of MenuItemCategoryTags. Null leaves the category
        /// untagged.
        /// </summary>
        [DataMember]
        public Nullable<System.Guid> MenuItemCategoryTagId { get; set; }
        [DataMember]
        public bool IsPaymentPreAuthRequired { get; set; }
        [DataMember]
        public bool DsiplayInGuestUI { get; set; }
        [DataMember]
        public bool DisplayInStaffUI { get; set; }
        [DataMember]
        public string BackgroundColor { get; set; }
        [DataMember]
        public Nullable<int> ExternalCode { get; set; }
    }
}
