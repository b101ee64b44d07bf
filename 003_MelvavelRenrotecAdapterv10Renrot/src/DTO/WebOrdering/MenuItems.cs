/*
 * Wraps an array of MenuItem, the form in which DataDefinition holds the full item list; the array
 * is null until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuItems {
        
        [DataMemberAttribute()]
        public MenuItem[] MenuItem {
            get;
            set;
        }
    }
    
}
