/*
 * Joins a convenience center category to a menu item by their Guids. The category Guid matches
 * ConvenienceCenterCategory.ConvenienceCenterCategoryId, and the item gets an optional position.
 */
using System;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ConvenienceCenterCategoryMenuItem
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ConvenienceCenterCategoryMenuItemId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ConvenienceCenterCategoryId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid MenuItemId { get; set; }

        /// <summary>
        /// Nullable, so an item with no position set serializes as null rather than 0.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Nullable<int> DisplayOrder { get; set; }
        
    }
}
