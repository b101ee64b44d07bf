/*
 * Wraps a list of AreaDayPartMenu rows in a serializable container that implements
 * ICompositeEntity. The constructor starts with an empty list. SetList swaps in the caller's list
 * by reference, so later changes to that list show up here, and passing null leaves the property
 * null.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class AreaDayPartMenus : ICompositeEntity<AreaDayPartMenu>
    { 
        public AreaDayPartMenus()
        {
            this.AreaDayPartMenu = new List<AreaDayPartMenu>();
        }
        public void SetList(List<AreaDayPartMenu> list)
		{
            this.AreaDayPartMenu = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<AreaDayPartMenu> AreaDayPartMenu {
            get;
            set;
        }
        
    }
}
