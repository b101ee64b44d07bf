/*
 * Wraps MediaItem records in an array whose serialized name is ComponentMediaItem; the array is
 * null until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [System.SerializableAttribute()]
    [DataContractAttribute()]
    public class ComponentCategoryMediaItems {
        [DataMemberAttribute()]
        public MediaItem[] ComponentMediaItem { get; set; }
    }
    
}
