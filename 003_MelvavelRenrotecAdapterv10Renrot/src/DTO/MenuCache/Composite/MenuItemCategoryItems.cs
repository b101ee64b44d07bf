/*
 * Wraps the list of collapsed menu item containers that belong to a category, under the data
 * member name MenuItemCategoryItem. The constructor starts the list empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class MenuItemCategoryItems : ICompositeEntity<CollapsedMenuItemContainer>
    {
        public MenuItemCategoryItems()
        {
            MenuItemCategoryItem = new List<CollapsedMenuItemContainer>();
        }

        /// <summary>
        /// Stores the given list by reference without copying it, so later changes the caller makes
        /// show here. Passing null makes the property null.
        /// </summary>
        public void SetList(List<CollapsedMenuItemContainer> l)
        {
            MenuItemCategoryItem = l;
        }

       [DataMember]
        public List<CollapsedMenuItemContainer> MenuItemCategoryItem { get; set; }

        
    }
}
