/*
 * Records an update package with description, package type id and status, plus when it was
 * received, applied and cached.
 */
using System;
using Renrotec.DAL;

using Renrotec.DAL.DTO.Configuration;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace Renrotec.DAL.DTO.Configuration
{
    [DataContract]
    public class Update
    {
        //Properties
        [DataMember]
        public Guid UpdateId { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int PackageTypeId { get; set; }
        [DataMember]
        public int Status { get; set; }
        [DataMember]
        public DateTime ReceivedOn { get; set; }
        /// <summary>
        /// Null here means no time recorded; ReceivedOn is not nullable and holds DateTime.MinValue
        /// if never set.
        /// </summary>
        [DataMember]
        public DateTime? AppliedOn { get; set; }
        [DataMember]
        public DateTime? CachedOn { get; set; }

    }
}
