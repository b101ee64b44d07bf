/*
 * Per-job labor rollup: hours split into regular, overtime and doubletime, matching pay amounts,
 * tips, net sales and labor ratios, plus the job records it summarizes. Totals are plain settable
 * values; nothing here sums them from JobRecords, so whoever fills the object keeps them
 * consistent.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    [Serializable]
    [DataContract]
    public class JobRecordSummary : IJobInfo, IHoursRecord, IPayRecord, ISalesAndTip, IDeclaredTip, ILaborStats
    {
        /// <summary>
        /// Only JobRecords is created; every other member starts at its default.
        /// </summary>
        public JobRecordSummary()
        {
            JobRecords = new List<JobRecord>();
        }

        [DataMember]
        public Guid JobId { get; set; }

        [DataMember]
        public string JobName { get; set; }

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

        [DataMember]
        public decimal CreditCardTips { get; set; }

        [DataMember]
        public decimal GiftCardTips { get; set; }

        [DataMember]
        public decimal DeclaredTips { get; set; }

        [DataMember]
        public decimal NetSales { get; set; }

        [DataMember]
        public decimal LaborPercentage { get; set; }

        [DataMember]
        public decimal LaborProductivity { get; set; }

        [DataMember]
        public List<JobRecord> JobRecords { get; set; }


        /// <summary>
        /// Unlike the other members these two break-hour values have no [DataMember], so
        /// DataContractSerializer leaves them out and they read as zero after a round trip.
        /// </summary>
        public double PaidBreakHours { get; set; }

        public double UnPaidBreakHours { get; set; }
    }
}
