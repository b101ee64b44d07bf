/*
 * Wraps an array of ServingOption, the form in which DataDefinition holds them; the array is null
 * until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class ServingOptions {
        
        [DataMemberAttribute()]
        public ServingOption[] ServingOption {
            get;
            set;
        }
    }
}
