/*
 * Describes one location within an area: table number, availability, pre-authorization and
 * print-after flags, an active flag and optional floor layout values. Every property except
 * DefaultOrderTypeId carries DataMember, so DataContract serialization sends all of them but that
 * one.
 */
using System;
using System.Runtime.Serialization;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    [Serializable]
    [DataContract]
    public class Location : Entity
    {
        public Location()
        {
        }

        [DataMember]
        public Guid LocationId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string TableNumber { get; set; }

        [DataMember]
        public bool Available { get; set; }

        /// <summary>
        /// Key of the owning Area; it is not nullable, so every location holds one.
        /// </summary>
        [DataMember]
        public Guid AreaId { get; set; }

        [DataMember]
        public bool IsPreAuthorizationRequired { get; set; }

        [DataMember]
        public int? ExternalCode { get; set; }

        /// <summary>
        /// The default order type of order that will be placed using ordering at this location
        /// </summary>
        public Guid? DefaultOrderTypeId { get; set; }

        [DataMember]
        public bool IsCashPreAuthorizationRequired { get; set; }

        [DataMember]
        public bool PrintAfterSend { get; set; }

        [DataMember]
        public bool PrintAfterPay { get; set; }

        [DataMember]
        public bool IsActive {get;set;}

        /// <summary>
        /// The layout fields are nullable and virtual, and null means no value is stored. Scale is
        /// a double, while the other four are Int32.
        /// </summary>
        [DataMember]
        public virtual Int32? LocationType { get; set; }
        [DataMember]
        public virtual Int32? XPosition { get; set; }
        [DataMember]
        public virtual Int32? YPosition { get; set; }
        [DataMember]
        public virtual Int32? Rotation { get; set; }
        [DataMember]
        public virtual double? Scale { get; set; }
    }
}
