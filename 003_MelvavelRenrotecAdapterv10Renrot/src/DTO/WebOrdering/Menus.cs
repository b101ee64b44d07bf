/*
 * Wraps an array of Menu records for DataDefinition; the array is null until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class Menus {
        [DataMemberAttribute()]
        public Menu[] Menu { get; set; }
    }
    
}
