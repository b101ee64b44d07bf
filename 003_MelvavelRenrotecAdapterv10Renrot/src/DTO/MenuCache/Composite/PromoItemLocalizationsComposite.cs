/*
 * Wraps PromoItemLocalization rows for serialization, starting with an empty list. SetList stores
 * the given list itself, so rows for every language sit in one flat list with no grouping or
 * duplicate check.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class PromoItemLocalizations : ICompositeEntity<PromoItemLocalization>
    { 
        public PromoItemLocalizations()
        {
            this.PromoItemLocalization = new List<PromoItemLocalization>();
        }
        public void SetList(List<PromoItemLocalization> list)
		{
            this.PromoItemLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<PromoItemLocalization> PromoItemLocalization {
            get;
            set;
        }
        
    }
}
