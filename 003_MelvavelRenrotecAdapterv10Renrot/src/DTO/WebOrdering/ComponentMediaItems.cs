/*
 * Wraps an array of ComponentMediaItem entries so the array serializes under a single member.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    [Serializable()]
    [DataContract]
    public class ComponentMediaItems
    {
        [DataMember]
        public ComponentMediaItem[] ComponentMediaItem { get; set; }
    }
}
