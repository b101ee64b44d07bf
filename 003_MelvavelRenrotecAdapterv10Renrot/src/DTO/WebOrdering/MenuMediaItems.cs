/*
 * Wraps MenuMediaItem records in an array and is used by both Menu and DataDefinition.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class MenuMediaItems {
        [DataMemberAttribute()]
        public MenuMediaItem[] MenuMediaItem { get; set; }
    }
    
}
