/*
 * Full serializable data contract for a menu item category: name and description, display order,
 * flags for the guest, staff and convenience-center views, a background color, and links to its
 * tag, its media items and a list of adjustment reason ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
 using Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class MenuItemCategory
    {
        /// <summary>
        /// Starts each new instance with an empty tag object so that MenuItemCategoryTag is not
        /// null. A serializer that skips constructors, such as DataContractSerializer, does not get
        /// this default.
        /// </summary>
        public MenuItemCategory()
        {
            MenuItemCategoryTag = new CollapsedMenuItemCategoryTag();
        }
        [DataMember]
        public Guid MenuItemCategoryId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int? ExternalCode { get; set; }
        [DataMember]
        public int? DisplayOrder { get; set; }
        [DataMember]
        public bool ShouldUpSell { get; set; }
        /// <summary>
        /// This property has no DataMember attribute, so it stays out of the data contract form.
        /// There, the tag id travels only inside the nested tag object.
        /// </summary>
        public Guid? MenuItemCategoryTagId { get; set; }
        [DataMember]
        public bool IsPaymentPreAuthRequired { get; set; }
        [DataMember]
        public bool DisplayInGuestUI { get; set; }
        [DataMember]
        public bool DisplayInStaffUI { get; set; }
        [DataMember]
        public string BackgroundColor { get; set; }
        [DataMember]
        public bool DisplayInConvenienceCenter { get; set; }

        [DataMember]
        public CollapsedMenuItemCategoryTag MenuItemCategoryTag { get; set; }
        [DataMember]
        public MenuItemCategoryMediaItems MenuItemCategoryMediaItems { get; set; }
        [DataMember]
        public List<Guid> MenuItemCategoryAdjustmentReasonInclusions  { get; set; }
    }
}
