/*
 * Wraps an array of ServingOptionCategory for DataDefinition; each ServingOption also embeds its
 * own category object.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ServingOptionCategories {
        
        [DataMemberAttribute()]
        public ServingOptionCategory[] ServingOptionCategory {
            get;
            set;
        }
    }
}
