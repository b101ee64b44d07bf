/*
 * One user's hours, pay and declared tips for a single business date, with a flag for a user still
 * on the clock.
 */
using System;
using System.Runtime.Serialization;
using CyvoFen.Core.DTO.Reporting.User;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    [Serializable]
    [DataContract]
    public class PayRecord : IUserInfo, IHoursRecord, IStillOnClock, IPayRecord, IBusinessDate, IDeclaredTip
    {
        /// <summary>
        /// The business date is kept twice, as this string and as BusinessDateTime; they are set
        /// independently and nothing keeps them in agreement.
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
        public DateTime BusinessDateTime { get; set; }

        [DataMember]
        public decimal DeclaredTips { get; set; }

        /// <summary>
        /// Break hours lack [DataMember], so they are left out of data contract payloads and read
        /// as zero after deserialization.
        /// </summary>
        public double PaidBreakHours { get; set; }

        public double UnPaidBreakHours { get; set; }
    }
}
