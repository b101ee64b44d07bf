/*
 * Holds one timed interval for a site, tagged with an OperationId and a day. StartTime and EndTime
 * are full DateTime values, and DayOfWeek is a short number, not the System.DayOfWeek enum.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Sites
{
    [Serializable]
    [DataContract]
    public class SiteHour
    {
        [DataMember]
        public Guid SiteHourId { get; set; }
        [DataMember]
        public Guid SiteId { get; set; }
        [DataMember]
        public int OperationId { get; set; }
        [DataMember]
        public short DayOfWeek { get; set; }
        [DataMember]
        public DateTime StartTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
        [DataMember]
        public string Notes { get; set; }
    }
}
