/*
 * Wraps GratuityLocalization rows for serialization. The list is created empty, and SetList
 * replaces it with the caller's instance. Entries for several languages and gratuities therefore
 * share one flat list, with no grouping or duplicate check.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class GratuityLocalizations : ICompositeEntity<GratuityLocalization>
    { 
        public GratuityLocalizations()
        {
            this.GratuityLocalization = new List<GratuityLocalization>();
        }
        public void SetList(List<GratuityLocalization> list)
		{
            this.GratuityLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<GratuityLocalization> GratuityLocalization {
            get;
            set;
        }
        
    }
}
