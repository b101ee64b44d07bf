/*
 * A serializable container for TaxLocalization rows. The constructor gives it an empty list, and
 * SetList assigns the caller's list as it is. The two then share one instance, and rows for every
 * tax and language sit together in the order given.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class TaxLocalizations : ICompositeEntity<TaxLocalization>
    { 
        public TaxLocalizations()
        {
            this.TaxLocalization = new List<TaxLocalization>();
        }
        public void SetList(List<TaxLocalization> list)
		{
            this.TaxLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<TaxLocalization> TaxLocalization {
            get;
            set;
        }
        
    }
}
