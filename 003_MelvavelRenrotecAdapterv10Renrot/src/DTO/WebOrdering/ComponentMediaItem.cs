/*
 * Names one media item for a component by id, with its display type as a string rather than an
 * object.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    [Serializable()]
    [DataContract]
    public class ComponentMediaItem
    {
        [DataMember]
        public string MediaDisplayType { get; set; }
        [DataMember]
        public Guid MediaItemId { get; set; }
    }
}
