/*
 * Data contract for a menu item category: display and UI flags, colour, optional tag and external
 * code, and the lists of its item placements, media items and promo items.
 */
namespace Renrotec.DAL.DTO.MenuItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    /// <summary>
    /// Menu item category with its items, tag, media and promos.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItemCategory : XMLSerializationBase
    {
        [DataMember]
        public Guid MenuItemCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so a category can have no display order at all; any code that sorts categories
        /// has to decide where nulls go.
        /// </summary>
        [DataMember]
        public int? DisplayOrder { get; set; }

        [DataMember]
        public bool ShouldUpSell { get; set; }

        [DataMember]
        public Guid? MenuItemCategoryTagId { get; set; }

        [DataMember]
        public bool IsPaymentPreAuthRequired { get; set; }

        /// <summary>
        /// Guest and staff visibility are separate flags, so a category can be shown in one UI and
        /// hidden in the other.
        /// </summary>
        [DataMember]
        public bool DisplayInGuestUI { get; set; }

        [DataMember]
        public bool DisplayInStaffUI { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }

        [DataMember]
        public MenuItemCategoryTag MenuItemCategoryTag { get; set; }

        [DataMember]
        public List<MenuItemCategoryItem> MenuItemCategoryItems { get; set; }

        [DataMember]
        public List<MediaLibrary.MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; set; }

        [DataMember]
        public List<PromoItem> PromoItems { get; set; }
    }
}
