/*
 * A container for MenuItemCategoryLocalization rows. The list starts empty, so a fresh instance
 * serializes an empty element. SetList stores whatever reference it receives, so code that shares
 * that list sees the other side's changes.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class MenuItemCategoryLocalizations : ICompositeEntity<MenuItemCategoryLocalization>
    { 
        public MenuItemCategoryLocalizations()
        {
            this.MenuItemCategoryLocalization = new List<MenuItemCategoryLocalization>();
        }
        public void SetList(List<MenuItemCategoryLocalization> list)
		{
            this.MenuItemCategoryLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MenuItemCategoryLocalization> MenuItemCategoryLocalization {
            get;
            set;
        }
        
    }
}
