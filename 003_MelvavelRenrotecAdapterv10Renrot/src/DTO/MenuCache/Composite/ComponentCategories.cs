/*
 * A serializable container for ComponentCategory rows. The constructor gives it an empty list.
 * SetList replaces that list with the given instance without copying it, so the caller and this
 * object share the list afterward.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ComponentCategories : ICompositeEntity<ComponentCategory>
    { 
        public ComponentCategories()
        {
            this.ComponentCategory = new List<ComponentCategory>();
        }
        public void SetList(List<ComponentCategory> l)
		{
            this.ComponentCategory = l;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ComponentCategory> ComponentCategory {
            get;
            set;
        }
        
    }
}
