/*
 * Defines menu items at two levels of detail. MenuItem is the full record, serialized by data
 * contract with prices, components, serving options and related ids; MenuItems wraps a list of
 * them for SetList. CollapsedMenuItem refers to an item by id and may add per-use serving options,
 * pricing overrides and components. CollapsedOrderedMenuItem adds a display order, and
 * CollapsedMenuItemContainer wraps one ordered reference for a category's item list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    #region MenuItem
    public class MenuItems : ICompositeEntity<MenuItem>
    {

        #region ICompositeEntity<MenuItem> Members

        public MenuItems()
        {
            MenuItem = new List<MenuItem>();
        }
        public void SetList(List<MenuItem> list)
        {
            this.MenuItem = list;
        }
        public List<MenuItem> MenuItem { get; set; }

        #endregion
    }

    /// <summary>
    /// Under DataContractSerializer the DataContract attribute governs, so only DataMember
    /// properties are written; StartDate, EndDate and ExternalCode are not.
    /// </summary>
    [Serializable]
    [DataContract]
    public class MenuItem {

        [DataMember]
        public int Type { get; set; }
        [DataMember]
        public System.Guid MenuItemId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        [DataMember]
        public bool IsBYO { get; set; }
        [DataMember]
        public bool IsRefillable { get; set; }
        [DataMember]
        public decimal RefillPrice { get; set; }
        [DataMember]
        public bool IsFeatured { get; set; }
        [DataMember]
        public int DisplayOrder { get; set; }
        [DataMember]
        public bool AgeVerificationRequired { get; set; }
        public Nullable<int> ExternalCode { get; set; }
        [DataMember]
        public int NumberOfPlacements { get; set; }
        [DataMember]
        public bool AllowSaveToFavorite { get; set; }
        [DataMember]
        public bool AllowTakeAway { get; set; }
        [DataMember]
        public bool IsActive { get; set; }
        [DataMember]
        public Guid? MenuItemTypeId { get; set; }
        [DataMember]
        public string BackgroundColor { get; set; }
        [DataMember]
        public bool UseAutoWalkthrough { get; set; }
        [DataMember]
        public bool IsTaxable { get; set; }
        [DataMember]
        public bool IsPrepared { get; set; }
        [DataMember]
        public System.Guid CourseId { get; set; }
        [DataMember]
        public MenuItemMediaItems MenuItemMediaItems { get; set; }
        [DataMember]
        public CollapsedPricingLevels PricingLevels { get; set; }
        /// <summary>
        /// None of these lists is created by the class, so each is null until assigned.
        /// </summary>
        [DataMember]
        public List<CollapsedComponent> Components { get; set; }
        [DataMember]
        public List<MenuItemComponentServingOption> MenuItemComponentServingOptions { get; set; }
        [DataMember]
        public List<Guid> RelatedMenuItems { get; set; }
        [DataMember]
        public List<Guid> AdjustmentExclusions { get; set; }
        [DataMember]
        public List<System.Guid> TriggerPromoIds { get; set; }
    }

    [DataContract]
    public class CollapsedMenuItem 
    {
        [DataMember]
        public System.Guid MenuItemId { get; set; }

        /// <summary>
        /// EmitDefaultValue false leaves these members out of the output when null, so a reference
        /// carries only the serving options, overrides and components it actually sets.
        /// </summary>
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<CollapsedServingOption> MenuItemComponentServingOptions { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public CollapsedPricingOverrides PricingOverrides { get; set; }
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public List<CollapsedComponent> Components { get; set; }
    }

    [DataContract]
    public class CollapsedOrderedMenuItem : CollapsedMenuItem {
        [DataMember]
        public int DisplayOrder { get; set; }
    }

    /// <summary>
    /// Not a data contract itself; it nests one ordered item reference and is the element type of
    /// MenuItemCategoryItems.
    /// </summary>
    public class CollapsedMenuItemContainer
    {
        public CollapsedOrderedMenuItem MenuItem { get; set; }
    }


    #endregion
}
