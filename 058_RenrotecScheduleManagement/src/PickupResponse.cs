/*
 * Data contract carrying whether a pickup was scheduled and the pickup time chosen, serialized
 * under fixed member names.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.ScheduleManagement {
    [Serializable]
    [DataContract(Name = "PickupResponse")]
    public class PickupResponse {
        [DataMember(Name = "IsScheduled")]
        public bool IsScheduled { get; set; }
        [DataMember(Name = "BestPickupTime")]
        public DateTime BestPickupTime { get; set; }
    }
}
