/*
 * A serializable container for ServingOptionCategoryLocalization rows. The constructor supplies an
 * empty list. SetList replaces it with the caller's list by reference, so null is stored as it is
 * and later changes to that list are visible through this object.
 */
using System;
using System.Collections.Generic;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable()]
    [System.Runtime.Serialization.DataContractAttribute()]
    public partial class ServingOptionCategoryLocalizations : ICompositeEntity<ServingOptionCategoryLocalization>
    { 
        public ServingOptionCategoryLocalizations()
        {
            this.ServingOptionCategoryLocalization = new List<ServingOptionCategoryLocalization>();
        }
        public void SetList(List<ServingOptionCategoryLocalization> list)
		{
            this.ServingOptionCategoryLocalization = list;
		}
		
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.List<ServingOptionCategoryLocalization> ServingOptionCategoryLocalization {
            get;
            set;
        }
        
    }
}
