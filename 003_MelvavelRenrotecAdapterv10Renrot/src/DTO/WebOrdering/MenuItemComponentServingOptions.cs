/*
 * Wraps an array of MenuItemComponentServingOption; DataDefinition uses this wrapper, while
 * MenuItem holds the bare array.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemComponentServingOptions {
        [DataMemberAttribute()]
        public MenuItemComponentServingOption[] MenuItemComponentServingOption {
            get;
            set;
        }
    }
}
