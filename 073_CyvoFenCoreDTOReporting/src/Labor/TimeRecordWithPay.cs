/*
 * One clock-in to clock-out span for a user and job, with hours, pay, tips, net sales and its
 * breaks. Clock-in and clock-out are kept as separate date and time strings. Paid and unpaid break
 * hours are not stored: each read walks BreakRecords and totals durations by break type.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Core.DTO.Reporting.User;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    [Serializable]
    [DataContract]
    public class TimeRecordWithPay : IPayRecord, ITimeRecord, IHoursRecord, IUserInfo, IStillOnClock, ISalesAndTip, IDeclaredTip, IJobInfo
    {
        /// <summary>
        /// Creates BreakRecords so the break-hour getters can iterate it; BreakLogs is not created
        /// and stays null until assigned.
        /// </summary>
        public TimeRecordWithPay()
        {
            BreakRecords = new List<BreakRecord>();
        }

        [DataMember]
        public Guid JobId { get; set; }

        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public String ClockInDate { get; set; }

        [DataMember]
        public String ClockInTime { get; set; }

        [DataMember]
        public String ClockOutTime { get; set; }

        [DataMember]
        public String ClockOutDate { get; set; }

        [DataMember]
        public double RegularHours { get; set; }

        [DataMember]
        public double OvertimeHours { get; set; }

        [DataMember]
        public double DoubletimeHours { get; set; }

        /// <summary>
        /// Sums Duration of every break with BreakType 1; for example durations "0.5" and "0.25"
        /// give 0.75. Durations that fail double.TryParse, which uses the current culture, are
        /// skipped, and a null BreakRecords throws NullReferenceException.
        /// </summary>
        [DataMember]
        public double PaidBreakHours 
        { 
            get {
                double total = 0;
                double result = 0;
                foreach (BreakRecord br in BreakRecords)
                {
                    if (br.BreakType == 1)
                    {//if break type equals 1 it is a paid break
                        if (double.TryParse(br.Duration, out result))
                            total += result; //paid breaks
                    }
                    
                  
                }
                return total;
               
            } 
            // The setter discards its value, so assignments and deserialized values have no
            // effect; the getter always recomputes.
            set {}
        }

        /// <summary>
        /// Same scheme for BreakType 2; breaks of any other type count toward neither total.
        /// </summary>
        [DataMember]
        public double UnPaidBreakHours 
        { 
            get {
                double total = 0;
                double result = 0;
                foreach (BreakRecord br in BreakRecords)
                {
                    if (br.BreakType == 2)
                    {//if break type equals 2 it is an unpaid break
                        if (double.TryParse(br.Duration, out result))
                            total += result;
                    }
                }

                return total;
                
            }
            set { }

        }

        /// <summary>
        /// TotalHours is stored as given and is not tied to the computed break hours.
        /// </summary>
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
        public decimal CreditCardTips { get; set; }

        [DataMember]
        public decimal GiftCardTips { get; set; }

        [DataMember]
        public decimal NetSales { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserKeyCode { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public decimal DeclaredTips { get; set; }

        [DataMember]
        public Guid ClockInId { get; set; }

        [DataMember]
        public List<BreakLog> BreakLogs { get; set; }

        [DataMember]
        public List<BreakRecord> BreakRecords { get; set; }
    }

}
