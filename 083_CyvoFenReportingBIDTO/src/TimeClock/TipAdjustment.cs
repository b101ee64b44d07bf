/*
 * One recorded change to a tip amount: who made it, when, and the amounts before and after.
 */
namespace CyvoFen.Reporting.BI.DTO.TimeClock
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization; 

    [DataContract]
    [Serializable]
    public class TipAdjustment : ITipAdjustment
    {
        [DataMember]
        public Guid TipAdjustmentId { get; set; }
        [DataMember]
        public Guid AdjustedByUserId { get; set; }
        [XmlElement]
        [DataMember]
        public DateTimeOffset DateTimeStamp { get; set; }
        /// <summary>
        /// Both amounts are kept, so the change is after minus before; for example, 5.00 to 7.50
        /// gives +2.50.
        /// </summary>
        [DataMember]
        public decimal TipAmountBeforeAdjustment { get; set; }
        [DataMember]
        public decimal TipAmountAfterAdjustment { get; set; }
    }
}
