/*
 * Wraps an array of MenuMenuCategory entries for DataDefinition; the array is null until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuMenuCategories {
        [DataMemberAttribute()]
        public MenuMenuCategory[] MenuMenuCategory { get; set; }
    }
    
}
