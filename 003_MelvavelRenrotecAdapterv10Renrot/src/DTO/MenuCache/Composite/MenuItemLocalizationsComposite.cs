/*
 * Holds MenuItemLocalization rows in a single list for serialization. It is created empty, and
 * SetList assigns the caller's list as it is. Passing null makes the property null, and
 * deserializing a payload without this member also leaves it null.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class MenuItemLocalizations : ICompositeEntity<MenuItemLocalization>
    { 
        public MenuItemLocalizations()
        {
            this.MenuItemLocalization = new List<MenuItemLocalization>();
        }
        public void SetList(List<MenuItemLocalization> list)
		{
            this.MenuItemLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MenuItemLocalization> MenuItemLocalization {
            get;
            set;
        }
        
    }
}
