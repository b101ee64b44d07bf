/*
 * Wraps an array of ServingOptionCategoryTag for DataDefinition; ServingOptionCategory itself
 * holds one tag directly.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ServingOptionCategoryTags {
        
        [DataMemberAttribute()]
        public ServingOptionCategoryTag[] ServingOptionCategoryTag {
            get;
            set;
        }
    }
}
