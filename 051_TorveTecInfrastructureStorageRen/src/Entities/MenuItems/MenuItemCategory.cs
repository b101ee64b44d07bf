/*
 * Describes one menu item category with display order, upsell, pre-authorization, guest and staff
 * visibility flags and a background color. It is marked DataContract but not Serializable, and
 * MenuItemCategoryTagId is its only property left out of DataContract serialization.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    [DataContract]
    public class MenuItemCategory : Entity
    {
        [DataMember]
        public Guid MenuItemCategoryId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Nullable, so sorting code must handle categories that have no order stored.
        /// </summary>
        [DataMember]
        public int? DisplayOrder { get; set; }

        [DataMember]
        public bool ShouldUpSell { get; set; }

        public Guid? MenuItemCategoryTagId { get; set; }

        [DataMember]
        public bool IsPaymentPreAuthRequired { get; set; }

        [DataMember]
        public bool DisplayInGuestUI { get; set; }

        [DataMember]
        public bool DisplayInStaffUI { get; set; }

        [DataMember]
        public string BackgroundColor { get; set; }

        public MenuItemCategory()
        {
        }
    }
}
