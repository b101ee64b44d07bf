/*
 * Pairs a full MenuItemCategory with an IsFeatured flag, so featuring is stored on the pairing,
 * not on the category itself.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuMenuCategory {
        [DataMemberAttribute()]
        public bool IsFeatured { get; set; }
        [DataMemberAttribute()]
        public MenuItemCategory MenuItemCategory { get; set; }
    }
    
}
