/*
 * Data contract for one scheduled job as the scheduler reports it: its time window and repeat
 * pattern, the endpoint address and callback type used when it fires, and its previous and next
 * fire times.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Scheduler
{
    /// <summary>
    /// What the scheduler holds about one job: its schedule, its callback and its fire times.
    /// </summary>
    [DataContract(Namespace = Constants.DATACONTRACT_NAMESPACE)]
    public class FileServicesJobInfo
    {
        [DataMember]
        public DateTime Start { get; set; }

        [DataMember]
        public DateTime End { get; set; }

        [DataMember]
        public ScheduleInterval Interval { get; set; }

        [DataMember]
        public int RepeatCount { get; set; }

        [DataMember]
        public bool Reoccuring { get; set; }

        [DataMember]
        public string WSEndpointAddress { get; set; }

        /// <summary>
        /// Nullable, so a job can carry no next or previous fire time at all.
        /// </summary>
        [DataMember]
        public DateTime? NextFire { get; set; }

        [DataMember]
        public DateTime? PreviousFire { get; set; }

        [DataMember]
        public EndPointCallBackType EndPointCallBackType { get; set; }
    }
}
