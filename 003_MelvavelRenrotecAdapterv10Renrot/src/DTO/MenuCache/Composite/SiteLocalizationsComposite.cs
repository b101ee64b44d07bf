/*
 * A serializable list of SiteLocalization rows. It is created empty and replaced wholesale by
 * SetList, which keeps the caller's list instance; SetList(null) leaves the property null.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class SiteLocalizations : ICompositeEntity<SiteLocalization>
    { 
        public SiteLocalizations()
        {
            this.SiteLocalization = new List<SiteLocalization>();
        }
        public void SetList(List<SiteLocalization> list)
		{
            this.SiteLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<SiteLocalization> SiteLocalization {
            get;
            set;
        }
        
    }
}
