/*
 * Holds ServingOptionLocalization rows in one list for data contract serialization. It starts
 * empty, and SetList replaces the list wholesale with the given instance, dropping whatever rows
 * were there before.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ServingOptionLocalizations : ICompositeEntity<ServingOptionLocalization>
    { 
        public ServingOptionLocalizations()
        {
            this.ServingOptionLocalization = new List<ServingOptionLocalization>();
        }
        public void SetList(List<ServingOptionLocalization> list)
		{
            this.ServingOptionLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ServingOptionLocalization> ServingOptionLocalization {
            get;
            set;
        }
        
    }
}
