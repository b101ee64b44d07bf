/*
 * Wraps an array of MenuItemCategory under the serialized name MenuItemCategory; the array is null
 * until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItemCategories {
        
        [DataMemberAttribute()]
        public MenuItemCategory[] MenuItemCategory {
            get;
            set;
        }
    }
    
}
