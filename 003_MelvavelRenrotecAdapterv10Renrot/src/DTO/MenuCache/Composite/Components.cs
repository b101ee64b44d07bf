/*
 * A serializable list container for Component rows. It is created empty and replaced wholesale by
 * SetList, which keeps the caller's list instance rather than copying it.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class Components : ICompositeEntity<Component>
    { 
        public Components()
        {
            this.Component = new List<Component>();
        }
        public void SetList(List<Component> list)
		{
            this.Component = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<Component> Component {
            get;
            set;
        }
        
    }
}
