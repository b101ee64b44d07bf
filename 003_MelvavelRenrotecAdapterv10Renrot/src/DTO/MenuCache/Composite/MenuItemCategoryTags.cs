/*
 * Holds the list of full category tags through ICompositeEntity. The constructor starts the list
 * empty, and SetList puts the caller's own list in place, by reference and not as a copy.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class MenuItemCategoryTags :
        ICompositeEntity<MenuItemCategoryTag>

    {
        public MenuItemCategoryTags()
        {
            MenuItemCategoryTag = new List<MenuItemCategoryTag>();
        }

        public void SetList(List<MenuItemCategoryTag> list)
        {
            MenuItemCategoryTag = list;
        }
        [DataMember]
        public List<MenuItemCategoryTag> MenuItemCategoryTag { get; set; }
    }
}
