/*
 * Describes one menu as a data contract: an id, a name, a description, and its media items held in
 * the MenuMediaItems wrapper. That wrapper uses MenuMediaItem rather than the shared MediaItem
 * type.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class Menu {
        [DataMemberAttribute()]
        public System.Guid MenuId { get; set; }
        [DataMemberAttribute()]
        public string Description { get; set; }
        [DataMemberAttribute()]
        public string Name { get; set; }
        [DataMemberAttribute()]
        public MenuMediaItems MenuMediaItems { get; set; }
    }
    
}
