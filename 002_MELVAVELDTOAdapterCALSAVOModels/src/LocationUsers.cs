/*
 * Serializable data contract linking a user to a location, with its own identifier.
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
    public partial class LocationUsers
    {
        [DataMember]
        public System.Guid LocationUserId { get; set; }
        [DataMember]
        public System.Guid LocationId { get; set; }
        [DataMember]
        public System.Guid UserId { get; set; }
        /// <summary>
        /// Nullable timestamp, so null stays distinct from DateTime.MinValue and is serialized as a
        /// nil element.
        /// </summary>
        [DataMember]
        public Nullable<System.DateTime> CreatedOn { get; set; }
    }
}
