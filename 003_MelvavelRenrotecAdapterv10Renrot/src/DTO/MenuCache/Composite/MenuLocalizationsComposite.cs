/*
 * A serializable list container for MenuLocalization rows that starts empty. SetList replaces the
 * whole list by reference instead of merging into the existing entries, so any rows held before
 * the call are dropped from this object.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class MenuLocalizations : ICompositeEntity<MenuLocalization>
    { 
        public MenuLocalizations()
        {
            this.MenuLocalization = new List<MenuLocalization>();
        }
        public void SetList(List<MenuLocalization> list)
		{
            this.MenuLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<MenuLocalization> MenuLocalization {
            get;
            set;
        }
        
    }
}
