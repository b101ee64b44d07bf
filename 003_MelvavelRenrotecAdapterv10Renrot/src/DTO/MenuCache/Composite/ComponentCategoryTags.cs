/*
 * Holds ComponentCategoryTag rows in one serializable list that starts empty. SetList stores the
 * given list reference, so a null argument leaves the property null, and callers get no copy.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ComponentCategoryTags : ICompositeEntity<ComponentCategoryTag>
    { 
        public ComponentCategoryTags()
        {
            this.ComponentCategoryTag = new List<ComponentCategoryTag>();
        }
        public void SetList(List<ComponentCategoryTag> l)
		{
            this.ComponentCategoryTag = l;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ComponentCategoryTag> ComponentCategoryTag {
            get;
            set;
        }
        
    }
}
