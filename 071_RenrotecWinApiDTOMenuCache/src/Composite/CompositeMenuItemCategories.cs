/*
 * Holds menu item categories, their ordered item links and their tags as transfer objects. Each
 * list wrapper implements ICompositeEntity, so a caller can swap in a whole list through SetList.
 * SetList stores the given reference as is, without copying. Full entities carry the data, while
 * Collapsed types carry only an id that refers to them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class MenuItemCategories : ICompositeEntity<MenuItemCategory>
    {
        #region ICompositeEntity<MenuItemCategory> Members

        public MenuItemCategories()
        {
            // Starts with an empty list so the property is non-null until SetList replaces it;
            // passing null to SetList makes it null again.
            this.MenuItemCategory = new List<MenuItemCategory>();
        }

        public void SetList(List<MenuItemCategory> list)
        {
            this.MenuItemCategory = list;
        }

        public List<MenuItemCategory> MenuItemCategory { get; set; }
        #endregion
    }

    [DataContract]
    public class MenuItemCategory
    {
        /// <summary>
        /// Gives every constructed category a tag object whose id is the default Guid.
        /// DataContractSerializer does not run constructors, so a deserialized category has a tag
        /// only if the payload includes one.
        /// </summary>
        public MenuItemCategory()
        {
            MenuItemCategoryTag = new CollapsedMenuItemCategoryTag();
        }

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
        /// Without DataMember, this id is left out when the class is serialized through its data
        /// contract; only the nested MenuItemCategoryTag object is written.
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
    }

    /// <summary>
    /// Links a category to its menu items, each wrapped in a container holding a collapsed item
    /// with its display order.
    /// </summary>
    public class MenuItemCategoryItems : ICompositeEntity<CollapsedMenuItemContainer>
    {
        public MenuItemCategoryItems()
        {
            MenuItemCategoryItem = new List<CollapsedMenuItemContainer>();
        }

        #region ICompositeEntity<CollapsedMenuItemContainer> Members

        public void SetList(List<CollapsedMenuItemContainer> l)
        {
            MenuItemCategoryItem = l;
        }

        public List<CollapsedMenuItemContainer> MenuItemCategoryItem { get; set; }

        #endregion
    }

    #region Menu item category tag
    public class MenuItemCategoryTags : ICompositeEntity<MenuItemCategoryTag>
    {
        #region ICompositeEntity<MenuItemCategoryTag> Members

        public MenuItemCategoryTags()
        {
            this.MenuItemCategoryTag = new List<MenuItemCategoryTag>();
        }

        public void SetList(List<MenuItemCategoryTag> list)
        {
            this.MenuItemCategoryTag = list;
        }

        public List<MenuItemCategoryTag> MenuItemCategoryTag { get; set; }
        #endregion
    }

    public class MenuItemCategoryTag
    {
        public System.Guid MenuItemCategoryTagId { get; set; }
        public string TagName { get; set; }
    }

    /// <summary>
    /// Refers to a tag by id only, unlike MenuItemCategoryTag, which also carries the tag name.
    /// </summary>
    public class CollapsedMenuItemCategoryTag
    {
        public System.Guid MenuItemCategoryTagId { get; set; }
    }
    #endregion
}
