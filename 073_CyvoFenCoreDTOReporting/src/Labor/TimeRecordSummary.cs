/*
 * Groups one user's time records, each with pay, and break records under the user's name, key code
 * and id.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Core.DTO.Reporting.User;

namespace CyvoFen.Core.DTO.Reporting.Labor
{
    [Serializable]
    [DataContract]
    public class TimeRecordSummary : IUserInfo
    {
        /// <summary>
        /// Both lists start empty; each TimeRecords item computes its break hours from its own
        /// BreakRecords, not from this outer list.
        /// </summary>
        public TimeRecordSummary()
        {
            TimeRecords = new List<TimeRecordWithPay>();
            BreakRecords = new List<BreakRecord>();
        }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserKeyCode { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public List<TimeRecordWithPay> TimeRecords { get; set; }

        [DataMember]
        public List<BreakRecord> BreakRecords { get; set; }
    }
}
