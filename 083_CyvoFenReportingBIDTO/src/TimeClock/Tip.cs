/*
 * Declared tip on a punch, linked by PunchId, with its amount, business date and time, the
 * declaring user, and its adjustments.
 */
namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [DataContract]
    [Serializable]
    public class Tip : ITip
    {
        /// <summary>
        /// Adjustments start as an empty list for new tips; TipAmount is stored, not derived from
        /// them.
        /// </summary>
        public Tip()
        {
            TipAdjustments = new List<TipAdjustment>();
        }
        [DataMember]
        public Guid TipId { get; set; }
        [DataMember]
        public Guid PunchId { get; set; }
        [DataMember]
        public decimal TipAmount { get; set; }
        [XmlElement]
        [DataMember]
        public DateTimeOffset TipBusinessDate { get; set; }
        [XmlElement]
        [DataMember]
        public DateTimeOffset TipDateTime { get; set; }
        [DataMember]
        public Guid TipByUserId { get; set; }
        [DataMember]
        public List<TipAdjustment> TipAdjustments { get; set; }
    }
}
