/*
 * Same fields as PayRecord, plus the list of PayRecord entries it rolls up for one user. Its hour,
 * pay and tip totals are ordinary properties; nothing here derives them from PayRecords, so
 * whoever fills it keeps them in step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Core.DTO.Reporting.User;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    [Serializable]
    [DataContract]
    public class PayRecordSummary : IUserInfo, IHoursRecord, IStillOnClock, IPayRecord, IBusinessDate, IDeclaredTip
    {
        /// <summary>
        /// Creates PayRecords empty so entries can be added directly; other members keep their
        /// defaults.
        /// </summary>
        public PayRecordSummary()
        {
            PayRecords = new List<PayRecord>();
        }

        /// <summary>
        /// String and DateTime forms of the business date are set separately.
        /// </summary>
        [DataMember]
        public string BusinessDate { get; set; }

        [DataMember]
        public double RegularHours { get; set; }

        [DataMember]
        public double OvertimeHours { get; set; }

        [DataMember]
        public double DoubletimeHours { get; set; }

        [DataMember]
        public double TotalHours { get; set; }

        [DataMember]
        public Boolean StillOnClock { get; set; }

        [DataMember]
        public decimal RegularPay { get; set; }

        [DataMember]
        public decimal OvertimePay { get; set; }

        [DataMember]
        public decimal DoubleTimePay { get; set; }

        [DataMember]
        public decimal TotalPay { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserKeyCode { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public List<PayRecord> PayRecords { get; set; }

        [DataMember]
        public DateTime BusinessDateTime { get; set; }

        [DataMember]
        public decimal DeclaredTips { get; set; }

        /// <summary>
        /// Not data members, so excluded from data contract serialization.
        /// </summary>
        public double PaidBreakHours { get; set; }

        public double UnPaidBreakHours { get; set; }
    }
}
