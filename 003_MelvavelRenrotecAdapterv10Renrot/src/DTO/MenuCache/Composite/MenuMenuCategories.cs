/*
 * Holds the menu's category containers as a list. The constructor starts the list empty, and
 * SetList replaces it with the caller's list by reference, so a null or shared list is stored just
 * as it is passed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class MenuMenuCategories : ICompositeEntity<MenuMenuCategoryContainer>
    {
        public MenuMenuCategories()
        {
            MenuMenuCategory = new List<MenuMenuCategoryContainer>();
        }

        public void SetList(List<MenuMenuCategoryContainer> l)
        {
            MenuMenuCategory = l;
        }

        [DataMember]
        public List<MenuMenuCategoryContainer> MenuMenuCategory { get; set; }
    }
}
