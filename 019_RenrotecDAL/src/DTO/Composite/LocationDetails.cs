/*
 * Bundles a location's table identity with the state of its session, such as party size, check
 * balance, attached device count, unsent items and owning users, into one data contract that also
 * carries the ITraining flag.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Interface;


namespace Renrotec.DAL.DTO.Composite
{
    [Serializable]
    [DataContract]
    public class LocationDetails : ITraining
    {
        /// <summary>
        /// DataContractSerializer does not run constructors, so this empty list exists only for
        /// instances built in code; a deserialized instance gets null if the data lacks the member.
        /// </summary>
        public LocationDetails()
        {
            UserSessionOwners = new List<Guid>();
        }

        [DataMember]
        public Guid LocationId { get; set; }
        [DataMember]
        public Guid AreaId { get; set; }
        [DataMember]
        public String TableNumber { get; set; }

        [DataMember]
        public String TableName { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Int32 NumberInParty { get; set; }

        [DataMember]
        public decimal CheckBalance { get; set; }

        [DataMember]
        public Int32 AttachedDevicesCount { get; set; }

        [DataMember]
        public Boolean HasUnsentItemsOnSession { get; set; }

        [DataMember]
        public List<Guid> UserSessionOwners { get; set; }

        [DataMember]
        public Int32 SessionHandling { get; set; }

        [DataMember]
        public Boolean IsTraining { get; set; }
    }
}
