/*
 * Serializable data contract linking a location to a printer, with its own identifier.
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
    public partial class LocationPrinters
    {
        [DataMember]
        public System.Guid LocationPrinterId { get; set; }
        [DataMember]
        public System.Guid LocationId { get; set; }
        [DataMember]
        public System.Guid PrinterId { get; set; }
        /// <summary>
        /// Nullable, so a link can carry no preference order at all. Null is kept distinct from 0
        /// when serialized.
        /// </summary>
        [DataMember]
        public Nullable<int> PreferenceOrder { get; set; }
    }
}
