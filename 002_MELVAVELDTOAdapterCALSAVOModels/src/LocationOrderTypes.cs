/*
 * Serializable data contract linking a location to an order type by Guid, with its own row
 * identifier. All three members are serialized under their property names.
 */
using System;
using System.Data.Objects;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace MELVAVEL.DTOAdapter.CALSAVOModels
{
    [Serializable]
    [DataContract]
    public partial class LocationOrderTypes
    {
        [DataMember]
        public System.Guid LocationOrderTypeId { get; set; }
        [DataMember]
        public System.Guid LocationId { get; set; }
        [DataMember]
        public System.Guid OrderTypeId { get; set; }
    }
}
