/*
 * Labor hours and pay totals, split into regular, overtime and doubletime, for a span of business
 * dates.
 */
using System;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    [Serializable]
    [DataContract]
    public class LaborSummary : IHoursRecord, IPayRecord
    {
        [DataMember]
        public double RegularHours { get; set; }

        [DataMember]
        public double OvertimeHours { get; set; }

        [DataMember]
        public double DoubletimeHours { get; set; }

        [DataMember]
        public double TotalHours { get; set; }

        [DataMember]
        public decimal RegularPay { get; set; }

        [DataMember]
        public decimal OvertimePay { get; set; }

        [DataMember]
        public decimal DoubleTimePay { get; set; }

        [DataMember]
        public decimal TotalPay { get; set; }

        /// <summary>
        /// Nothing here checks that StartBusinessDate precedes EndBusinessDate.
        /// </summary>
        [DataMember]
        public DateTime StartBusinessDate { get; set; }

        [DataMember]
        public DateTime EndBusinessDate { get; set; }
        /// <summary>
        /// No [DataMember] on the two break-hour properties, so data contract serialization drops
        /// them and they come back as zero.
        /// </summary>
        public double PaidBreakHours { get; set; }

        public double UnPaidBreakHours { get; set; }
    }
}
