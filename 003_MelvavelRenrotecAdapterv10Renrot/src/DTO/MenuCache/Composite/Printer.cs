/*
 * Serializable data contract that describes a printer by id, name and description, with a flag for
 * grouping by seat number.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class Printer
    {
        [DataMember]
        public Guid PrinterId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool GroupBySeatNumber { get; set; }
    }
}
